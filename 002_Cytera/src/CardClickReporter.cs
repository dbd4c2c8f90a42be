using UnityEngine;

public class CardClickReporter : MonoBehaviour
{
		/// <summary>
		/// How long must the player hold to trigger a hold event
		/// </summary>
        public const float FINGER_HOLD_THRESHOLD = 0.2f;
        /// <summary>
        /// This component will handle hold events if true.
        /// </summary>
        public bool _HandleHold = false;
        /// <summary>
        /// Cached so that a second click event is not sent when the user presses and holds.
        /// </summary>
        private bool SkipNextClick = false;
        /// <summary>
        /// When the object was held
        /// </summary>
        private float HoldTime = -1f;


        /// <summary>
        /// Called when press state changes
        /// </summary>
        public void OnPress(bool state)
        {
            if (state == true)
            {
                HoldTime = Time.time;
                SkipNextClick = false;
            }
        }

        /// <summary>
        /// Called when dragged
        /// </summary>
        public void OnDrag()
        {
            // A drag cancels the pending hold.
            HoldTime = -1f;
        }

        /// <summary>
        /// Called when is clicked
        /// </summary>
        public void OnClick()
        {
            // Clearing here stops a press released before the threshold from turning into a hold
            // on a later frame.
            HoldTime = -1f;
            if (SkipNextClick == true)
            {
                SkipNextClick = false;
                return;
            }
            TriggerClick();
        }

        /// <summary>
        /// Called when is held
        /// </summary>
        void TriggerHold()
        {
            if (this.enabled)
            {
                CardDisplayController cardController = GetComponent<CardDisplayController>();
                if (cardController != null)
                {
                    CardHoldEvent cardHoldEvent = new CardHoldEvent(cardController.panelId, base.gameObject);
                    GameManager.EventManager.QueueEvent(cardHoldEvent);
                }

				//if we sent an event on hold, we do not need to send one on ClickUp.
                SkipNextClick = true;
            }
            // Reset even when disabled, so Update fires at most one hold per press instead of one
            // on every frame past the threshold.
            HoldTime = -1f;
        }

        /// <summary>
        /// Called every frame to check for hold time.
        /// </summary>
        void Update()
        {
            // With holds off, SkipNextClick is never set, so every click is reported.
            if (_HandleHold == false)
            {
                return;
            }
            // -1 marks that no press is pending. The exact compare works because only the literal
            // -1f is ever stored.
            if (HoldTime == -1)
            {
                return;
            }

            // For a press at 1.0s, the hold fires on the first frame at or after 1.2s.
            if ((Time.time - HoldTime) < FINGER_HOLD_THRESHOLD)
            {
                return;
            }
            TriggerHold();
        }


        /// <summary>
        /// Called when the card was clicked
        /// </summary>
        public void TriggerClick()
        {
            if (this.enabled)
            {
                CardDisplayController cardController = GetComponent<CardDisplayController>();
                if (cardController != null)
                {
                    CardClickedEvent cardClickEvent = new CardClickedEvent(cardController.panelId, base.gameObject);
                    GameManager.EventManager.QueueEvent(cardClickEvent);
                }
            }
        }
    }
