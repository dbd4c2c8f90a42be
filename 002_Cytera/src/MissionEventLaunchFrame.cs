/*
 * Fills one mission card with a mission's title, cost, mastery images and difficulty buttons, and
 * turns a button press into a queued UI state change. Activate must run first: it stores the
 * mission and wires the three buttons to handlers that all pass into TryBattle with difficulty 1,
 * 2 or 3. TryBattle disables the component until the launch context calls back into ResetUIState.
 * ResetUIState then re-enables it and queues a return to the launch screen for the same mission.
 */
using UnityEngine;
using Cytera.Core;


public class MissionEventLaunchFrame : MonoBehaviour
{
	public UILabel eventTitle = null;
	public UILabel eventDescription = null;
	public UILabel costLabel = null;
	public UILabel costAmount = null;
	public UITexture eventImage = null;

	public UISprite masteryImage1 = null;
	public UISprite masteryImage2 = null;
	public UISprite masteryImage3 = null;

	public GameObject missionLockContainer = null;
	public UISprite missionLockImage = null;
	public UILabel missionLockText = null;

	public GameObject buttonContainer = null;

	public GenericButtonHandler easyButton = null;
	public Transform easyButtonContainer = null;
	public Transform easyButtonLock = null;
	public UILabel easyButtonText = null;

	public GenericButtonHandler mediumButton = null;
	public Transform mediumButtonContainer = null;
	public Transform mediumButtonLock = null;
	public UILabel mediumButtonText = null;

	public GenericButtonHandler hardButton = null;
	public Transform	hardButtonContainer = null;
	public Transform hardButtonLock = null;
	public UILabel hardButtonText = null;

	public UIDragScrollView dragPanelContents = null;
	
	/// <summary>
	/// Set only by Activate and read by TryBattle and ResetUIState; the focus component also reads
	/// it from a grid child's frame.
	/// </summary>
	public MissionOperationInstance missionEvent
	{
		get; private set;
	}

	// Method to activate the display
	public void Activate(MissionOperationInstance missionEvent, int index)
	{
		this.missionEvent = missionEvent;

		// Add delegate methods for the buttons
		easyButton.ClickHandler = HandleEasy;
		mediumButton.ClickHandler = HandleMedium;
		hardButton.ClickHandler = HandleHard;

		// The index is zero-based, so the card at index 0 is titled "1: " followed by the mission
		// title.
		eventTitle.text = (index + 1 ) + ": " + missionEvent.Title;
		eventDescription.text = missionEvent.Desc;
		costLabel.text = GameManager.TextManager.GetText("GENERIC_LABEL_COST");
		costAmount.text = missionEvent.EnergyCost().ToString();

		// For example, Mastery 2 shows the first two images and hides the third, and Mastery 0
		// hides all three.
		masteryImage1.gameObject.SetActive(missionEvent.Mastery >= 1);
		masteryImage2.gameObject.SetActive(missionEvent.Mastery >= 2);
		masteryImage3.gameObject.SetActive(missionEvent.Mastery >= 3);

		// Show the mission locked if applicable
		if (missionEvent.IsLocked())
		{
			missionLockContainer.SetActive(true);
			buttonContainer.SetActive(false);
			missionLockText.text = "Mission Locked";
		}
		// Otherwise show the buttons
		else
		{
			missionLockContainer.SetActive(false);
			buttonContainer.SetActive(true);

			// Show the easy button
			easyButtonText.text = missionEvent.EasyButtonText;
			// Easy is shown for any unlocked mission without a difficulty check here, though
			// TryBattle still checks difficulty 1 when it is clicked.
			easyButtonLock.gameObject.SetActive(false);
			easyButtonContainer.gameObject.SetActive(true);

			// Show the medium button if applicable
			if (missionEvent.DifficultyLocked(2))
			{
				// A locked difficulty shows only its lock, and its button text is left as it was.
				mediumButtonLock.gameObject.SetActive(true);
				mediumButtonContainer.gameObject.SetActive(false);
			}
			else
			{
				mediumButtonText.text = missionEvent.MedButtonText;
				mediumButtonLock.gameObject.SetActive(false);
				mediumButtonContainer.gameObject.SetActive(true);
			}

			// Show the hard button if applicable
			if (missionEvent.DifficultyLocked(3))
			{
				hardButtonLock.gameObject.SetActive(true);
				hardButtonContainer.gameObject.SetActive(false);
			}
			else
			{
				hardButtonText.text = missionEvent.HardButtonText;
				hardButtonLock.gameObject.SetActive(false);
				hardButtonContainer.gameObject.SetActive(true);
			}
		}    
		
		// With no image name, the texture keeps whatever it showed before.
		if(!string.IsNullOrEmpty(missionEvent.Image))
		{
			NGUITextureUtils.ReplaceTexture(eventImage, new TextureResourceId(missionEvent.Image, "MissionImages"));
		}
	}

	// Mission button 1 (easy)  event handler
	private void HandleEasy()
	{
		TryBattle(1);
	}

	// Mission button 2 (medium)  event handler
	private void HandleMedium()
	{
		TryBattle(2);
	}

	// Mission button 3 (hard)  event handler
	private void HandleHard()
	{
		TryBattle(3);
	}

	// Try to launch the battle for the given difficulty (if possible)
	private void TryBattle(int difficulty)
	{
		// The component stays disabled once a launch starts, so repeated clicks do nothing until
		// ResetUIState runs.
		if (!enabled)
			return;

		if (!missionEvent.IsLocked() && !missionEvent.DifficultyLocked(difficulty))
		{
			enabled = false; // prevent multiple battles from starting

			// Assign the difficulty to the instance
			missionEvent.AssignDifficultyLevel(difficulty);

			// ResetUIState is handed to the router context as a callback, and it is the only code
			// here that re-enables the frame.
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionLaunchRouterContext(missionEvent, ResetUIState), false));
		}
	}

	private void ResetUIState()
	{
		// Re-enable first, then rebuild the launch screen for the same missionEvent so its buttons
		// respond again.
		enabled = true;
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionEventLaunchContext(missionEvent), false));
	}
}
