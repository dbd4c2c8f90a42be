/*
 * A scene context for a modal dialog, usable in any scene, that supplies only its context id and
 * scene name.
 */
using UnityEngine;

public class ModalDialogNoBackState : SceneContext
{
    //==================================
    public ModalDialogNoBackState()
    {

    }

    // Overrides
    //==================================
    public override SceneContextId ContextId { get { return SceneContextId.ModalDialogNoBack; } }

    public override string SceneName { get{ return "AnyScene"; } }

}
