/*
 * Runs each delegate in callbacks, in list order, whenever the component receives an OnClick
 * message.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnClickReactor : MonoBehaviour
{
    public delegate void ClickCallback();
    public List<ClickCallback> callbacks = new List<ClickCallback>();

    private void OnClick()
    {
        foreach (ClickCallback callback in callbacks)
        {
            callback();
        }
    }
}
