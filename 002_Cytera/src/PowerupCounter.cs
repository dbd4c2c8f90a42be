/*
 * Drives a UISlider with the charge fraction of the portrait card's first special power, and fades
 * the slider's parent in or out. Event handlers set a target value, and Update eases the shown
 * value toward that target each frame. The shown value rises gradually but drops to the target at
 * once. Show and Hide play one 1-to-0 alpha tween on the parent in opposite directions. The
 * counter is shown while the power is charging, hidden once the power is ready, and shown again
 * after a non-passive power with a nonzero recharge is used.
 */
using UnityEngine;
using static BattleHelper;
using Cytera.Core;

/// <summary>
/// Powerup progress counter
/// </summary>
public class PowerupCounter : MonoBehaviour
{
    /// <summary>
    /// The target fraction, from 0 to 1, set from the power's charge.
    /// </summary>
    private float mActualValue = 0;
    /// <summary>
    /// The fraction currently shown on the slider, which trails the target.
    /// </summary>
    private float mRealValue = 0;

    /// <summary>
    /// References the card that the powerup counter is on for the charge information
    /// </summary>
    public PortraitCardHandler portraitHandler;


    private GameObject Card { get { return portraitHandler != null ? portraitHandler.Card : null; } }

    void Awake()
    {
        BattleEventManager.AddListener<ActionReadyEvent>(HandleActionReady, EventManager.Priority.HIGH);
        BattleEventManager.AddListener<PowerReadyEvent>(HandlePowerReady, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed, EventManager.Priority.DEFAULT);
    }

    void OnDestroy()
    {
        BattleEventManager.DetachListener<ActionReadyEvent>(HandleActionReady);
        BattleEventManager.DetachListener<PowerReadyEvent>(HandlePowerReady);
        BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
    }

    void Start()
    {
        Show();
        SetPercentCompleteFromCard(Card);
    }

    void Update()
    {
        UpdateValue();
    }

    private void SetValue(float percent)
    {
        mActualValue = percent;
    }

    private void UpdateValue()
    {
        // Leaves the slider alone once the shown value has reached the target.
        if (System.Math.Abs(mRealValue - mActualValue) < float.Epsilon) return;

        if (mRealValue > mActualValue)
        {
            // Drops happen at once, so the bar empties immediately after a power is used.
            mRealValue = mActualValue;
        }
        else
        {
            // Rises close a fraction of the gap each frame. Example: shown 0.2, target 0.6 and
            // deltaTime 0.02 give 0.2 + 0.4 * 0.02 = 0.208.
            mRealValue += (mActualValue - mRealValue) * Time.deltaTime;
        }

        GetComponent<UISlider>().value = mRealValue;
    }

    private void SetPercentCompleteFromCard(GameObject card)
    {
        BasePower powerBase = CardUtils.FirstSpecialPower(card);
        if(powerBase != null )
        {
            float total = powerBase.Prototype().recharge;
            float curr = Mathf.Clamp(powerBase.GetCurrentCharge(), 0.0f, total);
            // A recharge of 0 would divide by zero here, so such powers leave the value as it is;
            // HandlePowerUsed skips them as well.
            if (total > 0)
            {
                SetValue(curr / total);
            }
        }
        else
        {
            // A card with no special power hides the counter.
            Hide();
        }
    }

    private void DoTween(bool forward)
    {
        // The parent must carry a TweenAlpha; the tween is reset to run from 1 to 0 over 0.75 s on
        // every call.
        TweenAlpha alpha = transform.parent.GetComponent<TweenAlpha>();
        alpha.from = 1.0f;
        alpha.to = 0.0f;
        alpha.duration = 0.75f;
        alpha.Play(forward);
    }

    public void Show()
    {
        // Plays the 1-to-0 tween in reverse, fading the parent toward full alpha.
        DoTween(false);
    }

    public void Hide()
    {
        // Plays the 1-to-0 tween forward, fading the parent out.
        DoTween(true);
    }

    bool HandleActionReady(ActionReadyEvent evt)
    {
        GameObject card = evt.Card();

        if (card == Card)
        {
            SetPercentCompleteFromCard(Card);
        }

        return false;
    }

    bool HandlePowerReady(PowerReadyEvent evt)
    {
        if (Card == evt.Power().Owner())
        {
            Hide();
            SetPercentCompleteFromCard(Card);
        }

        return false;
    }

    bool HandlePowerUsed(PowerUsedEvent evt)
    {
        // Only non-passive powers owned by this card with a nonzero recharge bring the counter
        // back.
        if (!evt.Power().GetPassive() && evt.Power().Prototype().recharge != 0 && Card == evt.Power().Owner())
        {
            SetPercentCompleteFromCard(Card);
            Show();
        }

        return false;
    }
}
