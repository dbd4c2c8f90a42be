/*
 * A scene context usable in any scene. Its back-button handling runs the callback given to the
 * constructor and always reports the press as handled.
 */
using UnityEngine;

public class GenericBackButtonHudState : SceneContext
{
    private OnCompleteDelegate _onClickBackButton;

    // Constructor
    //==================================
    public GenericBackButtonHudState(OnCompleteDelegate onClickBackButton)
    {
        // Adding to the unset delegate field leaves the field holding just this callback.
        _onClickBackButton += onClickBackButton;
    }

    // Overrides
    //==================================
    public override string SceneName { get{ return "AnyScene"; } }

    public override SceneContextId ContextId{ get{ return SceneContextId.GenericBackButtonHud; } } 

    public override bool HandleBackButton() 
    {
        _onClickBackButton(); // Handle back button returns true on handle
        return true;
    }
    
}
