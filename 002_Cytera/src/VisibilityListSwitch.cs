using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows or hides a list of objects together.
/// </summary>
public class VisibilityListSwitch : MonoBehaviour
{
    public List<GameObject> _List = new List<GameObject>();

    private bool _visible = true;

    public bool _Visible
    {
        get { return _visible; }
        set
        {
            _visible = value;
            foreach (GameObject item in _List)
            {
                item.SetActive(value);
            }
        }
    }
}
