/*
 * Displays one material slot of the training screen: Activate fills it with a consumable and
 * DeactivateItem empties it. TrainingFrame treats a slot as empty when GetConsumable returns null,
 * so these two methods are the only way a slot switches between empty and filled. Each filled slot
 * builds its own CardTrainingComparator against the trained card, used only to decide whether to
 * show the affinity marker.
 */
using UnityEngine;

public class TrainingMaterialFrame : CardDisplayController
{
    public PartsController partsController;
    public GameObject placeholderContainer;

    public TierController tierController;

    private ITrainable _trainable;
    private ITrainingConsumable _consumable;

    private CardTrainingComparator _comparator;

    void OnDestroy()
    {
        _consumable = null;
    }

    /// <summary>
    /// Both base overrides are empty, so base-class refresh and visibility calls leave the slot as
    /// Activate and DeactivateItem set it.
    /// </summary>
    public override void UpdateCard() { }

    public override void SetActive(bool state) { }

    public void Activate(ITrainable trainable, ITrainingConsumable consumable)
    {
		_trainable = trainable;
        _consumable = consumable;

		_model = consumable as IInventoryItem;

		_comparator = new CardTrainingComparator(_trainable, _consumable);

        partsController.gameObject.SetActive(true);

        int tierNum = 1;
        int maxtier = 1;
        string _name = string.Empty;

        // Tier and name depend on the concrete type. A PartsSet uses its tier as both tier and
        // maximum, and a PlayerCardInstance uses its own tier and max tier. Any other consumable
        // keeps tier 1 of 1 and an empty name.
        if (consumable is PartsSet)
        {
            tierNum = maxtier = ((PartsSet)consumable).TierNum;
            _name = ((PartsSet)consumable).GetName();
        }
        else if (consumable is PlayerCardInstance)
        {
            tierNum = ((PlayerCardInstance)consumable).TierNum;
            maxtier = ((PlayerCardInstance)consumable).MaxTier;
            _name = ((PlayerCardInstance)consumable).GetName();
        }

        CheckAffinity();
        tierController.tier = tierNum;
        tierController.maxTier = maxtier;

        partsController.nameLabel.text = _name;
        partsController.countLabel.text = string.Empty;

        // SD screens load the small texture; all other screen categories load the normal one.
        _consumable.ApplyToTexture(partsController.partImage, DeviceProfileManager.CurrentScreenCategory == DeviceScreenCategory.SD ? Cytera.Core.TextureResourceId.Size.Small : Cytera.Core.TextureResourceId.Size.Normal);
    }

    private void CheckAffinity()
    {
        // The marker shows when the consumable has any affinity or is a matched card.
        var hasAffinity = _comparator.NumAffinities > 0 || _comparator.MatchedCard;
        partsController.affinity.gameObject.SetActive(hasAffinity);
        partsController.affinityFrame.gameObject.SetActive(hasAffinity);
    }

    public void DeactivateItem()
    {
        _consumable = null;
		partsController.gameObject.SetActive(false);
    }

    public ITrainingConsumable GetConsumable()
    {
        return _consumable;
    }
}
