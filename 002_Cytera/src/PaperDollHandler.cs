/*
 * Drives one battle character's on-screen figure: it turns it toward the camera, shows its
 * highlight and target-selection visuals, and spawns floating text above it. Battle events
 * registered in Awake and detached in OnDestroy carry most control into the private handlers. The
 * handlers match an event to this figure by comparing the event's entity or card with the stored
 * card. Touch input is split between OnPress, OnClick and Update, which share pressTime and
 * isPressed to tell a tap from a tap-and-hold. Fly text is queued by FlyText and released by
 * Update one entry at a time into the UI root set through SetUIRoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static BattleHelper;
using Cytera.Core;

public class PaperDollHandler : MonoBehaviour, IFlyingTextActor {
    /// <summary>
    /// Seconds a press must last before it counts as tap-and-hold rather than a click.
    /// </summary>
    private const float tapAndHoldTreshold = 0.5f;
    public AudioClipMap deathSfx;
    /// <summary>
    /// Set once the card is reported killed, so later target requests no longer offer this figure
    /// for selection.
    /// </summary>
    private bool dying = false;
    private Transform _uiRoot = null;
    private GameObject card;
    private GameObject _characterHighlight = null;
    private Animation _animation;
    private Animation _progressAnimation;
    private GameObject characterHiglightProgress;
    private bool isPressed;
    /// <summary>
    /// Cache from target name to child object for FindTargetPosition, which clears it on each call.
    /// </summary>
    private Dictionary<string, GameObject> _dollTargets = new Dictionary<string, GameObject>();
    /// <summary>
    /// Time of the last press, or -1 when none has been recorded since the last swallowed click.
    /// </summary>
    private float pressTime = -1;
    /// <summary>
    /// One queued fly-text entry, pairing the text with the label colour it is shown in.
    /// </summary>
    public struct ColorText {
        public String mText;
        public Color mColor;

        public ColorText(String text, Color color) {
            mText = text;
            mColor = color;
        }
    }
    /// <summary>
    /// Time the last queued text was shown; starting at -1 lets the first entry appear on the first
    /// Update.
    /// </summary>
    private float mFlyTextTimeStamp = -1;
    private readonly List<ColorText> mFlyTextQueue = new List<ColorText>();
    
    public void SetCharHighlight(GameObject highlight) {
        // The highlight prefab must contain
        // HCharScaleStates/HighlightedCharacter/HighlightedCharacterProgress, because both
        // Animation components are looked up through that path here.
        _characterHighlight = highlight;
        _animation = _characterHighlight.transform.FindChild("HCharScaleStates").GetComponent<Animation>();

        Transform  rem = _characterHighlight.transform.FindChild("HCharScaleStates").FindChild("HighlightedCharacter").FindChild("HighlightedCharacterProgress");
        characterHiglightProgress = rem.gameObject;
        _progressAnimation = characterHiglightProgress.GetComponent<Animation>();
    }
    
    public void SetCard(GameObject card) {
        this.card = card;
    }
    
    public GameObject Card() {
        return card;
    }
    
    public void SetUIRoot(Transform root) {
        _uiRoot = root;
    }
    
    /// <summary>
    /// Every listener added here has a matching DetachListener in OnDestroy, so a destroyed figure
    /// leaves no handler behind on the battle event manager.
    /// </summary>
    void Awake() {
        BattleEventManager.AddListener<CardSelectEvent>(HandleCardSelect, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<EndTurnEvent>(HandleEndTurn, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<ActionCancelledEvent>(HandleActionCancelled, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<TargetRequiredEvent>(HandleTargetRequired, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<TargetSelectedEvent>(HandleTargetSelected, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<TargetAcquiredEvent>(HandleTargetAcquired, EventManager.Priority.DEFAULT);

        BattleEventManager.AddListener<EntityKilledEvent>(HandleEntityKilled, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<LootDroppedCreditsEvent>(HandleLoopDropped, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<DelayedEvent>(HandleDelayed, EventManager.Priority.DEFAULT);

    }

    void OnDestroy() {

        BattleEventManager.DetachListener<CardSelectEvent>(HandleCardSelect);
        BattleEventManager.DetachListener<EndTurnEvent>(HandleEndTurn);
        BattleEventManager.DetachListener<ActionCancelledEvent>(HandleActionCancelled);
        BattleEventManager.DetachListener<TargetRequiredEvent>(HandleTargetRequired);
        BattleEventManager.DetachListener<TargetSelectedEvent>(HandleTargetSelected);
        BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);

        BattleEventManager.DetachListener<EntityKilledEvent>(HandleEntityKilled);
        BattleEventManager.DetachListener<LootDroppedCreditsEvent>(HandleLoopDropped);
        BattleEventManager.DetachListener<DelayedEvent>(HandleDelayed);
    }

    private void Disable(string animationParam) {
        Animator controller = GetComponentInChildren<Animator>();
        controller.SetBool(animationParam, false);
    }

    private void Enable(string animationParam) {
        Animator controller = GetComponentInChildren<Animator>();
        controller.SetBool(animationParam, true);
    }

    private void OnDeathAnim() {
        // Turning the collider off stops a dying figure from receiving further presses; the UI
        // root is then destroyed and nulled, so all later UI helpers return early.
        if( collider != null ) {
            collider.enabled = false;
        }
        if( deathSfx!=null ){
            GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(deathSfx));
        }

        if (_uiRoot != null) {
            Destroy(_uiRoot.gameObject);
            _uiRoot = null;
        }
    }
    
    private void OnClick() {

        // A release after a long hold is swallowed: pressed at 10.0 and released at 10.7 gives 0.7
        // > 0.5, so no CardPressedEvent; released at 10.3 the event is queued.
        if (pressTime > 0 && Time.time - pressTime > tapAndHoldTreshold) {
            pressTime = -1;
            return;
        }
        BattleEventManager.QueueEvent(new CardPressedEvent(ArmyType.NPC, card));
    }

    private void OnPress( bool pressed ) {

        if (pressed) {
            pressTime = Time.time;
            isPressed = true;
        } else {
            isPressed = false;
        }
    }

    public void RemoveFromBattle() {
        // The 0.1 second delay leaves the object alive until just after the current frame.
        GameObject.Destroy(gameObject, 0.1f);
    }

    private GameObject UILocalContainer() {
        if (_uiRoot == null) {
            return null;
        }
        
        return _uiRoot.Find("LocalContainer").gameObject;
    }
    
    /// <summary>
    /// Hiding first forces the container active so tween group 1 can play backwards, then
    /// deactivates it again; showing only activates it.
    /// </summary>
    private void ShowSelection(bool doShow) {
        if (_uiRoot == null) {
            return;
        }
        
        if (doShow == false) {
            UILocalContainer().transform.FindChild("SelectionContainer").gameObject.SetActive(true);
            PlayTweenWithGroup(1, false);
        }
        UILocalContainer().transform.FindChild("SelectionContainer").gameObject.SetActive(doShow);
    }
    
    /// <summary>
    /// Plays only the first TweenColor in the selection container whose group matches, and asserts
    /// when none matches.
    /// </summary>
    private void PlayTweenWithGroup(int group, bool forward = true) {
        if (_uiRoot == null) {
            return;
        }
        
        TweenColor[] tweens = UILocalContainer().transform.FindChild("SelectionContainer").GetComponentsInChildren<TweenColor>();
        foreach (TweenColor to in tweens) {
            if (to.tweenGroup == group) {
                to.enabled = true;
                to.Play(forward);
                return;
            }
        }
        Assert.Test(false);
    }
    
    /// <summary>
    /// Adds an event at the very end of the label's clip that calls AnimationEnded on the fly-text
    /// object.
    /// </summary>
    private void AddTextCleanup(GameObject flyText) {
        Animation anim = flyText.GetComponentInChildren<Animation>();
        
        AnimationEvent animEvent = new AnimationEvent();
        animEvent.time = anim.clip.length;
        animEvent.functionName = "AnimationEnded";
        anim.clip.AddEvent(animEvent);
    }
    
    /// <summary>
    /// Depth-first search that returns the first transform, starting with this one, whose name
    /// contains boneName, or null when none does.
    /// </summary>
    public Transform FindBone(string boneName, Transform parent = null) {
        if (parent == null) {
            parent = transform;
        }
        
        if (parent.name.Contains(boneName)) {
            return parent;
        }
        
        for (int i = 0; i < parent.childCount; i++) {
            Transform t = FindBone(boneName, parent.GetChild(i));
            if (t != null) {
                return t;
            }
            
        }
        
        return null;
        
    }
    /// <summary>
    /// Offsets are fractions of the renderer's bounds extents from its center: extents (2,3,1) with
    /// offsets (1,-1) give center + (2,-3,0). Zero offsets return the target's pivot, and an
    /// unknown name returns Vector3.zero.
    /// </summary>
    public Vector3 FindTargetPosition(string targetName, float offsetX=0f, float offsetY=0f ) {
        _dollTargets.Clear();
        if (!_dollTargets.ContainsKey(targetName)) {
            NamedTarget [] nts = this.GetComponentsInChildren<NamedTarget>();
            foreach (NamedTarget nt in nts) {
                if (nt.targetName == targetName) {
                    _dollTargets.Add(targetName, nt.gameObject);
                    break;
                }
            }
        }

        if (!_dollTargets.ContainsKey(targetName)) {
            return Vector3.zero;
        }

        if (offsetX == 0f && offsetY == 0f) {
            return _dollTargets[targetName].transform.position;
        }

        Bounds b = _dollTargets[targetName].renderer.bounds;

        Vector3 ret = new Vector3(offsetX, offsetY, 0);
        ret.Scale(b.extents);
        return ret + b.center; 
    }
    
    public Vector3 CalculateUILocalPosition(float offsetY) {
        Vector3 temp = CalculateUIWorldPosition(offsetY);
        // Converts into the parent's local space, so the figure needs a parent.
        return transform.parent.InverseTransformPoint(temp);
    }
    
    /// <summary>
    /// offsetY is in half-heights of the box collider above its center, so size.y 4 with offsetY 1
    /// gives center.y + 2, the box's top. With onGround it instead goes below the center by the
    /// world-space half-height plus offsetY.
    /// </summary>
    public Vector3 CalculateUIWorldPosition(float offsetY, bool onGround=false) {
        // just return the floating text position
        Vector3 center = GetComponentInChildren<BoxCollider>().center;
        if (onGround) {
            BoxCollider bc = GetComponentInChildren<BoxCollider>();
            return transform.TransformPoint(center + Vector3.down * (bc.bounds.extents.y + offsetY));
        } else {
            BoxCollider bc = GetComponentInChildren<BoxCollider>();
            return transform.TransformPoint(center.x, center.y + offsetY * bc.size.y/2, center.z);

        }
    }
    
    public Vector3 CalculateMissedPosition() {
        // just return the floating text position
        Vector3 center = GetComponentInChildren<BoxCollider>().center;
        BoxCollider bc = GetComponentInChildren<BoxCollider>();
        // x is random across five collider widths centred on the box (center.x ± 2.5 × size.x),
        // and y is fixed at 0.75 of the height above the center.
        return transform.TransformPoint(
            center.x + UnityEngine.Random.value * 5f * bc.size.x - 2.5f * bc.size.x,
            center.y + 0.75f * bc.size.y,
            center.z);
    }

    /// <summary>
    /// Like the other handlers here, this always returns false and only reacts when the event
    /// concerns this figure's card.
    /// </summary>
    private bool HandleCardSelect(CardSelectEvent evt) {
        if (CardUtils.IsSameCard(evt.Card(), Card())) {
            
                _characterHighlight.SetActive(true);
                _animation.Play("HighlightingCharacterShow");

                characterHiglightProgress.SetActive(true);
                _progressAnimation.Play("HighlightingCharacterProgress");

        }
        return false;
    }
    
    private bool HandleTargetRequired(TargetRequiredEvent evt) {
        
        // Only a living NPC figure that is among the valid targets shows its selection ring and
        // plays tween group 2 forward.
        if ((dying==false) && (evt.ArmyType() == ArmyType.NPC) && (evt.ValidTargets().Contains(card))) {
            ShowSelection(true);
            PlayTweenWithGroup(2, true);
            
        }
        return false;
    }
    
    private bool HandleTargetSelected(TargetSelectedEvent evt) {
        if (evt.GetTargetCard() == card) {
            Transform o = UILocalContainer().transform.FindChild("SelectionContainer");
            if (o != null) {
                Animator a = o.GetComponentInChildren<Animator>();
                if (a != null) {
                    a.SetBool("Selected", true);
                }
            }
        }
        return false;
    }
    
    private bool HandleTargetAcquired(TargetAcquiredEvent evt) {
        
        ShowSelection(false);
        
        return false;
    }
    
    private bool HandleActionCancelled(ActionCancelledEvent evt) {
        ShowSelection(false);
        return false;
    }
    
    private bool HandleEntityKilled(EntityKilledEvent evt) {
        if (evt.Entity() == card) {
            // Marking the figure as dying keeps HandleTargetRequired from offering it again.
            dying = true;
            
            // We need to hide the status effect icon
            HideStatusEffects();
        }
        return false;
    }
    
    private bool HandleEndTurn(EndTurnEvent evt) {
        
        if (evt.Card() == Card())
        {
            _animation.Play("HighlightingCharacterHide");
        }
        
        return false;
    }
    
    private void HideStatusEffects() {
        // status effects sit under the portrait container, or under the first child when there is none
        PortraitContainerHandler phdlr = transform.GetComponentInChildren<PortraitContainerHandler>();
        
        // Status effects are looked for under the portrait container, or else under the first
        // child, so a figure with no children and no portrait container is not expected here.
        Transform statusParent = (phdlr != null) ? phdlr.transform.Find("StatusEffects") : transform.GetChild(0).Find("StatusEffects");
        
        if(statusParent == null) {
            return;
        }

        BasePower.DisableParticleEmitters(statusParent);
    }
    private bool HandleLoopDropped(LootDroppedCreditsEvent evt) {
        if (evt.Entity() == card) {
            string credits = GameManager.TextManager.GetTextByKeyWithReplacedToken("FLYTEXT_ADD_CREDITS", "Credits", evt.Credits().ToString());
            FlyText(credits, GameConstants.FLYTEXT_POSITIVE_COLOR);
        }
        return false;
    }
    
    private bool HandleDelayed(DelayedEvent evt) {
        // Only wrapped HpChangedEvents are handled; other delayed events are ignored.
        if (evt.GetEvent() as HpChangedEvent != null) {
            return HandleHPChanged(evt.GetEvent() as HpChangedEvent);
        }
        
        return false;
    }
    
    private bool HandleHPChanged(HpChangedEvent evt) {
        // This local card shadows the field, so the comparisons below set the event's entity
        // against this.card.
        GameObject card = evt.Entity();
        if (this.card == null) {
            // the card is no longer valid, simply reset everything
            GetComponentInChildren<Animator>().SetInteger("health", 0);
        } else if (card == this.card && _uiRoot != null) {
            ProgressBar bar = UILocalContainer().GetComponentInChildren<ProgressBar>();
            if (bar != null && card != null) {
                Killable killable = card.GetComponent<Killable>();
                // The bar gets the base HP, the earlier HP (hp minus the delta) and the current
                // HP; hp 70 with delta -30 gives an earlier value of 100.
                bar.UpdateProgressBar(killable.baseHp, killable.hp - evt.Delta(), killable.hp);
            }
            GetComponentInChildren<Animator>().SetInteger("health", card.CurrentHP());
        }
        return false;
    }
    
    void Update() {
        // Flattening the camera position to the figure's height makes LookAt turn the figure
        // around its vertical axis only.
        Vector3 position = Camera.main.transform.position;
        position.y = transform.position.y;
        
        transform.LookAt(position);
        

        // At most one entry is shown per 0.4 seconds, so three texts queued in one frame appear
        // roughly 0.4 seconds apart, in the order they were queued.
        if (mFlyTextQueue.Count > 0 && (Time.time-mFlyTextTimeStamp>0.4f)) {
            mFlyTextTimeStamp = Time.time;
            FlyTextPop(mFlyTextQueue[0].mText, mFlyTextQueue[0].mColor);
            mFlyTextQueue.RemoveAt(0);
        }

        // Fires once per press: clearing isPressed stops repeats, and the event is only queued
        // while the battle is in ActionSelectState.
        if ((isPressed) && (Time.time - pressTime > tapAndHoldTreshold)) {
            isPressed = false;
            if (BattleManager.Instance.CurrentBattleState is ActionSelectState) {
                BattleEventManager.QueueEvent(new CardTappedAndHoldEvent(ArmyType.PLAYER, card));
            }
        }


    }

    public void FlyText(String text, Color color) {
       // Text is only queued here; Update shows it later, so a text is visible only after at least
       // one more frame.
       mFlyTextQueue.Add(new ColorText(text, color));
    }

    private void FlyTextPop(String text, Color color, int yOffset = 0) {

        if (_uiRoot == null) {
            return;
        }
        
        Vector3 offset = Vector3.zero;

        // Positive-colour text starts 300 units lower in the container's local space than other
        // text.
        if (color == GameConstants.FLYTEXT_POSITIVE_COLOR) {
            offset.y = -300;
        }
        offset.y += yOffset;

        GameObject flyText = (GameObject)GameObject.Instantiate(BattleManager.Instance.PaperDollManager.paperdollFlyingText);
        UILabel flyTextLabel = flyText.GetComponentInChildren<UILabel>();
        flyTextLabel.text = text;
        flyTextLabel.color = color;
        // Parenting to the local container places the text relative to the figure, then detaching
        // leaves it at that world position so it does not follow the figure's later rotation.
        flyText.transform.parent = UILocalContainer().transform;
        flyText.transform.localScale = Vector3.one;
        flyText.transform.localPosition = offset;
        flyText.transform.localRotation = Quaternion.identity;
        flyText.transform.parent = null;
        
        AddTextCleanup(flyText);

    }
    
    

    /// <summary>
    /// Looks only at texts still waiting in the queue, not at ones already shown; substring
    /// switches from exact match to contains.
    /// </summary>
    public bool HasText(String text, bool substring=false) {
        foreach (ColorText t in mFlyTextQueue) {
            if (substring) {
                if (t.mText.Contains(text)) {
                    return true;
                }
            }
            else{
                if (t.mText == text) {
                    return true;
                }
            }
        }
        return false;
    }
}
