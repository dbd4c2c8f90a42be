/*
 * Shows one inventory item that can be used to train a card. Activate picks a crew or parts prefab
 * and instantiates it under cardContainer. It binds the item, shows an affinity mark from a
 * CardTrainingComparator and attaches a notifier keyed by the frame's index. ToggleState grays the
 * frame out or restores it. OnDestroy drops the consumable and destroys the spawned card.
 */
using System;
using UnityEngine;

// Represents an item a card can be trained with
public class TrainingConsumableFrame : MonoBehaviour {

  public GameObject cardContainer;
  public GameObject grayScreen;

  public Transform crewCardPrefab;
  public Transform partsCardPrefab;

  private IInventoryItem _item;
  private ITrainable _trainable;
  /// <summary>
  /// The item cast with as, so it is null when the item is not a training consumable.
  /// </summary>
  private ITrainingConsumable _consumable;
  private CardTrainingComparator _comparator;

  private CardDisplayController _Controller;
  private GameObject _card;
  /// <summary>
  /// Either "_card_" or "_part_". It prefixes both the object name and the notifier id.
  /// </summary>
  private string _nameTag;

  // Used to build a unique identifier for the card's notifier
  private int _index;

  void OnDestroy() {
    _consumable = null;
    if (cardContainer != null) {
      cardContainer.transform.DestroyAllChildren(true);
    }
  }

  /** Check for the affinity icon */
  private void CheckAffinity() {
    // Affinity is shown if the comparator found at least one affinity or a matched card.
    bool match = _comparator.NumAffinities > 0 || _comparator.MatchedCard;
    _Controller.SetAffinity(match);
  }

  public void Activate(ITrainable trainable, IInventoryItem item, int index) {
    GameManager.Player.InventoryManager().UpdateSeen(item);
    _item = item;
    _trainable = trainable;
    _consumable = item as ITrainingConsumable;
    _comparator = new CardTrainingComparator(_trainable, _consumable);

    Transform itemPrefab = crewCardPrefab;
    // Set before the Index assignment below, because the setter builds the notifier id from it.
    _nameTag = "_card_";
    if (item is PartsSet) {
      itemPrefab = partsCardPrefab;
      _nameTag = "_part_";
    }

    _card = Instantiate(itemPrefab.gameObject) as GameObject;
    // For example, index 3 and a part named "Bolt" give "3_part_Bolt".
    _card.name = index + _nameTag + item.GetName();
    _Controller = _card.GetComponent<CardDisplayController>();
    CheckAffinity();
    _Controller.model = item;
    _Controller.panelId = AnimatableUIPanel.TwoUpCardContainer;
    // This must come after _card exists, because the setter looks up components on it.
    Index = index;

    Transform cardTransform = _card.transform;
    cardTransform.parent = cardContainer.transform;
    cardTransform.localPosition = Vector3.zero;
    cardTransform.localRotation = Quaternion.identity;
    cardTransform.localScale = Vector3.one;
    _card.layer = cardContainer.layer;

    ToggleState(true);
  }

  public int Index {
    get {
      return _index;
    }
    set {
      // An existing notifier is force-removed and reused; otherwise one is added. It then gets an
      // id such as "_part_3" and is forced to show.
      _index = value;
      AvailableForQuests notifier = _card.GetComponent<AvailableForQuests>();
      if (notifier != null) {
        notifier.ForceRemove();
      }
      else {
        notifier = _card.AddComponent<AvailableForQuests>();
      }
      notifier.uniqueId = _nameTag + _index;
      notifier.ForceNotification();
    }
  }

  public IInventoryItem GetItem() {
    return _item;
  }

  public ITrainingConsumable GetConsumable() {
    return _consumable;
  }

  public CardTrainingComparator GetComparator() {
    return _comparator;
  }

  public void ToggleState(bool active) {
    // The gray screen is shown only while the frame is inactive.
    grayScreen.SetActive(!active);
    if (_Controller != null) {
      _Controller.SetActive(active);
    }
  }
}
