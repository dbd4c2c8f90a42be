using UnityEngine;

/// <summary>
/// A dialog or panel tween: Activate runs it over duration seconds, then calls onComplete and,
/// with removeOnActivate, removes the component.
/// </summary>
public abstract class AbstractStandardTween : MonoBehaviour
{
    public float duration = 0.25f;
    public bool removeOnActivate;
    public OnCompleteDelegate onComplete;

    private float _elapsed;
    private bool _running;

    public void Activate()
    {
        _elapsed = 0f;
        _running = true;
        Begin();
        Apply(0f);
    }

    private void Update()
    {
        if (!_running)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        float progress = Mathf.Clamp01(_elapsed / duration);
        Apply(progress);
        if (progress >= 1f)
        {
            _running = false;
            if (onComplete != null)
            {
                onComplete();
            }
            if (removeOnActivate)
            {
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// Takes the starting state.
    /// </summary>
    protected abstract void Begin();

    /// <summary>
    /// Shows the tween at progress 0 to 1.
    /// </summary>
    protected abstract void Apply(float progress);
}
