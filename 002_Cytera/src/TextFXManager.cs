/*
 * Turns global events into on-screen text: full-screen fly-ins, onboarding text, a single
 * instruction label, a progress bar and speech bubbles. Start subscribes every handler to
 * GameManager events, OnDestroy detaches the same set, and each handler instantiates or updates a
 * prefab. The instruction object is created once in Start and kept across scene loads. Live dialog
 * frames are tracked in dialogFrames, oldest first, so new bubbles can push out old ones and a
 * client restart can destroy them all. Loading BattleScene also subscribes ClearInstructions to
 * wave events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cytera.Core;
using Cytera.Kelowna.Common.SEDFModel;

/// <summary>
/// Your basic MonoBehaviour. NOT networked!
/// </summary>
public class TextFXManager : MonoBehaviour 
{
	private void Start()
	{
		GameManager.AddListener<FullScreenTextEvent>(HandleBonusFlyin);
		GameManager.AddListener<OnboardingTextEvent>(HandleOnboardingText);
		GameManager.AddListener<ScreenInstructionEvent>(HandleScreenInstruction);
		GameManager.AddListener<ProgressIndicatorEvent>(HandleProgressIndicator);
		GameManager.AddListener<DisplayTextDialogEvent>(HandleDisplayTextDialog);
		GameManager.AddListener<SceneChangeEvent>(HandleSceneChanged);
		GameManager.AddListener<RestartClientEvent>(HandleRestartClient);

		// instructionText is static, so an object left by an earlier manager is destroyed before a
		// new one is built, keeping one instruction object.
		if (instructionText != null)
		{
			GameObject.DestroyImmediate(instructionText);
		}
		instructionText = (GameObject)GameObject.Instantiate(instructionTextPrefab);
		instructionText.name = InstructGameObjectID;
		// Survives scene loads, which is why it is made once here and later hidden or shown rather
		// than rebuilt.
		DontDestroyOnLoad(instructionText);
		instructionLabel = instructionText.GetComponentInChildren<UILabel>();
		instructionTween = instructionLabel.gameObject.GetComponent<TweenScale>();
		instructionText.SetActive(false);
	}
	
	private void OnDestroy()
	{
		GameManager.DetachListener<FullScreenTextEvent>(HandleBonusFlyin);
		GameManager.DetachListener<OnboardingTextEvent>(HandleOnboardingText);
		GameManager.DetachListener<ScreenInstructionEvent>(HandleScreenInstruction);
		GameManager.DetachListener<ProgressIndicatorEvent>(HandleProgressIndicator);
		GameManager.DetachListener<DisplayTextDialogEvent>(HandleDisplayTextDialog);		
		GameManager.DetachListener<SceneChangeEvent>(HandleSceneChanged);
		GameManager.DetachListener<RestartClientEvent>(HandleRestartClient);
	}

	private bool HandleSceneChanged(SceneChangeEvent evt)
	{
        // The scene name must match exactly; for any other scene nothing is cleared and no battle
        // listeners are added.
        if(evt.LevelName == "BattleScene")
        {
			ClearInstructions(evt);
			// From here on, the instruction text is cleared whenever a wave starts or ends or the
			// battle skips to its end.
			BattleHelper.BattleEventManager.AddListener<StartBattleWaveEvent>(ClearInstructions);
			BattleHelper.BattleEventManager.AddListener<EndBattleWaveEvent>(ClearInstructions);
			BattleHelper.BattleEventManager.AddListener<SkipToEndBattleEvent>(ClearInstructions);
        }

		return false;
	}
	
	private bool HandleBonusFlyin(FullScreenTextEvent evt)
	{
		// The event's clip map wins when it is set; otherwise the inspector default is played.
		AudioClipMap clp = fullScreenTextDefaultClipMap;
		if (evt.clipMap != null)
			clp	= evt.clipMap;
		
		GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(clp));

		// HELPER style uses the menu prefab and every other style uses the bonus prefab; the new
		// object is not parented here.
		GameObject fullScreenText = (GameObject)Instantiate(evt.style == FlyText.Style.HELPER ? menuTextPrefab : bonusTextPrefab);
		LabelHandle handle = fullScreenText.GetComponent<LabelHandle>();
		handle.label.text = evt.GetLocalizedText();

		return false;
	}
	
	private bool HandleOnboardingText(OnboardingTextEvent evt)
	{
		GameObject onboardText = (GameObject)Instantiate(onboardingTextPrefab);
		LabelHandle handle = onboardText.GetComponent<LabelHandle>();
		if (handle != null)
			handle.label.text = GameManager.TextManager.GetText(evt.Text);

		// Parented under the glass pane UI container and reset to its origin, unit scale and no
		// rotation, so the prefab's own transform is ignored.
		onboardText.transform.parent = GameManager.GlassPaneManager._UIContainer.transform;
		onboardText.transform.localPosition = Vector3.zero;
		onboardText.transform.localScale = Vector3.one;
		onboardText.transform.localRotation = Quaternion.identity;
		
		// Moved onto the container's layer so the UI camera that draws the container also draws
		// this text.
		NGUITools.SetLayer(onboardText.gameObject, GameManager.GlassPaneManager._UIContainer.gameObject.layer);
		return false;
	}
	
	private bool HandleScreenInstruction(ScreenInstructionEvent evt)
	{
		// Hidden and emptied first, so an event with null or empty text just clears the
		// instruction.
		instructionText.SetActive(false);
		instructionLabel.text = string.Empty;
		if (!string.IsNullOrEmpty(evt.GetText()))
		{
			instructionLabel.text = GameManager.TextManager.GetText(evt.GetText());
			instructionText.SetActive(true);
			// Rewinding the scale tween makes each new instruction replay its pop-in, even when
			// one is already showing.
			instructionTween.ResetToBeginning();
			instructionTween.enabled = true;
		}

		return false;
	}
	
	private bool HandleProgressIndicator(ProgressIndicatorEvent evt)
	{
		// Found by name, so a bar left by an earlier event is destroyed and only one progress bar
		// exists at a time.
		GameObject g = GameObject.Find(ProgressBarID);
		if (g != null) 
		{
			GameObject.DestroyImmediate(g);
		}

		GameObject progressIndicator = (GameObject)Instantiate(progressIndicatorPrefab);
		progressIndicator.name = ProgressBarID;
		BattleProgressBar bpr = progressIndicator.GetComponentInChildren<BattleProgressBar>();
		// The bar is timed from now for evt.Time; with no localization key it is shown with a null
		// label.
		bpr.start = Time.time;
		bpr.progressTime = evt.Time;

		if (evt.LocKey != null)
		{
			bpr.ShowBar(GameManager.TextManager.GetText(evt.LocKey), -1f);
		}
		else
		{
			bpr.ShowBar(null);
		}
		
		return false;
	}
	
	private bool HandleRestartClient(RestartClientEvent evt)
	{
		CleanAll();
		return false;
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	// Text Dialog events
	/////////////////////////////////////////////////////////////////////////////////
	public static Coroutine WaitForBubbleText(string text, string portrait, float typeSecs=2f, float displaySecs=3f, string speechTags="", string speechConditionTags="", bool requireClick = false)
	{
		// Queues the bubble and returns a coroutine that runs the waiter through the coroutine
		// service, so a caller can yield on it; no sound effect is passed.
		var waiter = new TextDialogFrame.WaitForBubbleText();
		GameManager.EventManager.QueueEvent(new DisplayTextDialogEvent(text, portrait, typeSecs, displaySecs, waiter, requireClick, speechTags, speechConditionTags, null));
		return ServiceLocator.GetService<ICoroutineService>().ProcessWork(waiter);
	}
	
	public static TextDialogFrame.WaitForBubbleText BubbleText(string text, string portrait, float typeSecs=2f, float displaySecs=3f, 
		string speechTags="", string speechConditionTags="", bool requireClick = false, AudioClip sfx=null)
	{
		var waiter = new TextDialogFrame.WaitForBubbleText();
		GameManager.EventManager.QueueEvent(new DisplayTextDialogEvent(text, portrait, typeSecs, displaySecs, waiter, requireClick, 
			speechTags, speechConditionTags, sfx));
		// Unlike WaitForBubbleText, this passes an optional sound effect and hands back the waiter
		// itself rather than a coroutine.
		return waiter;
	}
	
	private bool HandleDisplayTextDialog(DisplayTextDialogEvent evt)
	{
		GameObject txtObj = (GameObject)Instantiate(dialogBubblePrefab);
		TextDialogFrame f = txtObj.GetComponent<TextDialogFrame>();
		f.LifeSpan = evt.Lifetime;
		f.TypeTime = evt.TypeTime;
		
		// Remove is called on indices Count-MaxDialogBubbles down to 0, the oldest frames. With
		// the limit 1 and two listed frames, i runs 1 then 0 and both are removed; with none
		// listed, i starts at -1 and the loop is skipped.
		if (f.Init(evt.LocKey, evt.SpeechTags, evt.SpeechConditionTags, evt.PortraitPath, evt.Waiter, evt.RequireClick, this))
		{
			// limit the number of dialogue bubbles on the screen to "MaxDialogBubbles"
			for (int i=dialogFrames.Count-MaxDialogBubbles; i >= 0; --i)
				dialogFrames[i].Remove();

			dialogFrames.Add(f);
			
			// optionally play sfx
			if (evt.Sfx != null)
			{
				PlaySFX.PlayAudioSFX(evt.Sfx.name, evt.Sfx);
			}
		}
		else
		{
			// A failed Init leaves no frame to finish the waiter, so it is triggered here instead.
			Destroy(txtObj);
			// Return immediately.
			evt.Waiter.Trigger();
		}

		return false;
	}
	
	public void CleanAll()
	{
		// Walks backward because CleanUp removes each frame from the list as it goes.
		for (int i=dialogFrames.Count-1; i>=0; --i)
			CleanUp(dialogFrames[i]);
	}
	
	public void CleanUp(TextDialogFrame tdf)
	{
		if (tdf != null) 
		{
			// Null frames are skipped; others leave the list before their GameObject is destroyed.
			dialogFrames.Remove(tdf);
			Destroy(tdf.gameObject);
		}
	}
	
	private bool ClearInstructions(BaseEvent evt)
	{
		// Accepts any BaseEvent, so the same method serves the scene change and all three battle
		// event types.
		instructionText.SetActive(false);
		instructionLabel.text = string.Empty;
		return false;
	}
	
	//-------------------------------private data--------------------------
	const string InstructGameObjectID = "__instruct__";
	const string ProgressBarID = "__progress__";
	// This hard limits only 1 dialog bubble on the screen. For multi characters onscreen
	// we may want to change later, but this ensures we don't have 4+ bubbles floating off screen.
	const int MaxDialogBubbles = 1;
	
	public GameObject 		dialogBubblePrefab;
	public GameObject 		progressIndicatorPrefab;
	public GameObject 		bonusTextPrefab;
	public GameObject 		menuTextPrefab;
	public GameObject 		onboardingTextPrefab;
	public AudioClipMap		fullScreenTextDefaultClipMap;
	public GameObject		instructionTextPrefab;
	
	[NonSerialized]
	private readonly List<TextDialogFrame>	dialogFrames	= new List<TextDialogFrame>();
	/// <summary>
	/// Static, so it stays shared across manager instances and scene loads together with its
	/// DontDestroyOnLoad object.
	/// </summary>
	private static GameObject 	instructionText;
	private UILabel 		instructionLabel;
	private TweenScale 		instructionTween;
}
