using System;
using Cytera.Core;
using UnityEngine;

[Serializable]
public class PanelMethodPair {
    public AnimatableUIPanel panel;
	public string functionName;
    public bool waitForComplete;
    
    //According to schedule
    //0. Always
    //1. Only on add
    //2. Only on remove
    //3. Never
	public enum RunMode
	{
		/// <summary>
		/// Order matters if runMode values are stored by number: 0 Always, 1 OnlyOnAdd, 2
		/// OnlyOnRemove, 3 Never.
		/// </summary>
		Always,
		OnlyOnAdd,
		OnlyOnRemove,
		Never
	};
	public RunMode runMode;
}
