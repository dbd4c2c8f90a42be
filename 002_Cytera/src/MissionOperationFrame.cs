/*
 * Shows one mission operation with its title, cost, mastery medals and one launch button per
 * difficulty. Activate must be called first: it stores the operation, wires the three buttons and
 * draws the locked or unlocked layout. A click goes through TryBattle, which records the chosen
 * difficulty. If helpers are allowed and enabled, it then queues a change to the team screen.
 * Otherwise it queues the launch router, whose callback returns to the operation screen.
 */
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using UnityEngine;

public class MissionOperationFrame : MonoBehaviour
{
	public UILabel eventTitle;
	public UILabel eventDescription;
	public UILabel costLabel;
	public UILabel costAmount;
	public UITexture eventImage;
	public UISprite masteryImage1;
	public UISprite masteryImage2;
	public UISprite masteryImage3;

	public GameObject missionLockContainer;
	public GameObject buttonContainer;
	public GenericButtonHandler easyButton;
	public Transform easyButtonContainer;
	public Transform easyButtonLock;

	public UILabel easyButtonText;
	public GenericButtonHandler mediumButton;
	public Transform mediumButtonContainer;
	public Transform mediumButtonLock;

	public UILabel mediumButtonText;
	public GenericButtonHandler hardButton;
	public Transform hardButtonContainer;
	public Transform hardButtonLock;
	public UILabel hardButtonText;
	public UIDragScrollView dragPanelContents;

	public MissionOperationInstance MissionEvent { get; private set; }

	public void Activate(MissionOperationInstance missionEvent, int index)
	{
		MissionEvent = missionEvent;

		easyButton.ClickHandler = HandleEasy;
		mediumButton.ClickHandler = HandleMedium;
		hardButton.ClickHandler = HandleHard;

		// index is zero-based, so index 0 prefixes the title with "1: ".
		eventTitle.text = (index+1) + ": " + missionEvent.Title;
		eventDescription.text = missionEvent.Desc;

		costLabel.text = GameManager.TextManager.GetText("GENERIC_LABEL_COST");
		costAmount.text = missionEvent.EnergyCost().ToString();

		// Medals are cumulative: each shows once mastery reaches its difficulty, so Hard mastery
		// shows all three.
		masteryImage1.gameObject.SetActive(missionEvent.Mastery >= (int)MissionOperationInstance.DifficultyEnum.Easy);
		masteryImage2.gameObject.SetActive(missionEvent.Mastery >= (int)MissionOperationInstance.DifficultyEnum.Medium);
		masteryImage3.gameObject.SetActive(missionEvent.Mastery >= (int)MissionOperationInstance.DifficultyEnum.Hard);

		if (missionEvent.IsLocked())
		{
			missionLockContainer.SetActive(true);
            buttonContainer.SetActive(false);
		}
		else
		{
			missionLockContainer.SetActive(false);
            buttonContainer.SetActive(true);

			// Easy is always available once the operation is unlocked, while Medium and Hard each
			// check their own lock.
			easyButtonText.text = missionEvent.EasyButtonText;
			easyButtonLock.gameObject.SetActive(false);
			easyButtonContainer.gameObject.SetActive(true);

			if (missionEvent.DifficultyLocked((int) MissionOperationInstance.DifficultyEnum.Medium))
			{
				mediumButtonLock.gameObject.SetActive(true);
				mediumButtonContainer.gameObject.SetActive(false);
			}
			else
			{
				mediumButtonText.text = missionEvent.MedButtonText;
				mediumButtonLock.gameObject.SetActive(false);
				mediumButtonContainer.gameObject.SetActive(true);
			}

			if (missionEvent.DifficultyLocked((int) MissionOperationInstance.DifficultyEnum.Hard))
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

		// An empty image name keeps the texture the prefab already has.
		if (!string.IsNullOrEmpty(missionEvent.Image))
		{
			NGUITextureUtils.ReplaceTexture(eventImage, new Cytera.Core.TextureResourceId(missionEvent.Image, "MissionImages"));
		}
	}

	private void HandleEasy()
	{
		TryBattle((int)MissionOperationInstance.DifficultyEnum.Easy);
	}

	private void HandleMedium()
	{
		TryBattle((int)MissionOperationInstance.DifficultyEnum.Medium);
	}

	private void HandleHard()
	{
		TryBattle((int)MissionOperationInstance.DifficultyEnum.Hard);
	}

	private void TryBattle(int difficulty)
	{
		// enabled serves as a one-shot guard. The first accepted click disables this component, so
		// later taps queue nothing until it is enabled again.
		if (enabled && !MissionEvent.IsLocked() && !MissionEvent.DifficultyLocked(difficulty))
		{
			enabled = false;
			MissionEvent.AssignDifficultyLevel(difficulty);

			if (MissionEvent.AllowHelpers && ExperimentManager.HelpersEnabled())
			{
				CrewSceneManager.Instance.HelperChooserFrame(true).Clear();
				GameManager.EventManager.QueueEvent(
					new ChangeUIStateEvent(new MissionLaunchTeamContext(MissionEvent)));
			}
			else
			{
				GameManager.EventManager.QueueEvent(
					new ChangeUIStateEvent(new MissionLaunchRouterContext(MissionEvent, ResetUIState)));
			}
		}
	}

	/// <summary>
	/// Passed to the launch router as its callback, this queues a return to this operation's
	/// screen.
	/// </summary>
	private void ResetUIState()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionOperationContext(MissionEvent)));
	}
}
