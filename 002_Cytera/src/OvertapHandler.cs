/*
 * Counts presses on one bound battle card and answers repeated ones with floating warning text, or
 * with a forced dialog past a configured limit. Listeners are added in Awake only when the
 * player's level is at or below the OvertapMaxLevel property, and are removed on destroy under the
 * same flag. SetCard binds the card that presses are compared against. The press count is shared
 * by every handler and is cleared at each turn start.
 */
using UnityEngine;
using Cytera.Core;

public class OvertapHandler : MonoBehaviour {

	public GameObject flyingTextPrefab;
	public Transform UILocalContainer;

	private GameObject _card;
	private bool _loaded;

	 /// <summary>
	 /// Static, so presses on any handler's card add to one running total.
	 /// </summary>
	 private static int _overtapCount = 0;

	void  Awake()
	{
		// Check we are within overtap level limit 
		if (GameManager.Player.Level <= GameManager.DataManager.GetPropAsInt("OvertapMaxLevel"))
		{
			_loaded = true;
			BattleHelper.BattleEventManager.AddListener<CardPressedEvent>(HandleOvertap, EventManager.Priority.LAST);
			BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(HandleStartTurn, EventManager.Priority.LAST);
		}
	}
	
	void OnDestroy()
	{
		if(_loaded)
		{
			BattleHelper.BattleEventManager.DetachListener<CardPressedEvent>(HandleOvertap);
			BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(HandleStartTurn);
		}
	}

	public void SetCard(GameObject card) {
	    _card = card;
	}
	
	private void FlyTextPop(string text, Color color, int yOffset = 0)
	{
	    if (UILocalContainer == null)
            return;

	    var target = Vector3.zero;
	    target.y += yOffset;

		GameObject flyingObject = Instantiate(this.flyingTextPrefab) as GameObject;
		UILabel label = flyingObject.GetComponentInChildren<UILabel>();
		label.text = text;

		label.color = color;
		
		flyingObject.transform.parent = UILocalContainer;
		flyingObject.transform.localScale = Vector3.one;
		flyingObject.transform.localPosition = target;
		flyingObject.transform.localRotation = Quaternion.identity;
		// Parenting first places the text in the container's local space; unparenting afterwards
		// keeps that world position but detaches it from the container.
		flyingObject.transform.parent = null;
	    AddTextCleanup(flyingObject);
	}

    /// <summary>
    /// Add an animation event to the flying text that will clean it up when
    /// animation is completed.
    /// </summary>
    /// <param name="flyText"></param>
    private void AddTextCleanup(GameObject flyText) {
	    Animation animation = flyText.GetComponentInChildren<Animation>();

        AnimationEvent ae = new AnimationEvent();
        // The event sits at the clip's end, so AnimationEnded is sent to the animated object when
        // playback finishes.
        ae.time = animation.clip.length;
        ae.functionName = "AnimationEnded";
        animation.clip.AddEvent(ae);
    }
	
	private bool HandleOvertap(CardPressedEvent evt) {
		if(!CardUtils.IsSameCard(evt.Card, _card))
			return false;
			
		_overtapCount += 1;
		
		// Past the dialog limit, the dialog replaces the warning and the count restarts at zero.
		if( _overtapCount > Cytera.Core.Configure.GetInt("OVERTAPS_BEFORE_DIALOG", -1 ) ){
			GameManager.DialogManager.ForceDialog<OvertapDialog>();
			_overtapCount = 0;
			return false;
		}
		
		int modulus = Cytera.Core.Configure.GetInt("OVERTAPS_MODULUS", -1 );
		
		// A modulus below 1 becomes 1, so the modulo never divides by zero and every press past
		// the warn limit shows text.
		modulus = ( modulus < 1 ) ? 1 : modulus;
		
		int warn = Cytera.Core.Configure.GetInt("OVERTAPS_BEFORE_WARN", -1 );
		
		// Example: with warn 3 and modulus 2, text shows on the 5th and 7th presses, since 5-3=2
		// and 7-3=4 are multiples of 2.
		if(( _overtapCount > warn ) && ( ( _overtapCount - warn ) % modulus == 0 ) )
		{ 
			string message = string.Empty;
			
			GameObject actingCard = BattleManager.Instance.ActingCard;
		
			// A junior acting card gets a not-ready message naming it through the CardName token;
			// otherwise the message says it is not the player's turn.
			if((actingCard != null) && ( CardUtils.GetArmyType( actingCard ) == ArmyType.JUNIOR) )
			{
				GameManager.TextManager.SetTokenValue("CardName", CardUtils.GetName(actingCard));
				message = GameManager.TextManager.GetText("BATTLE_CARD_NOT_READY");
			}
			else
			{
				message = GameManager.TextManager.GetText("BATTLE_NOT_YOUR_TURN");
			}
			
			FlyTextPop(
				message, 
				GameConstants.FLYTEXT_NEUTRAL_COLOR,
				-300
			);
		}
		
		return false;
	}	
	
	private bool HandleStartTurn(StartTurnEvent evt) {
		_overtapCount = 0;
		
		return false;
	}
}
