/*
 * Drives one battle portrait's reactions to the battle. Awake subscribes to battle events and
 * OnDestroy detaches them, and most handlers first check that the event concerns the card stored
 * by SetCard before they play animations, toggle selection, update the HP bar or queue flying
 * text. Taps and holds come in through OnClick and OnPress. Update tells a tap from a hold by
 * press time, fades child sprites when alpha changes, releases queued texts one at a time, and
 * destroys the object once removal is flagged and its animation has stopped. Parent-level
 * animations run on the shared PortraitContainerHandler, whose selection state picks which ability
 * animation variant plays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cytera.Core;

public class PortraitCardHandler : MonoBehaviour, IFlyingTextActor{

    public UITexture portraitTexture;
    public Animation chargeBarAnimation;
	public ProgressBar hpBar;
    public Transform flyTextRoot;
    public AudioClipMap powerReadySound; 
    public PortraitContainerHandler containerHandler; 
    public NextIndicator nextIndicator;
    public GameObject selectionContainer;
    public Animation eventAnimations;
    public Transform powerAnimations;
    public TierController tierController;
    public Texture defaultTexture;
    public AudioClipMap deathSfx;
    public GameObject powerNotReadyPartile;
    
    

    /// <summary>
    /// Waiting is the initial state. AllowTarget is set when this card is among the valid targets
    /// of a TargetRequiredEvent. Dying is set by KillMe, and IsDying gates clicks, holds and
    /// several handlers.
    /// </summary>
    public enum CardState
    {
        Waiting,
        AllowTarget,        
        Dying,        
    }

    private GameObject card;
    public CardState cardState = CardState.Waiting;
    /// <summary>
    /// Update copies this to every UISprite under containerHandler when it differs from oldAlpha by
    /// more than 0.01. A change from 1.0 to 0.995 is ignored, while a change to 0.5 is applied.
    /// </summary>
    public float alpha = 1.0f;

    /// <summary>
    /// Last alpha pushed to the sprites, so the sprite walk only happens on a real change.
    /// </summary>
    private float oldAlpha = 1.0f;

    // struct for fly text queue
    public struct ColorText
    {
        public ColorText(string text, Color color)
        {
            mText = text;
            mColor = color;
        }
        public String mText;
        public Color mColor;
    };

    // timer for fly text queue
    private float mFlyTextTimeStamp = -1.0f;
    // fly text queue
    private List<ColorText> mFlyTextQueue = new List<ColorText>();


    /// <summary>
    /// Every type added here has a matching DetachListener in OnDestroy. Keep the two lists in
    /// step, or a subscription outlives this object.
    /// </summary>
    private void Awake()
    {
        // Setup event listeners
        BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(HandleStartTurnEvent, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<TargetRequiredEvent>(HandleTargetRequired, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<TargetAcquiredEvent>(HandleTargetAcquired, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<TargetSelectedEvent>(HandleTargetSelected, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<ProjectileHitEvent>(HandleProjectileHit, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PowerReadyEvent>(HandlePowerReady, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PowerSuppressedEvent>(HandlePowerSuppressed, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PowerUnavailableEvent>(HandlePowerUnavailable, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<ActionCancelledEvent>(HandleActionCancelled, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<EntityKilledEvent>(HandleEntityKilled, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<DelayedEvent>(HandleDelayed, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PowerChargeEvent>(HandlePowerCharged, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<CancellPowerEvent>(HandlePowerCancelled, EventManager.Priority.DEFAULT);
    
    }

    private void OnDestroy()
    {
       
        // Remove event listeners
        BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(HandleStartTurnEvent);
        BattleHelper.BattleEventManager.DetachListener<TargetRequiredEvent>(HandleTargetRequired);
        BattleHelper.BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);
        BattleHelper.BattleEventManager.DetachListener<TargetSelectedEvent>(HandleTargetSelected);
        BattleHelper.BattleEventManager.DetachListener<ProjectileHitEvent>(HandleProjectileHit);
        BattleHelper.BattleEventManager.DetachListener<PowerReadyEvent>(HandlePowerReady);
        BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
        BattleHelper.BattleEventManager.DetachListener<PowerSuppressedEvent>(HandlePowerSuppressed);
        BattleHelper.BattleEventManager.DetachListener<PowerUnavailableEvent>(HandlePowerUnavailable);
		BattleHelper.BattleEventManager.DetachListener<ActionCancelledEvent>(HandleActionCancelled);
		BattleHelper.BattleEventManager.DetachListener<EntityKilledEvent>(HandleEntityKilled);
        BattleHelper.BattleEventManager.DetachListener<DelayedEvent>(HandleDelayed);
        BattleHelper.BattleEventManager.DetachListener<PowerChargeEvent>(HandlePowerCharged);
        BattleHelper.BattleEventManager.DetachListener<CancellPowerEvent>(HandlePowerCancelled);
    }

    // Use this for initialization
    void Start () 
    {
        // Start reads the card stored by SetCard to set the tier shown by tierController.
        BaseCardInstance cardInstance = CardUtils.GetCardInstance(card);
        tierController.tier = cardInstance.TierNum;
    }
    
    private bool PowerReady()
    {
        // True when CardUtils finds a charged special power on this card.
        return CardUtils.FindChargedSpecialPower(card, true) != null;
    }
    
    /// <summary>
    /// Set by the first valid click in ActionSelectState. Cleared by ActionCancelledEvent and by
    /// any PowerUsedEvent.
    /// </summary>
    private bool powerActivated = false;
    /// <summary>
    /// Set when a TargetRequiredEvent arrives while this card is neither a valid target nor
    /// activated. HandlePowerUsed then plays the matching unselect animation and clears it.
    /// </summary>
    private bool targetSelectPassiveNeighbour = false;
    /// <summary>
    /// Set when the power needing a target belongs to this card. HandlePowerUsed then skips the
    /// untargeted activation animation.
    /// </summary>
    private bool targetablePowerActive = false;

    void OnClick()
    {

        // A release after a press longer than tapAndHoldTreshold is not a tap, because Update has
        // already treated it as a hold. For example, pressed at 3.0s and released at 3.7s gives
        // 0.7 > 0.5, so the click is dropped. Setting -1 disables this check until OnPress records
        // a new time.
        if(pressTime > 0 && Time.time - pressTime > tapAndHoldTreshold)
        {
            //Already too long pressed, go away...
            pressTime = -1;
            return;
        }
        if (IsDying()){
			UnconsciousSignalisation();
            return;
        }
		bool sendSelectEvent = true;
		// In ActionSelectState a click does one of three things: it only signals an already
		// activated power, it signals a power that is not ready, or it marks the power activated
		// and lets the press event through. In other states every click on a living card is
		// forwarded.
		if (BattleManager.Instance.CurrentBattleState is ActionSelectState)
		{
			if(powerActivated)
			{
				PowerActivatedSignalisation();
				sendSelectEvent = false;
			}
			else if(!PowerReady())
			{
				PowerIsNotReadySignalisation();
				sendSelectEvent = false;
			}
			else
			{
				powerActivated = true;
			}
		}
		if(sendSelectEvent){
        	GameLog.Log("[PortraitHandler] Clicked card: " + card.name, "BATTLE");
        	BattleHelper.BattleEventManager.QueueEvent(new CardPressedEvent(ArmyType.PLAYER, card));
		}
    }

    /// <summary>
    /// Time.time of the last press down, or -1 when no press is recorded.
    /// </summary>
    float pressTime = -1.0f;
    float tapAndHoldTreshold = 0.5f;
    /// <summary>
    /// True from press down until release, or until Update fires the hold.
    /// </summary>
    bool isPressed = false;
        void OnPress(bool pressed){

            if(pressed) {
                pressTime = Time.time;
                isPressed = true;
            }else{
                isPressed = false;
            }
        }

    /// <summary>
    /// Sprites are looked up on each alpha change, not cached, so children added later still fade.
    /// </summary>
    void Update () {
        if (Math.Abs(oldAlpha - alpha) > 0.01f)
        {
            UISprite[] sprites = containerHandler.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                sprite.alpha = alpha;
            }
            oldAlpha = alpha;
        }

        // Removal waits until the Animation on this object has stopped playing.
        if (removeMe && !GetComponent<Animation>().isPlaying)
        {
            Destroy(this.gameObject);
        }        

        // mFlyTextTimeStamp starts at -1, so the first queued text shows on the next frame. After
        // that, one text is released at most every 0.4s. For example, three texts queued at t=10
        // appear near 10.0, 10.4 and 10.8.
        if (mFlyTextQueue.Count > 0 && (Time.time - mFlyTextTimeStamp) > 0.4f)
        {
            mFlyTextTimeStamp = Time.time;
            FlyTextPop(mFlyTextQueue[0].mText, mFlyTextQueue[0].mColor, 0);
            mFlyTextQueue.RemoveAt(0);
        }

        // Clearing isPressed first makes the hold fire once per press. A dying card shows the
        // unconscious feedback; otherwise the hold event is sent only in ActionSelectState.
        if(isPressed && Time.time - pressTime > tapAndHoldTreshold) {
            isPressed = false;

            if (IsDying())
            {
                UnconsciousSignalisation();
            }
            else if (BattleManager.Instance.CurrentBattleState is ActionSelectState)
            {
                BattleHelper.BattleEventManager.QueueEvent(new CardTappedAndHoldEvent(ArmyType.PLAYER, card));
            }
        }
    }
    
    private void KillMe()
    {
        // The state is set before anything else, so clicks and handlers that run afterwards
        // already see the card as dying.
        cardState = CardState.Dying;
        PlayParentAnimation("PortraitCardDie");

        GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(deathSfx));
		if(hpBar != null)
		{
			hpBar.transform.gameObject.SetActive(false);		
		}
	    BattleHelper.BattleEventManager.QueueEvent(new CardDeadEvent(card));

        // The status effect child is found by a fixed path under this transform and is hidden only
        // if that path exists.
        Transform powerContainer = transform.Find("LocalContainer/PortraitContainer/StatusEffects");
        if(powerContainer != null)
            powerContainer.gameObject.SetActive(false);
    }

    bool removeMe = false;
    /// <summary>
    /// This only sets a flag. Update destroys the object once its animation is no longer playing.
    /// </summary>
    public void RemoveFromBattle()
    {
        removeMe = true;
    }

    public void SetCard(GameObject card)
    {
        this.card = card;
        BaseCardInstance cardInstance = CardUtils.GetCardInstance(card);
        
		// If the portrait fails to load, the error is logged and defaultTexture is used, provided
		// portraitTexture is still assigned.
		cardInstance.ApplyToTexture(portraitTexture, TextureResourceId.Size.Normal).WithErrorHandler(
			(Cytera.Core.ResourceId id, string errorMSG, bool timedOut, System.Exception ex) => {     
				GameLog.LogAlways("[PortraitCardHandler] Could not set portrait image: " + errorMSG + " ("+ id.assetId + ")"); 
				if(portraitTexture != null)
					portraitTexture.mainTexture = defaultTexture; 
				return;
			});
		
    }

    public GameObject Card
    {
        get
        {
            return card;
        }
    }

    /// <summary>
    /// Nothing is shown immediately; Update pops the queue at the 0.4s pace.
    /// </summary>
    public void FlyText(string text, Color color)
    {
        mFlyTextQueue.Add(new ColorText(text, color));
    }

    private void FlyTextPop(string text, Color color, int yOffset = 0)
    {
        Vector3 offset = Vector3.zero;
        offset.y += yOffset;
        // A new label is created from the PortraitManager prefab and parented under flyTextRoot
        // with a reset local transform, so it appears at the root's origin.
        GameObject flyTexts = Instantiate(BattleManager.Instance.PortraitManager.portraitFlyingText) as GameObject;
        UILabel lbl = flyTexts.GetComponent<LabelHandle>().label;
        
        lbl.text = text;
        lbl.color = color;
        flyTexts.transform.parent = flyTextRoot;
        flyTexts.transform.localScale = Vector3.one;
        flyTexts.transform.localPosition = Vector3.zero;
        flyTexts.transform.localRotation = Quaternion.identity;

        AddTextCleanup(flyTexts);
    }

    private void AddTextCleanup(GameObject flyText)
    {
        // An event added at the clip's end calls AnimationEnded on the object that owns the
        // Animation.
        Animation anim = flyText.GetComponentInChildren<Animation>();
        
        AnimationEvent evt = new AnimationEvent();

        // Set time
        evt.time = anim.clip.length;

        // Set CallBack
        evt.functionName = "AnimationEnded";

        // Add event to animation
        anim.clip.AddEvent(evt);
    }


    /// <summary>
    /// Only texts still waiting in the queue are searched; texts already popped are not found. With
    /// substring set, Contains is used; otherwise the match must be exact. An empty queue returns
    /// false.
    /// </summary>
    public bool HasText(string text, bool substring = false)
    {
        List<ColorText>.Enumerator iter = mFlyTextQueue.GetEnumerator();

        while (iter.MoveNext())
        {
            if (substring == true)
            {
                if (iter.Current.mText.Contains(text))
                    return true;
            }
            else if(iter.Current.mText == text)
                return true;
        }

        return false;
    }
    
    public bool IsDying()
    {
        return cardState == CardState.Dying;
    }

    public void PlayBarAnimation(string name)
    {
        chargeBarAnimation.Play(name);
    }

    private void PlayTweenWithGroup(int group, bool forward = true)
    {
        // Inactive children are included. Only the first tween whose tweenGroup matches is played,
        // and if none matches nothing plays.
        TweenColor[] tweensObj = selectionContainer.GetComponentsInChildren<TweenColor>(true);
        if(tweensObj != null)
        {
            foreach(TweenColor tween in tweensObj)
            {
                if (tween.tweenGroup == group)
                {
                    tween.enabled = true;
                    tween.Play(forward);
                    return;
                }
            }
        }
    }

    bool HandleProjectileHit(ProjectileHitEvent evt)
    {
		if(evt.target == card.gameObject) 
		{
			// Stopping before playing restarts the hit animation, so every hit plays from its
			// first frame.
			if(eventAnimations.IsPlaying("PortraitCardHit") == true)
			{
				eventAnimations.Stop("PortraitCardHit");
				eventAnimations.Play("PortraitCardHit");
			}
			else
			{
				eventAnimations.Play("PortraitCardHit");
			}
		}
		return false;
	}
		
    bool HandleStartTurnEvent(StartTurnEvent evt)
    {
        if (!IsDying() && evt.ArmyType() == ArmyType.NPC)
        {
        }
        return false;
    }

    bool HandleTargetSelected(TargetSelectedEvent evt)
    {
        // Runs only on the chosen card: it hides the selection frame and plays tween group 2's
        // counterpart, group 1.
        if (evt.GetTargetCard() == card)
        {
            ShowSelection(false);
            PlayTweenWithGroup(1, true);
        }
        return false;
    }

    bool HandleTargetAcquired(TargetAcquiredEvent evt)
    {
        // Every portrait reacts, whatever target was acquired, by playing the untarget animation
        // and hiding its selection.
        eventAnimations.Play("PortraitCardUnTarget");
        ShowSelection(false);
        return false;
    }


    bool HandleTargetRequired(TargetRequiredEvent evt)
    {
        // For example, card A activated its power and card B is a valid target. B becomes
        // AllowTarget and plays the target animation. A plays the Owner or Other variant depending
        // on its container selection. A third card C, neither target nor activated, plays
        // TargetSelect and is marked as a passive neighbour.
        if (!IsDying() && evt.ArmyType() == ArmyType.PLAYER && evt.ValidTargets() != null && evt.ValidTargets().Contains(card))
        {
            cardState = CardState.AllowTarget;
            ShowSelection(true);
            PlayTweenWithGroup(2, true);
        }
        if (cardState == CardState.AllowTarget)
        {
            eventAnimations.Play("PortraitCardTarget");
        }
        else if (powerActivated)
        {          
            if (containerHandler.IsSelected())
            {
                PlayParentAnimation("PortraitCardAbilityOwnerActivatedWithTarget");
            }
            else
            {
                PlayParentAnimation("PortraitCardAbilityOtherActivatedWithTarget");
            }
        }
        else
        {                  
            targetSelectPassiveNeighbour = true;
            PlayParentAnimation("PortraitCardAbilityTargetSelect");
        }

        // The owner remembers that its power is targetable. Every other card drops its container
        // selection.
        if (evt.Power().Owner() == card)
        {
            targetablePowerActive = true;
        }
        else
        {
            containerHandler.UnSelectIf();
        }

        return false;
    }

    bool HandleActionCancelled(ActionCancelledEvent evt)
    {
        // This lets the next click activate the power again.
        powerActivated = false;
        return false;
    }

    bool HandlePowerSuppressed(PowerSuppressedEvent evt)
    {
        if (!IsDying() && evt.Card() == card)
        {
            PowerSuppressedSignalisation(evt.Special());
        }
        return false;
    }

    bool HandlePowerUnavailable(PowerUnavailableEvent evt)
    {
        BasePower power = evt.Power();
        if (power != null && card == power.Owner())
        {
            // The power name fills the TargetName token of the no-targets text.
            string text = GameManager.TextManager.GetTextByKeyWithReplacedToken("BATTLE_NO_TARGETS", "TargetName", power.PowerName);
            FlyText(text, Color.white);
        }
        return false;
    }

    bool HandlePowerReady(PowerReadyEvent evt)
    {
        // The ready sound plays only for this card's own power and only while it is alive.
        if (!IsDying() && evt.Power().Owner() == card)
        {
            GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(powerReadySound));
        }        
        return false;
    }

	bool HandleEntityKilled(EntityKilledEvent evt)
	{
        if (evt.Entity() == card)
        {
            KillMe();
        }
        return false;
    }
    bool HandleDelayed(DelayedEvent evt)
    {
        // Only wrapped HP changes are handled, and the result of HandleHPChanged is returned.
        if (evt.GetEvent() is HpChangedEvent)
        {
            return HandleHPChanged(evt.GetEvent() as HpChangedEvent);
        }
        return false;
    }

    bool HandlePowerCharged(PowerChargeEvent evt)
    {
        // Cards are matched by instance id rather than by GameObject, so any object whose card
        // instance has this id counts.
        if (CardUtils.GetCardInstance(evt.Power.Owner()).GetId() == CardUtils.GetCardInstance(card).GetId())
        {
            PlayBarAnimation("PortraitCardChargingAbilityBar");
        }
        return false;
    }

	bool HandleHPChanged(HpChangedEvent evt)
	{
		GameObject entity = evt.Entity();
		if(entity == card && hpBar != null)
		{
			Killable killable = entity.GetComponent<Killable>();
			// hp - Delta() is treated as the value before the change. For example, hp 40 with a
			// Delta of -10 gives a bar moving from 50 to 40 out of baseHp.
			hpBar.UpdateProgressBar(killable.baseHp, killable.hp - evt.Delta(), killable.hp, null, false);
        }
        return false;
    }

    bool HandlePowerUsed(PowerUsedEvent evt)
    {
        // Any power use, by any card, clears this card's activation.
        if (powerActivated)
        {
            powerActivated = false;
        }

        GameObject attacker = evt.Power().Owner();
        if (attacker == card)
        { 
            // A standard power plays the attack animation. A special power plays an activation
            // variant only when it did not need a target, since HandleTargetRequired already
            // animated that case.
            if (CardUtils.IsStandardPower(card, evt.Power()))
            {
                eventAnimations.Play("PortraitCardAttack");
            }
            else if (!targetablePowerActive)
            {
                if (containerHandler.IsSelected())
                {
                    PlayParentAnimation("PortraitCardAbilityOwnerActivated");
                }
                else
                {
                    PlayParentAnimation("PortraitCardAbilityOtherActivated");
                }
            }
        }
        else if (targetSelectPassiveNeighbour)
        {
            PlayParentAnimation("PortraitCardAbilityTargetUnSelect");
            targetSelectPassiveNeighbour = false;
        }

        return false;
    }
    
    private void UnconsciousSignalisation()
    {
        eventAnimations.Play("PortraitCardTapOnInctiveAbility");
        // Shown when a dying card is tapped or held.
        string text = GameManager.TextManager.GetText("CARD_UNCONSCIOUS", true);
        FlyText(text, Color.white);
    }


    public void SuppressCharacter(bool suppress)
    {

    }
    
    public void SuppressPower(bool suppress)
    {
    }

    public void SuppressPowerWithTag(bool suppress, string tag)
    {
        if(tag != String.Empty) {
            if(!card.GetComponent<PowerSet>().IsFirstPowerWithTag(tag)) {
                return;
            }
        }
    }

    public void PowerSuppressedSignalisation(bool special = true)
    {
        // special picks the first special power, otherwise the first standard one. If no such
        // power exists, an error text in red is shown instead.
        BasePower power = special ? CardUtils.FirstSpecialPower(card) : CardUtils.FirstStandardPower(card);
        if (power != null)
        {
            eventAnimations.Play("PortraitCardTapOnInctiveAbility");
            // The token is set before GetText so the suppressed text can include the power name.
            GameManager.TextManager.SetTokenValue("PowerName", power.PowerName);

            string text = GameManager.TextManager.GetText("POWER_SUPPRESSED", true);
            FlyText(text, Color.white);

            chargeBarAnimation.Play("PortraitCardTapOnInctiveAbilityBar");
        }
        else
        {
            string inexistentPowerText = GameManager.TextManager.GetText("POWER_DOESNT_EXIST", true);
            FlyText(inexistentPowerText, Color.red);
        }
    }

    private void PowerIsNotReadySignalisation()
    {
        BasePower power = CardUtils.FirstSpecialPower(card);
        if (power != null)
        {
            powerNotReadyPartile.SetActive(true);
            ParticleSystem[] particles = powerNotReadyPartile.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem p in particles)
            {
                // Stopping before playing restarts the particles, so repeated taps replay the
                // effect.
                p.Stop();
                p.Play();
            }
            GameManager.TextManager.SetTokenValue("PowerName", power.PowerName);
            string powerNotReadyText = GameManager.TextManager.GetText("POWER_NOT_READY", true);
            FlyText(powerNotReadyText, Color.white);
        }
        else
        {
            string inexistentPowerText = GameManager.TextManager.GetText("POWER_DOESNT_EXIST", true);
            FlyText(inexistentPowerText, Color.red);
        }
    }

    private void PowerActivatedSignalisation()
    {
        eventAnimations.Play("PortraitCardTapOnInctiveAbility");

        BasePower power = CardUtils.FirstSpecialPower(card);
        if (power != null)
        {
            // Shown when the power is tapped again while it is already activated.
            String powerActivated = GameManager.TextManager.GetText("POWER_ACTIVATED", "PowerName", power.PowerName);
            FlyText(powerActivated, Color.red);
        }

    }

    private void ShowSelection(bool doShow)
    {
        if (selectionContainer != null)
        {
            selectionContainer.SetActive(doShow);
        }
    }

    private void PlayParentAnimation(string animName, float speed = 1.0f, float time = 0.0f)
    {
        // If the container's Animation lacks the clip, the call returns silently. The defaults
        // play from time 0 at normal speed.
        if (containerHandler.animation.GetClip(animName) == null) return;
            AnimationState anim = containerHandler.animation[animName];
        if (anim != null)
        {
            anim.speed = speed;
            anim.time = time;
            containerHandler.animation.Play(animName);
        }
    }

	private bool HandlePowerCancelled(CancellPowerEvent evt)
    {
		// Only the selection frame is hidden; animation flags are left as they are.
		ShowSelection(false);
        
        return false;
    }

}
