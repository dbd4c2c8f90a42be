// Stand-in for the UI kit's UIToggle: an on/off state that a click flips (or turns on, within a group), firing onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static List<UIToggle> _list = new List<UIToggle>();

    /// <summary>
    /// The toggle whose onChange is running.
    /// </summary>
    public static UIToggle current;

    /// <summary>
    /// Toggles sharing a non-zero group are exclusive: turning one on turns the others off.
    /// </summary>
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in _list.ToArray())
                {
                    if (other != this && other.group == group)
                    {
                        other.value = false;
                    }
                }
            }
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    void OnEnable()
    {
        _list.Add(this);
    }

    void OnDisable()
    {
        _list.Remove(this);
    }

    void Start()
    {
        value = startsActive;
    }

    void OnClick()
    {
        if (enabled)
        {
            value = group != 0 || !value;
        }
    }
}
