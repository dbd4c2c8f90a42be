/*
 * Tracks whether a portrait is the active card and drives its colour tweens. ActionReadyEvent
 * selects the player's matching card, and ActionCancelledEvent or EndTurnEvent unselect it.
 * SelectIf and UnSelectIf act only on a real change. DoColorTween is called from animation events
 * through PortraitEventAnimations; the event's intParameter picks a TweenType colour, and the
 * animation speed sets the direction. PortraitCardHandler reads IsSelected to choose ability
 * animation variants and calls UnSelectIf.
 */
using UnityEngine;
using Cytera.Core;

public class PortraitContainerHandler : MonoBehaviour
{

    public PortraitCardHandler cardHandler;
    public GameObject CardActiveHighlight;

    /// <summary>
    /// Changed only by SelectIf and UnSelectIf.
    /// </summary>
    [HideInInspector]
    bool _selected = false;

    public bool IsSelected()
    {
        return _selected;
    }

    public Color SelectionTween = new Vector4(157.0f / 255.0f, 187.0f / 255.0f, 249.0f / 255.0f, 1.0f);
    /// <summary>
    /// The red channel is 100/255, about 0.39.
    /// </summary>
    public Color AbilityTween = new Vector4(1.0f / 255.0f * 100.0f, 0.0f, 0.0f, 1.0f);
    /// <summary>
    /// The three-argument Vector4 leaves w at 0, so this colour has alpha 0.
    /// </summary>
    public Color PortraitOverlayTween = new Vector4(45.0f / 255.0f, 93.0f / 255.0f, 150.0f / 255.0f);
    public Color DeathTween = new Vector4(81.0f / 255.0f, 82.0f / 255.0f, 90.0f / 255.0f, 1.0f);
    public Color HitTween = new Vector4(223.0f / 255.0f, 12.0f / 255.0f, 12.0f / 255.0f, 1.0f);

    /// <summary>
    /// These values are matched against AnimationEvent.intParameter in DoColorTween, so clip events
    /// must use these numbers. TT_UnselectionTween has no case of its own and takes the default
    /// branch.
    /// </summary>
    enum TweenType
    {
        TT_SelectionTween = 0,
        TT_UnselectionTween = 1,
        TT_AbilityTween = 2,
        TT_DimmTween = 3,
        TT_DeathTween = 4,
        TT_HitTween = 5
    };


    void Awake()
    {
        // Setup event listeners
        BattleHelper.BattleEventManager.AddListener<ActionReadyEvent>(HandleActionReady, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<ActionCancelledEvent>(HandleActionCancelled, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<EndTurnEvent>(HandleEndTurn, EventManager.Priority.DEFAULT);

        InitTween();
    }
    
    void OnDestroy()
    {
        // Remove event listeners
        BattleHelper.BattleEventManager.DetachListener<ActionReadyEvent>(HandleActionReady);
        BattleHelper.BattleEventManager.DetachListener<ActionCancelledEvent>(HandleActionCancelled);
        BattleHelper.BattleEventManager.DetachListener<EndTurnEvent>(HandleEndTurn);
    }

    struct TweenData
    {
        TweenType mTweenType;
        bool mActivate;
        float mSpeed;
    }

    public void InitTween()
    {            
        TweenColor[] tweensObj = GetComponentsInChildren<TweenColor>();

        foreach (TweenColor tween in tweensObj)
        {
            // The object named SelectionContainer is skipped here and in DoColorTween.
            if (tween.transform.name == "SelectionContainer")
                continue;

            // Tweens whose parent holds a PowerContainerHandler start toward white; the rest start
            // toward SelectionTween. Inactive children are not included.
            if (tween.transform.parent.GetComponent<PowerContainerHandler>() != null)
            {
                tween.to = Color.white;
            }
            else
            {
                tween.to = SelectionTween;
            }
            tween.enabled = true;
            tween.Play(true);
        }
    }

    public void SelectIf()
    {
        if (!_selected)
        {
            PlayAnimation("PortraitCardSelect");
            _selected = true;
            CardActiveHighlight.SetActive(true);
        }
    }

    public void UnSelectIf()
    {
        if (_selected)
        {
            PlayAnimation("PortraitCardUnSelect");
            _selected = false;
            CardActiveHighlight.SetActive(false);

        }
    }

    private void PlayAnimation(string animName, float speed = 1.0f, float time = 0.0f)
    {
        AnimationState anim = animation[animName];
        {
            anim.time = time;
            anim.speed = speed;
            // PlayQueued waits for the current animation to finish instead of cutting it off.
            animation.PlayQueued(animName);
        }
    }

    public void DoColorTween(AnimationEvent evt)
    {
        // Forward only at speed exactly 1.0. Any other speed, such as -1 or 0.5, plays the tween
        // backwards.
        bool forward = evt.animationState.speed == 1.0f;

        // While the card is dying, only the death tween is allowed, so a late hit or selection
        // event cannot recolour it.
        if (cardHandler.IsDying() && evt.intParameter != (int)TweenType.TT_DeathTween)
            return;

        TweenColor[] tweensObj = GetComponentsInChildren<TweenColor>();

        foreach (TweenColor tween in tweensObj)
        {
            if (tween.transform.name == "SelectionContainer")
                continue;

            switch (evt.intParameter)
            {
                case (int)TweenType.TT_HitTween:

                    tween.to = HitTween;
                    // Only this case sets duration, so tweens played later keep the 1.0s duration.
                    tween.duration = 1.0f;
                    break;

                case (int)TweenType.TT_DeathTween:

                    tween.to = DeathTween;
                    break;

                case (int)TweenType.TT_DimmTween:

                    tween.to = AbilityTween;
                    break;

                case (int)TweenType.TT_AbilityTween:
                    // The object named Power goes to white. Every other tween goes to
                    // AbilityTween.
                    if (tween.transform.name == "Power")
                    {
                        tween.to = Color.white;
                    }
                    else if (tween.gameObject.GetComponent<PortraitCardHandler>() != null)
                    {
                        tween.to = AbilityTween;
                    }
                    else
                    {
                        tween.to = AbilityTween;
                    }
                    break;

                case (int)TweenType.TT_SelectionTween:

                    if (tween.transform.parent.GetComponent<PortraitCardHandler>() != null
                        || tween.gameObject.GetComponent<PowerContainerHandler>() != null)
                    {
                        tween.to = SelectionTween;
                    }
                    else if (tween.gameObject.name == "PortraitOverlay")
                    {
                        tween.to = Color.grey;
                    }
                    else
                    {
                        tween.to = Color.white;
                    }
                    break;

                default:

                    if (tween.gameObject.name == "PortraitOverlay")
                    {
                        tween.to = PortraitOverlayTween;
                    }
                    else
                    {
                        tween.to = SelectionTween;
                    }
                    break;
            }
            tween.enabled = true;
            tween.Play(forward);
        }
    }

    bool HandleActionReady(ActionReadyEvent evt)
    {
        // Only the player's event for this container's own card selects it.
        if (evt.ArmyType() == ArmyType.PLAYER && evt.Card() == cardHandler.Card)
        {
            SelectIf();
        }
        return false;
    }

    bool HandleActionCancelled(ActionCancelledEvent evt)
    {
        UnSelectIf();
        return false;
    }

    bool HandleEndTurn(EndTurnEvent evt)
    {
        UnSelectIf();
        return false;
    }
	
}
