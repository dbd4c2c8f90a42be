/*
 * Animates a card panel between a simple layout and a detailed layout. A change to the public
 * Detail flag is picked up in Update, which calls SetState. mAnimationTime then moves toward 0
 * (Simple) or 1 (Detail) at AnimationSpeed per second. Each sub-element maps its own slice of that
 * range through ScaleTime to slide, stretch or toggle itself. Initialize finds the child
 * transforms by name and records their rest scale and position, and every offset is applied
 * relative to those rest values.
 */
using UnityEngine;

public class CardDetailHandler : MonoBehaviour
{
    /// <summary>
    /// Guards Initialize so the transform lookup runs once.
    /// </summary>
    private bool mInitialized;
    public float AnimationSpeed = 1f;
    /// <summary>
    /// The resting phases share the values 0 and 1 with State, so the code casts freely between the
    /// two. The values 2 and 3 mark a transition in progress.
    /// </summary>
    private Phase mPhase;
    /// <summary>
    /// Local x distance that the right background, right tile and power icon are shifted left when
    /// fully collapsed.
    /// </summary>
    public float RightBGDeltaOffset = 130f;
    /// <summary>
    /// Local y distance the card name is lowered when fully collapsed.
    /// </summary>
    public float CardNameDeltaOffset = 100f;
    /// <summary>
    /// Public request flag. mDetail holds the last value acted on, so Update reacts only to
    /// changes.
    /// </summary>
    public bool Detail = true;
    private bool mDetail = true;
    /// <summary>
    /// 0 is fully simple and 1 is fully detailed; values in between are mid-transition.
    /// </summary>
    private float mAnimationTime;
    /// <summary>
    /// When true, changes to Detail are passed to SetState as instant rather than animated.
    /// </summary>
    public bool Instant;
    private TransformData mRightBackground;
    private TransformData mCardName;
    private TransformData mDetailText;
    private TransformData mRightTile;
    private TransformData mStatusLabel;
    private TransformData mPowerIcon;

    /// <summary>
    /// Maps mAnimationTime linearly from [lower, upper] onto [0, 1], clamped. For example, with 0.3
    /// and 0.5 a time of 0.4 gives 0.5, and any time at or below 0.3 gives 0.
    /// </summary>
    private float ScaleTime(float lower, float upper)
    {
        return Mathf.Clamp01((this.mAnimationTime - lower) / (upper - lower));
    }

    /// <summary>
    /// Always initializes first. A non-instant request only records the target state and the
    /// transition phase, and Update then advances the time. An instant request starts no phase; it
    /// places the time just outside [0, 1] at the target end, so the following Updates settle there
    /// instead of animating across the range.
    /// </summary>
    public void SetState(State state, bool instant = false)
    {
        this.Initialize();
        // A non-instant request is skipped when the state is already the target. An instant
        // request is skipped only when the phase already rests on the target.
        if (((this.mState != state) || instant) && ((((int) this.mPhase) != ((int) state)) || !instant))
        {
            this.mState = state;
            if (instant)
            {
                this.mAnimationTime = (this.mState == State.Simple) ? -0.01f : 1.01f;
            }
            else
            {
                this.mPhase = (this.mState == State.Detail) ? Phase.Simple2Detail : Phase.Detail2Simple;
            }
        }
    }

    /// <summary>
    /// mInitialized is set before the nested SetState call, so that call's own Initialize returns
    /// at once. State and phase are already Detail, so the call changes nothing, and the time
    /// starts at 1, fully detailed. Each name must match a transform somewhere in this object's
    /// hierarchy, because the lookup result is read at once.
    /// </summary>
    private void Initialize()
    {
        if (!this.mInitialized)
        {
            this.mInitialized = true;
            this.mState = State.Detail;
            this.mPhase = (Phase) this.mState;
            this.SetState(State.Detail, false);
            this.mAnimationTime = (int) this.mState;
            this.SetTransformData(ref this.mRightBackground, "Right BG");
            this.SetTransformData(ref this.mCardName, "Card name position");
            this.SetTransformData(ref this.mRightTile, "Right tile");
            this.SetTransformData(ref this.mDetailText, "Detail text");
            this.SetTransformData(ref this.mStatusLabel, "Status label position");
            this.SetTransformData(ref this.mPowerIcon, "Power icon position");
        }
    }

    /// <summary>
    /// Stores the rest scale and position. The Update methods always offset from these stored
    /// values and never read the live transform back.
    /// </summary>
    private void SetTransformData(ref TransformData data, string name)
    {
        data.mTransform = this.FindTransform(base.transform, name);
        data.mScale = data.mTransform.localScale;
        data.mPosition = data.mTransform.localPosition;
    }

    public void Start()
    {
        this.Update();
    }

    /// <summary>
    /// The step direction is down when the time is above the target and up otherwise. For example,
    /// moving toward Detail from 0 at AnimationSpeed 1 and 60 fps, the time rises about 0.0167 per
    /// frame and passes 1 after about a second. It then snaps to exactly 1 and the phase returns to
    /// a resting value.
    /// </summary>
    private void Update()
    {
        if (this.mDetail != this.Detail)
        {
            this.mDetail = this.Detail;
            this.SetState(this.mDetail ? State.Detail : State.Simple, this.Instant);
        }
        // Layouts are recomputed only while the time differs from the target's integer value.
        if (((int) this.mState) != this.mAnimationTime)
        {
            this.mAnimationTime += (Time.deltaTime * (((this.mAnimationTime - ((int) this.mState)) > 0f) ? -1 : 1)) * this.AnimationSpeed;
            if ((this.mState == State.Detail) && (this.mAnimationTime > 1f))
            {
                this.mAnimationTime = (int) this.mState;
                this.mPhase = (Phase) this.mState;
            }
            else if ((this.mState == State.Simple) && (this.mAnimationTime < 0f))
            {
                this.mAnimationTime = (int) this.mState;
                this.mPhase = (Phase) this.mState;
            }
            this.UpdateBackgroundTransform();
            this.UpdateCardNameTransform();
            this.UpdatePowerIcons();
        }
    }

    /// <summary>
    /// Over the 0.1 to 0.3 slice, the icon slides from RightBGDeltaOffset left of its rest position
    /// back to rest. For example, at time 0.2 it sits half the offset to the left.
    /// </summary>
    private void UpdatePowerIcons()
    {
        float num = this.ScaleTime(0.1f, 0.3f);
        Vector3 mPosition = this.mPowerIcon.mPosition;
        mPosition.x -= (1f - num) * this.RightBGDeltaOffset;
        this.mPowerIcon.mTransform.localPosition = mPosition;
    }

    /// <summary>
    /// The status label and the detail label turn on only once the time passes 0.5. Over 0.3 to
    /// 0.5, the right background and right tile stretch in x from 0.01 to their full scale plus
    /// 0.01, while sliding in by RightBGDeltaOffset.
    /// </summary>
    private void UpdateBackgroundTransform()
    {
        float a = this.ScaleTime(0.5f, 0.6f);
        GameObject gameObject = this.mStatusLabel.mTransform.Find("Status label").gameObject;
        if ((a == 0f) && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else if ((a > 0f) && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        gameObject = this.mDetailText.mTransform.Find("Label").gameObject;
        if ((a == 0f) && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else if ((a > 0f) && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        a = this.ScaleTime(0.3f, 0.5f);
        Vector3 mScale = this.mRightBackground.mScale;
        // The added 0.01 keeps the x scale from reaching zero at a = 0.
        mScale.x = (mScale.x * a) + 0.01f;
        this.mRightBackground.mTransform.localScale = mScale;
        Vector3 mPosition = this.mRightBackground.mPosition;
        mPosition.x -= (1f - a) * this.RightBGDeltaOffset;
        this.mRightBackground.mTransform.localPosition = mPosition;
        mScale = this.mRightTile.mScale;
        mScale.x = (mScale.x * a) + 0.01f;
        this.mRightTile.mTransform.localScale = mScale;
        mPosition = this.mRightTile.mPosition;
        mPosition.x -= (1f - a) * this.RightBGDeltaOffset;
        this.mRightTile.mTransform.localPosition = mPosition;
    }

    /// <summary>
    /// The whole name object shows after 0.5 and rises from CardNameDeltaOffset below its rest
    /// position to rest by 0.7. The inner name label turns on only after 0.7.
    /// </summary>
    private void UpdateCardNameTransform()
    {
        float a = this.ScaleTime(0.7f, 0.8f);
        GameObject gameObject = this.mCardName.mTransform.Find("Name label").gameObject;
        if ((a == 0f) && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else if ((a > 0f) && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        a = this.ScaleTime(0.5f, 0.7f);
        if ((a == 0f) && this.mCardName.mTransform.gameObject.activeSelf)
        {
            this.mCardName.mTransform.gameObject.SetActive(false);
        }
        else if (a != 0f)
        {
            if (!this.mCardName.mTransform.gameObject.activeSelf)
            {
                this.mCardName.mTransform.gameObject.SetActive(true);
            }
        }
        Vector3 mPosition = this.mCardName.mPosition;
        mPosition.y -= (1f - a) * this.CardNameDeltaOffset;
        this.mCardName.mTransform.localPosition = mPosition;
    }

    /// <summary>
    /// Depth-first search that includes the parent itself. It returns the first transform with a
    /// matching name, or null.
    /// </summary>
    private Transform FindTransform(Transform parent, string name)
    {
        if (parent.name == name)
        {
            return parent;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform transform = this.FindTransform(parent.GetChild(i), name);
            if (transform != null)
            {
                return transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Target state; mAnimationTime converges on its integer value.
    /// </summary>
    public State mState { get; private set; }

    public enum State
    {
        Simple,
        Detail
    }

    private enum Phase
    {
        Simple = 0,
        Detail = 1,
        Simple2Detail = 2,
        Detail2Simple = 3
    }

    /// <summary>
    /// A struct, so SetTransformData takes it by ref to fill the field in place.
    /// </summary>
    public struct TransformData
    {
        public Transform mTransform;
        public Vector3 mScale;
        public Vector3 mPosition;
    }
}
