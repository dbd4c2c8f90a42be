/*
 * Sets one parameter on a paperdoll Animator and completes at once.
 */
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Animates the avatar paperdoll at events.
/// UI only script. Activates a setter in the paperdoll animator.
/// </summary>
public class AnimatePaperdoll : AbstractInstruction
{
    private readonly Animator _anim;
    private readonly string _paramName;
    private readonly string _paramType;
    private readonly SerializableArg _paramValue;

    public AnimatePaperdoll(Animator anim, string paramName, string paramType, SerializableArg paramValue)
    {
        _anim = anim;
        _paramName = paramName;
        _paramType = paramType;
        _paramValue = paramValue;
    }

    public Animator Anim
    {
        get { return _anim; }
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;

        // The type string picks both the Animator setter and the field read from the argument, so
        // "int" uses intValue; any other type string sets nothing.
        if (_paramType == "bool")
        {
            _anim.SetBool(_paramName, _paramValue.boolValue);
        }
        else if (_paramType == "float")
        {
            _anim.SetFloat(_paramName, _paramValue.floatValue);
        }
        else if (_paramType == "int")
        {
            _anim.SetInteger(_paramName, _paramValue.intValue);
        }
    }

    /// <summary>
    /// Empty because Execute already completes the instruction, and the sequencer calls Update only
    /// on RUNNING instructions.
    /// </summary>
    public override void Update()
    {
    }
}
