/*
 * A MonoBehaviour that starts CrittercismAndroid with the configured app id and the constants
 * below. Until Initialize destroys the component, it forwards every frame's Update to the plugin.
 */
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;

public class CrittercismInit : MonoBehaviour
{
    private const bool bDelaySendingAppLoad = false;
    private const bool bShouldCollectLogcat = true;
    private const string CustomVersionName = "";


    //---------------------------------------------------
    // Public
    // --------------------------------------------------
    public CrittercismInit()
    {
    }
    public void Initialize()
    {
        CrittercismAndroid.Init(Configure.GetString("CRITTERCISM_APP_ID", null),
                                CrittercismInit.bDelaySendingAppLoad,
                                CrittercismInit.bShouldCollectLogcat,
                                CrittercismInit.CustomVersionName);

        // Destroy takes effect at the end of the frame, after which Update stops and the plugin is
        // no longer ticked from here.
        Destroy(this);
    }


    //---------------------------------------------------
    // Main Loop
    // --------------------------------------------------
    void Update()
    {
        CrittercismAndroid.Update();
    }
}
