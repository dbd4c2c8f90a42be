/*
 * Drives the crew training screen: the player picks up to five consumables from the inventory
 * grid, sees the predicted level, XP and stats, and pays soft currency to train the card. Activate
 * builds the material slots and the filtered consumable grid. ToggleCard moves items between the
 * grid and the slots and keeps a CardTrainingComparatorCollection in step. Changes only set a
 * flag, so Update runs UpdateTraining once on the next frame. OnClickTrain checks currency and
 * hands the comparator to the inventory manager, and OnTrainingComplete then either leaves the
 * screen or calls Activate again for a fresh round.
 */
using System.Linq;
using UnityEngine;

public class TrainingFrame : InitDependentMonoBehavior
{
    public HighlightedRewardFrame detailCardFrame;

    public BackgroundWidgetAdapter trainCardBackgroundAdapter;
    public UITexture trainCardImage;
    public UILabel trainCardName;
    public UILabel trainCardLevel;
    public UILabel trainCardAttack;
    public UILabel trainCardHealth;

    public UILabel trainingLevelLabel;
    public UILabel trainingLevelAmounts;
    public UILabel trainingMaxLevelLabel;

    public UILabel trainingXPLabel;
    public UILabel trainingXPAmounts;
    public UILabel trainingXPBonusLabel;
    public UILabel trainingXPBonusAmounts;

    public Transform emptyMaterialsContainer;
    public ButtonWidgetAdapter emptyMaterialsBuyCratesAdapter;
    public ButtonWidgetAdapter emptyMaterialsPlayMissionsAdapter;

    public ProgressBar trainingXPBar;

    
    public UISprite levelBar;
    public GameObject levelBarSlice;

    public UILabel trainingAttackAmount;
    public UILabel trainingHealthAmount;

    public UILabel selectedMaterialsLabel;
    public UIGrid materialsGrid;

    public ButtonWidgetAdapter LevelUpButtonAdapter;

    public TabbedButtonWidgetAdapter filterButtonWidget;
    public UIPanel consumablesPanel;
    public UIGrid consumablesGrid;

    public Transform crewCardPrefab;
	public Transform partsCardPrefab;
	public Transform consumableCardPrefab;
	public Transform materialCardPrefab;

    public Transform portraitCardTrainingContainer;
    public Transform materialsTrainingContainer;

    public AudioClipMap levelUpClipMap;

    /// <summary>
    /// Card being trained. Activate sets it and ResetData clears it, so most members assume
    /// Activate has already run.
    /// </summary>
    private PlayerCardInstance _cardToTrain;
    /// <summary>
    /// Holds the selected consumables and the XP, affinity XP and cost they add up to. It is
    /// rebuilt empty on each Activate and kept in step with the slots by ToggleCard.
    /// </summary>
    private CardTrainingComparatorCollection _comparator;

    /// <summary>
    /// Copy of the card taken just before training is sent, so OnTrainingComplete can tell whether
    /// the level rose.
    /// </summary>
    private PlayerCardInstance _oldCard;

    /// <summary>
    /// True when the predicted card after training is maxed; while it is set, ToggleCard refuses to
    /// fill more slots.
    /// </summary>
    private bool _maxedOut;

    /// <summary>
    /// Progress value the XP bar last animated to, used as the start of the next animation.
    /// </summary>
    private float _lastProgress;

    /// <summary>
    /// Cleared once a paid training request goes out, so repeated clicks send nothing; Activate
    /// sets it again.
    /// </summary>
    private bool _trainEnabled;
    /// <summary>
    /// Set whenever the selection changes. Update consumes it, so several changes in one frame
    /// cause a single UpdateTraining call.
    /// </summary>
    private bool _updateTraining;

    /// <summary>
    /// Current grid filter. Activate keeps it across rounds; ResetData returns it to TRAINING.
    /// </summary>
    private TrainFilterType _currentFilter;

    /// <summary>
    /// Number of material slots built by PopulateMaterials and scanned by CountMaterials.
    /// </summary>
    private int _materialsToShow = 5;
    private System.Collections.Generic.List<TrainingMaterialFrame> _materialFrames = new System.Collections.Generic.List<TrainingMaterialFrame>();
    private System.Collections.Generic.List<TrainingConsumableFrame> _consumableFrames = new System.Collections.Generic.List<TrainingConsumableFrame>();

    /// <summary>
    /// Direction of the last selection change: true after adding a material, false after removing
    /// one. ToggleSlider uses it to decide how a wrap across a level boundary animates.
    /// </summary>
    private bool _slideUp = true;

    /// <summary>
    /// Holds the old slot objects after training, so the XP effect can still show them while
    /// PopulateMaterials rebuilds the grid.
    /// </summary>
    private GameObject _MaterialVisualContainer;
    /// <summary>
    /// XP is subtracted from this value in SortString, so higher XP gives a smaller key that sorts
    /// earlier.
    /// </summary>
    private int MAX_SORT_VALUE = 99999999;

    /// <summary>
    /// Hooks up the train and filter buttons and fills the fixed localized labels. UpdateTraining
    /// later replaces the unlock text set here with a version that has the cost appended.
    /// </summary>
    protected override void DoStart()
    {
        LevelUpButtonAdapter.SetHandler(new GenericClickHandler(OnClickTrain));
        filterButtonWidget.SetHandler(new GenericClickHandler(this.OnClickFilter));

        trainingLevelLabel.text = GameManager.TextManager.GetText("CREW_TRAIN_LEVEL_LABEL", true);
        trainingXPLabel.text = GameManager.TextManager.GetText("CREW_TRAIN_XP_LABEL", true);
        trainingXPBonusLabel.text = GameManager.TextManager.GetText("CREW_TRAIN_XP_BONUS_LABEL", true);
        selectedMaterialsLabel.text = GameManager.TextManager.GetText("CREW_TRAIN_MATERIALS_LABEL", true);

        LevelUpButtonAdapter.SetText(ButtonType.Lock, GameManager.TextManager.GetText("CREW_TRAIN_BUTTON_LEVELUP_LOCKED", true));
        LevelUpButtonAdapter.SetText(ButtonType.Unlock, GameManager.TextManager.GetText("CREW_TRAIN_BUTTON_LEVELUP_UNLOCKED", true));
    }

    /// <summary>
    /// Runs the deferred refresh requested through _updateTraining, clearing the flag first.
    /// </summary>
    private void Update()
    {
        if (_updateTraining)
        {
            _updateTraining = false;
            UpdateTraining();
        }
    }

    /// <summary>
    /// Setting either level or maxLevel redraws the level bar, but only once levelBar is assigned
    /// and both values have moved off their initial -1.
    /// </summary>
    private int _maxLevel = -1;
    public int maxLevel
    {
        get { return _maxLevel; }
        set
        {
            _maxLevel = value;
            if (levelBar != null)
            {
                UpdateLevelBar();
            }
        }
    }

    private int _level = -1;
    public int level
    {
        get { return _level; }
        set
        {
            _level = value;
            if (levelBar != null)
            {
                UpdateLevelBar();
            }
        }
    }

    /// <summary>
    /// Fills the radial bar to level / maxLevel; for example, 3 of 10 gives 0.3. When a slice
    /// prefab is set, it also keeps exactly maxLevel visible slice children, each turned 360 /
    /// maxLevel degrees further around the forward axis (36 degrees apart for 10 levels). Existing
    /// children are reused first, surplus ones are hidden rather than destroyed, and only the
    /// shortfall is instantiated.
    /// </summary>
    public void UpdateLevelBar()
    {
        // A value still at -1 has not been set yet, so nothing is drawn.
        if (_maxLevel < 0 || _level < 0) return;
        // Fill amount only applies to filled sprites, so other sprite types are left alone.
        if (levelBar.type != UISprite.Type.Filled) return;
        levelBar.fillAmount = (float)_level / (float)_maxLevel;
        if (levelBarSlice != null)
        {
            int i = 0;
            for (; i < levelBar.transform.childCount; ++i)
            {
                // Children beyond the current maximum, left over from a card with more levels, are
                // hidden.
                if(i >= _maxLevel)
                {
                    levelBar.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    GameObject slice = levelBar.transform.GetChild(i).gameObject;
                    slice.transform.localRotation = Quaternion.AngleAxis((360f / _maxLevel) * i, Vector3.forward);
                    // The zero-padded index keeps slice names in order, for example
                    // 0003_baseSlice.
                    slice.name = string.Format("{0:D4}_baseSlice", i);
                    slice.transform.localScale = Vector3.one;
                    slice.transform.localPosition = Vector3.zero;
                    slice.transform.localRotation = Quaternion.AngleAxis((360f / _maxLevel) * i, Vector3.forward);
                    slice.SetActive(true);
                }
            }
            // i continues from the child count, so only missing slices are created; with 4
            // children and maxLevel 10, slices 4 to 9 are added.
            for(; i < _maxLevel; ++i)
            {
                GameObject slice = (GameObject)Instantiate(levelBarSlice);
                slice.transform.parent = levelBar.transform;
                slice.name = string.Format("{0:D4}_barSlice", i);
                slice.transform.localScale = Vector3.one;
                slice.transform.localPosition = Vector3.zero;
                slice.transform.localRotation = Quaternion.AngleAxis((360f / _maxLevel) * i, Vector3.forward);
                slice.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Drops the card reference and the spawned grid children when this object goes away.
    /// </summary>
    void OnDestroy()
    {
        ResetData();
    }

    /// <summary>
    /// Returns the frame to an unconfigured state: filter back to TRAINING, no card or comparator,
    /// and both grids emptied.
    /// </summary>
    public void ResetData()
    {
        this._currentFilter = TrainFilterType.TRAINING;
        _comparator = null;
        this._cardToTrain = null;
        this._materialFrames.Clear();
        this._consumableFrames.Clear();
        if (materialsGrid != null)
        {
            this.materialsGrid.transform.DestroyAllChildren();
        }
        if (consumablesGrid != null)
        {
            this.consumablesGrid.transform.DestroyAllChildren();
        }
    }

    /// <summary>
    /// Starts a training round for cardToTrain: fresh comparator, detail frame hidden, training
    /// re-enabled, five empty slots, and the consumable grid built and filtered with the current
    /// filter. Each entry of selectedItems then goes through ToggleCard, which is how ResetUI
    /// restores an earlier selection. The visible numbers refresh on the next Update.
    /// </summary>
    public void Activate(PlayerCardInstance cardToTrain, System.Collections.Generic.List<ITrainingConsumable> selectedItems = null)
    {
        this._cardToTrain = cardToTrain;
        _comparator = new CardTrainingComparatorCollection(cardToTrain);

        detailCardFrame.gameObject.SetActive(false);

        _maxedOut = false;
        this._trainEnabled = true;

        _lastProgress = cardToTrain.LevelProgress;
        // Animates the bar from 0 up to the card's current progress.
        ToggleSlider(0f, _lastProgress);
        _cardToTrain.ApplyToTexture(this.trainCardImage, Cytera.Core.TextureResourceId.Size.Normal);

        PopulateMaterials();
        PopulateConsumables();
        FilterConsumables();

        // Toggling only after both grids exist lets each restored item fill a slot and update its
        // grid entry.
        if (selectedItems != null)
        {
            foreach (ITrainingConsumable item in selectedItems)
            {
                this.ToggleCard(item);
            }
        }

        _updateTraining = true;
    }

    public PlayerCardInstance CardToTrain { get { return _cardToTrain; } }

    /// <summary>
    /// Replaces the slots with _materialsToShow new frames. A slot counts as empty until
    /// TrainingMaterialFrame.Activate gives it a consumable.
    /// </summary>
    private void PopulateMaterials()
    {
        _materialFrames.Clear();
		this.materialsGrid.transform.DestroyAllChildren();

        for (int i = 0; i < _materialsToShow; i++)
        {
            GameObject materialClone = NGUITools.AddChild(this.materialsGrid.gameObject, this.materialCardPrefab.gameObject);
            TrainingMaterialFrame frame = materialClone.GetComponent<TrainingMaterialFrame>();
            _materialFrames.Add(frame);

        }

        this.materialsGrid.Reposition();
        NGUITools.FindInParents<UIPanel>(materialsGrid.transform).Refresh();
    }

    /// <summary>
    /// Counts filled slots by reading the first _materialsToShow frames, so PopulateMaterials must
    /// have run first.
    /// </summary>
    public int CountMaterials()
    {
        int materialsCount = 0;
        for (int i = 0; i < _materialsToShow; i++)
        {
            TrainingMaterialFrame frame = _materialFrames[i];
            if (frame.GetConsumable() != null)
            {
                ++materialsCount;

            }
        }
        return materialsCount;
    }


    /// <summary>
    /// Creates one grid frame per inventory item except the card being trained, passing a running
    /// index in inventory order. FilterConsumables later renumbers the visible frames.
    /// </summary>
    private void PopulateConsumables()
    {
        _consumableFrames.Clear();
		this.consumablesGrid.transform.DestroyAllChildren();

        var playerInventory = GameManager.Player.GetPlayerInventory();

        var index = 0;
        foreach (var item in playerInventory)
        {
            if (item == _cardToTrain) continue;
            GameObject consumableObj = NGUITools.AddChild(this.consumablesGrid.gameObject, this.consumableCardPrefab.gameObject);
            TrainingConsumableFrame consumableFrame = consumableObj.GetComponent<TrainingConsumableFrame>();

            consumableFrame.Activate(_cardToTrain, item, index);

            _consumableFrames.Add(consumableFrame);
            ++index;
        }
    }

    /// <summary>
    /// Counts the grid frames that the current filter leaves active in the hierarchy.
    /// </summary>
    public int CountConsumables()
    {
        int consumablesCount = 0;

        for (int i = 0; i < _consumableFrames.Count; ++i)
        {
            TrainingConsumableFrame frame = _consumableFrames[i];
            if (frame.gameObject.activeInHierarchy)
            {
                consumablesCount += 1;
            }
        }

        return consumablesCount;
    }

    /// <summary>
    /// Moves the current slot objects out of the materials grid into a lazily created container
    /// under this frame. The DestroyAllChildren call in the next PopulateMaterials then leaves them
    /// alive for the XP effect, until DestroyMaterialVisuals removes them.
    /// </summary>
    private void SeparateMaterialsVisual()
    {
        if (_MaterialVisualContainer == null)
        {
            _MaterialVisualContainer = new GameObject("_MaterialVisualContainer");
            _MaterialVisualContainer.transform.parent = base.transform;
        }
        // Always takes child 0, because reparenting removes it from the grid and shifts the rest
        // down.
        while(materialsGrid.transform.childCount > 0)
        {
            materialsGrid.transform.GetChild(0).parent = _MaterialVisualContainer.transform;
        }
    }

    /// <summary>
    /// Destroys the container together with every old slot moved into it.
    /// </summary>
    public void DestroyMaterialVisuals()
    {
        GameObject.Destroy(_MaterialVisualContainer);
    }

    /// <summary>
    /// Recomputes everything shown from the card and the comparator: tier colour, level bar, XP and
    /// bonus amounts, button cost and lock, and a prediction of the card after training. The
    /// prediction is a new PlayerCardInstance of the same prototype holding current XP plus
    /// selected XP. For example, 120 XP with 300 selected gives a card with 420 XP, whose Level and
    /// stats are shown as the result.
    /// </summary>
    private void UpdateTraining()
    {
        // The tier display is optional; without a TierController the border colour is left
        // unchanged.
        TierController titleTier = GetComponent<TierController>();
        if (titleTier != null)
        {
            titleTier.maxTier = _cardToTrain.MaxTier;
            titleTier.tier = _cardToTrain.GetTier().tierNum;

            if (trainCardBackgroundAdapter.CreatedObject != null)
            {
                trainCardBackgroundAdapter.CreatedObject.GetComponent<BackgroundWidgetSource>().Border.color = titleTier.GetColor();
            }
        }

        // These assignments redraw the level bar through the property setters.
        this.level = _cardToTrain.GetLevel();
        this.maxLevel = _cardToTrain.MaxLevel;
        this.trainingXPAmounts.text = _comparator.TotalXPBeforeAffinity.ToString();
        this.trainingXPBonusAmounts.text = ("+" + _comparator.ComparatorAffinityXP.ToString());

        LevelUpButtonAdapter.SetText(ButtonType.Unlock, GameManager.TextManager.GetText("CREW_TRAIN_BUTTON_LEVELUP_UNLOCKED", true) + " " + _comparator.TotalCost);
        // Training stays locked until the selection is worth some XP.
        LevelUpButtonAdapter.SetLock(_comparator.TotalXP <= 0);

        this.trainCardHealth.text = string.Empty + _cardToTrain.HP;
        this.trainCardAttack.text = string.Empty + _cardToTrain.Attack;

        int totalLevelUpXP = _comparator.TotalXP + _cardToTrain.XP;
        PlayerCardInstance cardPrediction = new PlayerCardInstance(_cardToTrain.GetPrototype(), totalLevelUpXP, -1);
        int newLevel = cardPrediction.Level;

        // With XP selected, the bar moves to the predicted progress; with none, it returns to the
        // card's own progress.
        if (_comparator.TotalXP > 0)
        {
            ToggleSlider(_lastProgress, cardPrediction.LevelProgress);
            _lastProgress = cardPrediction.LevelProgress;
        }
        else
        {
            ToggleSlider(_lastProgress, _cardToTrain.LevelProgress);
            _lastProgress = cardPrediction.LevelProgress;
        }

        // Maxed is judged on the predicted card, so ToggleCard blocks further additions once the
        // selection already reaches the maximum.
        _maxedOut = cardPrediction.IsMaxedOut();
        if (_maxedOut)
        {
            trainingMaxLevelLabel.text = GameManager.TextManager.GetText("CREW_TRAIN_MAX_LEVEL_REACHED", true);
            trainingMaxLevelLabel.color = Color.red;
        }
        else
        {
            trainingMaxLevelLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("CREW_TRAIN_MAX_LEVEL_LABEL", "MaxLevel", _cardToTrain.MaxLevel.ToString());
            trainingMaxLevelLabel.color = Color.gray;
        }

        // A level gain shows old -> new, with the new values in green NGUI colour markup;
        // otherwise only current values are shown. Both branches set level to the predicted level,
        // replacing the value set above, so the bar shows the outcome.
        if (newLevel > _cardToTrain.Level)
        {
            level = newLevel;
            trainCardLevel.text = newLevel.ToString();

            trainingLevelAmounts.text = _cardToTrain.Level.ToString() + " -> [00FF00]" + newLevel.ToString();
            trainingAttackAmount.text = _cardToTrain.Attack.ToString() + " -> [00FF00]" + cardPrediction.Attack.ToString();
            trainingHealthAmount.text = _cardToTrain.HP.ToString() + " -> [00FF00]" + cardPrediction.HP.ToString();
        }
        else
        {
            level = newLevel;
            trainCardLevel.text = newLevel.ToString();
            this.trainingLevelAmounts.text = _cardToTrain.Level.ToString();
            this.trainingAttackAmount.text = _cardToTrain.Attack.ToString();
            this.trainingHealthAmount.text = _cardToTrain.HP.ToString();
        }
    }

    /// <summary>
    /// Flips one consumable between the grid and the slots. If a slot holds it, the slot is
    /// emptied, its comparator removed and its grid frame given ToggleState(true). Otherwise,
    /// unless the predicted card is maxed, it goes into the first empty slot with a new comparator
    /// and its grid frame gets ToggleState(false). When the card is maxed a bubble message appears;
    /// when all slots are full nothing happens. Only a real change schedules a refresh.
    /// </summary>
    private void ToggleCard(ITrainingConsumable consumable)
    {
        bool toggled = false;

        var targetMaterialFrame = _materialFrames.Find(obj => obj.GetConsumable() == consumable);
        if (targetMaterialFrame != null)
        {
			// Marks this change as a removal, so a drop in progress animates downward.
			_slideUp = false;
			targetMaterialFrame.DeactivateItem();
            var comparator = _comparator.Comparators.Find(obj => obj.Consumable == consumable);
            if (comparator != null)
            {
                _comparator.RemoveComparator(comparator);
            }

            var targetConsumableFrame = _consumableFrames.Find(obj => obj.GetConsumable() == consumable);
            if (targetConsumableFrame != null)
            {
                targetConsumableFrame.ToggleState(true);
            }

            toggled = true;
        }

        if (toggled == false)
        {
            if (_maxedOut)
            {
                TextFXManager.BubbleText("CREW_TRAIN_MAXED_OUT", "Card_c3po_Tier1", 2f, 3f, string.Empty, string.Empty, false, null);
            }
            else
            {
                var targetFrame = _materialFrames.Find(obj => obj.GetConsumable() == null);
                if (targetFrame != null)
                {
                    targetFrame.Activate(_cardToTrain, consumable);
                    _comparator.AddComparator(new CardTrainingComparator(_cardToTrain, consumable));
                    _slideUp = true;

                    toggled = true;
                    var targetConsumableFrame = _consumableFrames.Find(obj => obj.GetConsumable() == consumable);
                    if (targetConsumableFrame != null)
                    {
                        targetConsumableFrame.ToggleState(false);
                    }
                }
            }
        }

        if (toggled)
        {
            _updateTraining = true;
        }
    }

    /// <summary>
    /// Animates the XP bar from val1 to val2. A move that runs against the direction of the last
    /// change means a level boundary was crossed, so it restarts from the bar's end. Adding
    /// material from 0.8 to a predicted 0.3 on the next level animates 0 to 0.3; removing it again,
    /// from 0.3 back to 0.8, animates 1 to 0.8.
    /// </summary>
    private void ToggleSlider(float val1, float val2)
    {
        float _percent1 = val1;
        float _percent2 = val2;

        if (_slideUp && (_percent1 > _percent2))
        {
            _percent1 = 0f;
        }
        else if (!_slideUp && (_percent1 < _percent2))
        {
            _percent1 = 1;
        }

        trainingXPBar.UpdateProgressBar(1f, _percent1, _percent2);
    }

    /// <summary>
    /// This and OnClickPlayMissions are wired to the empty-grid buttons and leave the screen by
    /// queueing a UI state change.
    /// </summary>
    private void OnClickBuyCrates()
    {
        var state = new StoreState(StoreType.CardShop);
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(state));
    }

    private void OnClickPlayMissions()
    {
        var state = new MissionWorldSelectSpecialContext();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(state, true));
    }

    /// <summary>
    /// Sends a training request only when training is enabled, a comparator exists and the
    /// selection gives XP. The cost is checked as a negative SoftMoney change, with ResetUI handed
    /// to the currency check as its callback. On success, training stays disabled until the next
    /// Activate, and a snapshot of the card at its current XP is kept before the inventory manager
    /// performs the training and calls OnTrainingComplete.
    /// </summary>
    private void OnClickTrain()
    {
        if (this._trainEnabled && _comparator != null && _comparator.TotalXP > 0)
        {
            var success = GameManager.Player.CurrencyManager().CheckCurrency(CurrencyType.SoftMoney, -_comparator.TotalCost, true, ResetUI, true);
            if (success)
            {
                this._trainEnabled = false;                
                _oldCard = new PlayerCardInstance(_cardToTrain.GetPrototype(), _cardToTrain.XP, -1);
                GameManager.Player.InventoryManager().PerformTraining(_comparator, OnTrainingComplete);
            }
        }
    }

    /// <summary>
    /// Queues a CrewTrainState carrying the card and the consumables now in slots. The rebuilt
    /// screen can pass them back into Activate as selectedItems and restore the same selection.
    /// </summary>
    private void ResetUI()
    {
        var savedMaterials = new System.Collections.Generic.List<ITrainingConsumable>();

        foreach (var frame in _materialFrames)
        {
            if (frame.GetConsumable() != null)
            {
                savedMaterials.Add(frame.GetConsumable());
            }
        }

		var state = new CrewTrainState(_cardToTrain, savedMaterials);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(state));
    }

    /// <summary>
    /// Handles finished training. A maxed card shows a full-screen message and leaves the screen:
    /// to the evolution interstitial if the card has an EvolutionResult, otherwise to the single
    /// card view. Otherwise, a level rise over the snapshot shows a level-up message, the XP effect
    /// plays, the old slots are moved aside to outlive the grid rebuild, and Activate starts a new
    /// round with empty slots and the same filter.
    /// </summary>
    private void OnTrainingComplete(IPlayerTransaction tran)
    {
        if (_cardToTrain.IsMaxedOut())
        {
            GameManager.EventManager.QueueEvent(new FullScreenTextEvent("MAXED_OUT", FlyText.Style.HELPER, this.levelUpClipMap));

            if (_cardToTrain.EvolutionResult != null)
            {
				GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewEvolveInterstitialState(_cardToTrain)));
            }
            else
            {
				GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(_cardToTrain, _cardToTrain)));
            }
        }
        else
        {
            if (_cardToTrain.Level > _oldCard.Level)
            {
                GameManager.EventManager.QueueEvent(new FullScreenTextEvent("LEVEL_UP", FlyText.Style.BONUS, this.levelUpClipMap));
            }

            this.GetComponent<XPUpEffect>().Execute(materialsTrainingContainer, portraitCardTrainingContainer);
            this.SeparateMaterialsVisual();
            this.Activate(_cardToTrain);
        }
    }

    /// <summary>
    /// Both overloads instantiate a detail prefab from Resources, copy the controller's model into
    /// it and hand the object to detailCardFrame, which Activate hides again.
    /// </summary>
    public void DisplayDetailFrame(PartsController controller)
    {
        var model = controller.model;

        var obj = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Reusable/DetailPart"));

        var card = obj.GetComponent<PartsDetailController>();
        card.model = model;

        this.detailCardFrame.Activate(obj);
    }

    public void DisplayDetailFrame(PortraitCardController controller)
    {
        var model = controller.model;
        var obj = (GameObject)GameObject.Instantiate(Resources.Load("Reusable/DetailCard"));
        obj.SetActive(true);

        var card = obj.GetComponent<PortraitCardController>();
        card.model = model;

        this.detailCardFrame.Activate(obj);
    }

    /// <summary>
    /// A card click toggles the item only if it is a training consumable and the inventory manager
    /// allows destroying every card already selected plus this one. The same check runs when the
    /// click would remove the item.
    /// </summary>
    public void ClickedCard(CardDisplayController controller)
    {
        var item = controller.model;
        var asConsumable = item as ITrainingConsumable;
        var destroyList = _comparator.GetConsumedCards();
        destroyList.Add(item as PlayerCardInstance);
        if (asConsumable != null && GameManager.Player.InventoryManager().CanDestroyCards(destroyList, true))
        {
            this.ToggleCard(asConsumable);
        }
    }

    /// <summary>
    /// Moves to the next filter and reapplies it to the grid.
    /// </summary>
    private void OnClickFilter()
    {
        this.AdvanceFilter();
        this.FilterConsumables();
    }

    /// <summary>
    /// The empty-grid buttons get their handlers each time the message is shown.
    /// </summary>
    private void SetEmptyMaterialContainerVisibility(bool state)
    {
        this.emptyMaterialsContainer.gameObject.SetActive(state);
        if (state == true)
        {
            this.emptyMaterialsBuyCratesAdapter.SetHandler(new GenericClickHandler(this.OnClickBuyCrates));
            this.emptyMaterialsPlayMissionsAdapter.SetHandler(new GenericClickHandler(this.OnClickPlayMissions));
        }
    }

    /// <summary>
    /// Applies the filter to every grid frame, then numbers the visible frames 0, 1, 2 and so on,
    /// in the order of the sort keys FilterItem wrote into their names. With none visible, the
    /// empty-grid message replaces the grid. The scroll view is then stopped and reset to its
    /// start: momentum cleared, any SpringPanel still moving it destroyed, grid repositioned,
    /// content x set to 0 and clip offset zeroed.
    /// </summary>
    private void FilterConsumables()
    {
        this.filterButtonWidget.SetText(ButtonType.Unlock, GetFilterLabel());

        foreach (var frame in _consumableFrames)
        {
            this.FilterItem(frame);
        }

        var consumablesCount = 0;
        var sortedList = _consumableFrames.OrderBy(x => x.gameObject.name).ToList();
        foreach (var frame in sortedList)
        {
            if(frame != null && frame.gameObject.activeSelf)
            {
                frame.Index = consumablesCount;
                consumablesCount += 1;
            }
        }

        SetEmptyMaterialContainerVisibility(consumablesCount <= 0);
        this.consumablesGrid.gameObject.SetActive(consumablesCount > 0);

        this.consumablesPanel.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;
        var panel = this.consumablesPanel.GetComponent<SpringPanel>();
        if (panel != null)
        {
            Destroy(panel);
        }
        this.consumablesGrid.Reposition();
        this.consumablesGrid.transform.parent.localPosition = new Vector3(0, this.consumablesGrid.transform.parent.localPosition.y);

        this.consumablesPanel.clipOffset = new Vector2(0f, 0f);
        this.consumablesPanel.Refresh();
    }

    /// <summary>
    /// Cycles TRAINING, PROMOTION, HEROES, ALL and back to TRAINING; any other value also restarts
    /// at TRAINING.
    /// </summary>
    private void AdvanceFilter()
    {
        if (_currentFilter == TrainFilterType.TRAINING)
        {
            _currentFilter = TrainFilterType.PROMOTION;
        }
        else if (this._currentFilter == TrainFilterType.PROMOTION)
        {
            this._currentFilter = TrainFilterType.HEROES;
        }
        else if (this._currentFilter == TrainFilterType.HEROES)
        {
            this._currentFilter = TrainFilterType.ALL;
        }
        else
        {
            this._currentFilter = TrainFilterType.TRAINING;
        }
    }

    /// <summary>
    /// ALL and any unlisted filter share the same label.
    /// </summary>
    private string GetFilterLabel()
    {
        switch (_currentFilter)
        {
            case TrainFilterType.TRAINING:
                return GameManager.TextManager.GetText("CARD_FILTER_TRAINING", true);
            case TrainFilterType.PROMOTION:
                return GameManager.TextManager.GetText("CARD_FILTER_PROMOTION", true);
            case TrainFilterType.HEROES:
                return GameManager.TextManager.GetText("CARD_FILTER_HEROES", true);
            case TrainFilterType.ALL:
            default:
                return GameManager.TextManager.GetText("CARD_FILTER_ALL", true);
        }
    }

    /// <summary>
    /// TRAINING keeps training parts, PROMOTION keeps the other PartsSet items, HEROES keeps
    /// BaseCardInstance items, and ALL keeps everything. The sort key is written into the object
    /// name of every frame, visible or not.
    /// </summary>
    private void FilterItem(TrainingConsumableFrame frame)
    {
        var targetItem = frame.GetItem();
        var frameComparator = frame.GetComparator();

        var state = true;
        if (_currentFilter == TrainFilterType.TRAINING)
        {
            state = targetItem as PartsSet != null && (targetItem as PartsSet).IsTrainingPart();
        }
        else if (_currentFilter == TrainFilterType.PROMOTION)
        {
            state = targetItem as PartsSet != null && !(targetItem as PartsSet).IsTrainingPart();
        }
        else if (_currentFilter == TrainFilterType.HEROES)
        {
            state = targetItem as BaseCardInstance != null;
        }

        frame.gameObject.name = SortString(frameComparator.NumAffinities, frameComparator.TotalXP, targetItem.GetName(), targetItem.GetInstanceId());
        frame.gameObject.SetActive(state);
    }

    /// <summary>
    /// Builds a key whose string order puts more affinities first, then more XP, then name and id.
    /// Both numbers are complemented and zero-padded: 2 affinities and 150 XP give
    /// 97_99999849_name_id, which sorts before any key with 0 affinities, which starts with 99_.
    /// </summary>
    private string SortString(int affinities, int xp,string name, string id)
    {
        return string.Format("{0:D2}_{1:D8}_{2}_{3}",99 - affinities, MAX_SORT_VALUE - xp, name,id);
    }
}
