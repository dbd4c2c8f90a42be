/*
 * Plays a one-shot training effect. Execute clones a material template and a card template and
 * parents each under the given transform at zero position and unit scale. Each clone is destroyed
 * after its own lifetime, and then the SweepingPanel on this object is swept.
 */
using UnityEngine;

public class XPUpEffect : MonoBehaviour
{
    public Transform _MaterialsObjectTemplate;
    public Transform _CardObjectTemplate;
    public Transform _MaterialParent;
    public float _MaterialObjectLifetime;
    public Transform _CardParent;
    public float _CardObjectLifetime;

    /// <summary>
    /// Clones each assigned template and leaves the clone inactive; a template that is not assigned
    /// leaves its out value null.
    /// </summary>
    private void CreateObjects(out GameObject materialInstance, out GameObject cardInstance)
    {
        materialInstance = null;
        cardInstance = null;
        if (_MaterialsObjectTemplate != null)
        {
            materialInstance = (GameObject)GameObject.Instantiate(_MaterialsObjectTemplate.gameObject);
            materialInstance.SetActive(false);
        }
        if (_CardObjectTemplate != null)
        {
            cardInstance = (GameObject)GameObject.Instantiate(_CardObjectTemplate.gameObject);
            cardInstance.SetActive(false);
        }
    }

    public void Execute(Transform materialParent, Transform cardParent)
    {
        GameObject _materialInstance;
        GameObject _cardInstance;

        this.CreateObjects(out _materialInstance, out _cardInstance);
        _materialInstance.SetActive(false);
        _cardInstance.SetActive(false);

        _materialInstance.SetActive(true);
        _materialInstance.transform.parent = materialParent;
        _materialInstance.transform.localPosition = Vector3.zero;
        _materialInstance.transform.localScale = Vector3.one;
        // The destroy delay is the lifetime divided by Time.timeScale; for example, a lifetime of
        // 2 at timeScale 0.5 passes 4.
        Destroy(_materialInstance, _MaterialObjectLifetime / Time.timeScale);

        _cardInstance.SetActive(true);
        _cardInstance.transform.parent = cardParent;
        _cardInstance.transform.localPosition = Vector3.zero;
        _cardInstance.transform.localScale = Vector3.one;
        Destroy(_cardInstance, _CardObjectLifetime / Time.timeScale);

        this.GetComponent<SweepingPanel>().SweepPanel();
    }
}
