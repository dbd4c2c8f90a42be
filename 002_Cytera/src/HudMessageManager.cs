using System.Collections.Generic;
using UnityEngine;
using Cytera.MobileNetwork;
using Cytera.Valrevex.Common.SEDataTypes.Battle;


/**   
 * Manager Class to Keep track of all Active HudMessages
 */
public class HudMessageManager
{
    readonly List<BaseHudMessageInstance> _messages = new List<BaseHudMessageInstance>();

    public HudMessageManager() { }

    public void Initialize()
    {
        foreach (HudMessagePrototype proto in GameManager.DataManager.GetHudMessages())
        {
            BaseHudMessageInstance instance = BaseHudMessageInstance.CreateMessage(proto);
            if (instance != null)
            {
                _messages.Add(instance);
            }
        }

        // The list is sorted once by Order so GetHudMessage returns the valid message of each type
        // with the lowest Order.
        _messages.Sort((x, y) => x.Order.CompareTo(y.Order));
    }


    /**
     * return the first message of type 'T' that is currently valid.
     * Messages that have been initiated, but are no longer visible shall not qualify as valid.
     */
    public T GetHudMessage<T>() where T : BaseHudMessageInstance
    {
        // If no message of type T is valid, null is returned.
        for (int i = 0; i < _messages.Count; i++)
        {
            BaseHudMessageInstance inst = _messages[i];
            if (inst is T && inst.IsValid())
            {
                return inst as T;
            }
        }
        return null;
    }
}
