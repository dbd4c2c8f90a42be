// Stand-in for the animation-event kit's MecanimEventEmitter: names the animator (and its controller) whose events its object receives. No animation runs here, so none are emitted.
using UnityEngine;

public class MecanimEventEmitter : MonoBehaviour
{
    public Animator animator;
    public RuntimeAnimatorController animatorController;
}
