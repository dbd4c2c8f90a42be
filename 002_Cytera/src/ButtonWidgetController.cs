/*
 * Drives a button's visuals. Locked and unlocked containers each have a label. A click handler is
 * enabled only while the button is unlocked. There is also an audio clip map, and a quest
 * component that is added on first use. `Awake` puts the button into the unlocked state.
 */
using UnityEngine;

public class ButtonWidgetController : MonoBehaviour 
{
	public GameObject UnlockContainer;
	public GameObject LockContainer;
	
	public UILabel UnlockText;
	public UILabel LockText;

    public GenericButtonHandler ButtonHandler;

    public UIPlayAudioClipMap PlayAudioClipMap;
  
	private AvailableForQuests _questComponent;

	void Awake ()
	{
		SetLock(false);
	}
	
	public void SetText(ButtonType type, string text)
	{
		// Only the label matching `type` changes, and a label that is not assigned is skipped.
		if (type == ButtonType.Lock)
		{
			if (LockText != null)
			{
                LockText.text = text;
			}
		}
		
		if (type == ButtonType.Unlock)
		{
			if (UnlockText != null)
			{
				UnlockText.text = text;
			}
		}
	}
	
	public void SetLock(bool locked)
	{
		// Locking disables the handler component and swaps which container is active. Unlocking
		// reverses both.
		if (locked)
		{
            this.ButtonHandler.enabled = false;
			this.LockContainer.SetActive(true);
			this.UnlockContainer.SetActive(false);
		}
		else
		{
            this.ButtonHandler.enabled = true;
			this.LockContainer.SetActive(false);
			this.UnlockContainer.SetActive(true);
		}
	}

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        PlayAudioClipMap.clipMap = clipMap;
    }

    public void SetQuestId(string questId)
    {
        // The component is added only once. Later calls just overwrite its `uniqueId`.
        if (this._questComponent == null)
        {
            _questComponent = this.gameObject.AddComponent<AvailableForQuests>();
        }

        _questComponent.uniqueId = questId;
    }
}
