/*
 * Copies `OriginPrefab` as the only child of `Container`, which falls back to this GameObject. It
 * then calls the `AfterAwake` hook. This happens in `Awake`, or in `OnEnable` while
 * `CreatedObject` is still null. Subclasses override `AddBorder` to work on the new instance and
 * `AfterAwake` to look up their parts.
 */
using Cytera.Mobile.MiniGameFramework;
using UnityEngine;

public class BaseConstructorComponent : MonoBehaviour 
{
	public Transform OriginPrefab;
    public GameObject Container;

	public GameObject CreatedObject;
	
	private void CreateObject()
	{

		if (Container == null)
			Container = base.gameObject;

        AddBorder(Container, OriginPrefab);
	}

    void Awake()
    {
        // A component that starts disabled builds nothing here. Construction waits until
        // `OnEnable` sees `CreatedObject` still null.
        if (!enabled)
        {
            return;
        }


		CreateObject();
		
		AfterAwake();

	}

    void OnEnable()
    {
        if (CreatedObject == null)
        {
            CreateObject();

            AfterAwake();
        }
    }

	protected virtual void AddBorder(GameObject Container, Transform originPrefab)
	{
		 AddChild(Container, originPrefab);
	}

	protected virtual void AfterAwake()
    {

    }

	private void AddChild(GameObject parent, Transform prefab)
    {
        // If either argument is null nothing is created and `CreatedObject` stays null. Every
        // later `OnEnable` then retries.
        if (parent != null && prefab != null)
        {
            // Clearing old children first means that repeated construction leaves a single
            // instance.
            parent.transform.DestroyAllChildren(true);

            CreatedObject = NGUITools.AddChild(parent, prefab.gameObject);

            // Change the collider's layer to the widget's layer.
            // Do this by just going through every child, since we only really need the 1 transform.
            foreach (var child in CreatedObject.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = parent.layer;
            }
        }
    }


}
