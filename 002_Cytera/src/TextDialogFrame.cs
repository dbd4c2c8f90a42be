/*
 * Shows one speech bubble. Init resolves the localized line and a speaker portrait. Update then
 * types the text out over TypeTime, finishes it early on a touch or click, and removes the frame
 * after LifeSpan unless a continue click is required. When the frame goes away, the owning
 * TextFXManager is told through CleanUp. A WaitForBubbleText lets a coroutine wait until the text
 * completes or the button is clicked, and MoveUp lets the manager stack frames by sliding this one
 * up a row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class TextDialogFrame : MonoBehaviour {
	public float TypeTime = 1.5f;
	public float ScrollSpeed = 1f;
	public float FadeSpeed = 1f;
	public float LifeSpan = 3f;
	public int NGUIHeightClamp = 720;
	public const float DefaultTypeTime = 1.5f;
	public const float DefaultLifeTime = 3f;
	public Transform LocalRoot;
	public UILabel DialogLabel;
	public UITexture DialogIcon;
	public UISprite Background;
	public AudioSource BeepLoop;	
	public Texture DefaultTexture;	

	public UIButton continueButton;

	private string text;
	private int currentIndex;
	private float startTime;
	private float textEndTime;
	private float lifeEndTime;
	private bool requiresClick;
	private bool completeText;
	private bool removing;
	private TweenPosition currentTween;
	
	private TextFXManager parent;
	private WaitForBubbleText waiter;

	/// <summary>
	/// Returns false when speech tags are given but no current player card qualifies, and the
	/// caller must then drop the frame. Whenever speechTags is non-empty, speechConditionTags is
	/// read as well.
	/// </summary>
	public bool Init(string locKey, List<string> speechTags, List<string> speechConditionTags, string iconPath, WaitForBubbleText wait, bool requireClick, TextFXManager manager){
		text = GameManager.TextManager.GetText(locKey, true);
		parent = manager;
		
		waiter = wait;
		requiresClick = requireClick;
		if(wait != null){
			wait.frame = this;
		}
		
		
		// Places the root at the screen's top-left corner in NGUI units, scaled so the screen
		// height maps to NGUIHeightClamp. For example, 1920x1080 with 720 gives a scale of 0.667
		// and a position of (-640, 360).
		float scaleMult = (float)NGUIHeightClamp/(float)Screen.height;
		Vector3 pos = new Vector3(1,1,1);
		pos.x = -(Screen.width>>1)*scaleMult;
		pos.y = (Screen.height>>1)*scaleMult;
		LocalRoot.transform.localPosition = pos;

        string textureResource = string.Empty;

        if (speechTags == null || speechTags.Count == 0)
        {
            textureResource = iconPath;
        }
        else
        {
            // During a battle the candidates are the player's living squad members; otherwise they
            // are all of the player's cards.
            List<CardPrototype> playerCards = null;

            if (BattleManager.Instance != null)
            {
                GameObject squadGo = BattleManager.Instance.GetCurrentSquadFor(ArmyType.PLAYER);
                if (squadGo != null)
                {
                    List<GameObject> cards = SquadUtils.GetLivingMembers(squadGo);
                    playerCards = cards.ConvertAll<CardPrototype>(CardUtils.GetPrototype);
                }
            }
            else
            {
                Player player = GameManager.Instance._player as Player;
                if (player != null)
                {
                    playerCards = player.GetPlayerCards().ConvertAll<CardPrototype>(x => x.GetPrototype());
                }
            }

            if (playerCards == null)
            {
                playerCards = new List<CardPrototype>();
            }

            // Every condition tag must appear in the union of the candidates' speech tags, or the
            // bubble is not shown.
            if (speechConditionTags.Count > 0)
            {
                List<string> unionList = new List<string>();
                for (int i = 0; i < playerCards.Count; ++i)
                {
                    unionList = unionList.Union(CardUtils.GetSpeechTags(playerCards[i])).ToList();
                }


                if (speechConditionTags.Intersect(unionList).Count() < speechConditionTags.Count)
                {
                    return false;
                }
            }

            // The first card that shares any speech tag supplies the portrait.
            for (int i = 0; i < playerCards.Count; ++i)
            {
                List<string> intersection = CardUtils.GetSpeechTags(playerCards[i]).Intersect(speechTags).ToList();
                if (intersection.Count > 0)
                {
                    textureResource = playerCards[i].portraitImg;
                    break;
                }
            }

            if (textureResource == string.Empty)
            {
                return false;
            }
        }


		// HD devices get the normal-size portrait and other devices the small one. If loading
		// fails, DefaultTexture is shown instead.
		NGUITextureUtils.ReplaceTexture(DialogIcon, new Cytera.Core.TextureResourceId(textureResource, "Portraits", (DeviceProfileManager.CurrentScreenCategory == DeviceScreenCategory.HD ? Cytera.Core.TextureResourceId.Size.Normal : Cytera.Core.TextureResourceId.Size.Small), -1)).
			WithErrorHandler( (ID, ERRORDESC, TIMEDOUT, EX) => {DialogIcon.mainTexture = DefaultTexture;});
		
		startTime = Time.time;
		textEndTime = startTime+TypeTime;
		DialogLabel.text = string.Empty;
		
		if(requireClick){
			continueButton.gameObject.SetActive(true);
			// The click both removes the frame and releases the waiter, because CompleteText does
			// not trigger the waiter when a click is required.
			UIEventListener.Get(continueButton.gameObject).onClick += delegate(GameObject go) {
				Remove();
				waiter.Trigger();
			};
		}
		
		return true;
	}
	
	void Update(){
		if(!completeText){
			// Any touch in progress, or a new left click, skips the typing.
			if(Input.touches.Length > 0 || Input.GetMouseButtonDown(0)){
				CompleteText();
			}
		}
		if(!completeText){
			if(Time.time >= textEndTime){
				CompleteText();
			}
			else{
				// The number of characters shown grows linearly with time: 30 characters, TypeTime
				// 1.5 and 0.5 s elapsed give floor(0.5/1.5*30) = 10.
				int index = Mathf.FloorToInt((Time.time - startTime)/TypeTime*text.Length);
				DialogLabel.text = text.Substring(0,index);
			}
		}
		else if(Time.time > lifeEndTime && !requiresClick){
			Remove();
		}
	}
	
	private void CompleteText(){
		if(!completeText){			
			completeText = true;
			DialogLabel.text = text;
			BeepLoop.Stop();
			
			// The lifetime is counted from when the text completes, not from Init.
			lifeEndTime = Time.time+LifeSpan;
			if(waiter != null && !requiresClick){
				waiter.Trigger();
			}
		}		
	}
	
	public void MoveUp(int index){
		if(currentTween != null){
			// Destroying the running tween keeps two tweens from fighting over the position.
			DestroyImmediate(currentTween);
		}
		
		Vector3 start = LocalRoot.localPosition;
		// The frame snaps to row index-1, then slides up one Background height over ScrollSpeed
		// seconds; index 2 with height 100 goes from 100 to 200.
		start.y = (index-1)*Background.height;
		LocalRoot.localPosition = start;
		
		Vector3 end = start;
		end.y += Background.height;
		
		currentTween = TweenPosition.Begin(LocalRoot.gameObject,ScrollSpeed,end);
	}

	public void Remove(){
		// The flag makes sure the manager's CleanUp is reached only once, however many times
		// Remove is called.
		if(removing){
			return;
		}
		FadeDone();
		removing = true;
	}

	private void FadeDone(){
		parent.CleanUp(this);
	}
	
	/// <summary>
	/// This is a coroutine yield object. Yielding it keeps the coroutine waiting until Trigger is
	/// called, then for 0.5 s more of real time, which is unaffected by Time.timeScale.
	/// </summary>
	public class WaitForBubbleText : IEnumerator{
		const float gapTime = 0.5f;
		
		bool triggered;
		public TextDialogFrame frame;
		
		float triggerTime;
		
		public bool Triggered{
			get{return triggered;}
		}
		
		public void Trigger(){
			triggered = true;
			triggerTime = Time.realtimeSinceStartup;
		}
		
		public bool MoveNext(){
			return (!triggered)||(Time.realtimeSinceStartup-triggerTime<gapTime);
		}
		
		public void Reset(){
			triggered = false;
		}
		
		public object Current{
			get{
				return this;
			}
		}
	}
}
