// Stand-in for the UI kit's UISlider: a 0..1 value that fires onChange when it changes. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float _value = 1f;

    public float value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (_value != clamped)
            {
                _value = clamped;
                EventDelegate.Execute(onChange);
            }
        }
    }
}
