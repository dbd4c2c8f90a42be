/*
 * A scene context for the generic bottom HUD, usable in any scene, that supplies only its context
 * id and scene name.
 */
using UnityEngine;

public class GenericBottomHudState : SceneContext
{
    //==================================
    public GenericBottomHudState()
        : base()
    {

    }

    // Overrides
    //==================================
    public override SceneContextId ContextId {  get { return SceneContextId.GenericBottomHud; } } 

    public override string SceneName { get{ return "AnyScene"; } }
    
}
