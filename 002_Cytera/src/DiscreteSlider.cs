/*
 * A horizontal slider that snaps a marker to evenly spaced steps and reports changes through
 * SendMessage. Initialize runs once, from Start or from the first value set. It builds the step
 * markers, records their world x extremes and hooks the press and drag handlers on both the
 * background and the marker. While the finger is down the marker follows it freely within those
 * extremes. On release it snaps to the nearest step, stores the step fraction as value and sends
 * the change message; drags can also send an update message.
 */
using UnityEngine;

public class DiscreteSlider : MonoBehaviour
{
    public BoxCollider _MarkerTouchCollider;

    public UIEventListener _BackgroundEventListener;

    public UIEventListener _MarkerEventListener;

    /// <summary>
    /// Number of selectable positions; Initialize raises it to 2 so the step spacing never divides
    /// by zero.
    /// </summary>
    public int _StepCount;

    /// <summary>
    /// Number of visual markers actually created: equal to _StepCount up to 10, otherwise only the
    /// two end markers.
    /// </summary>
    private int _BulletCount;

    public UISprite _StepTemplate;

    public UISprite _SliderBackgroundSprite;

    public GameObject OnSlideChangeCallbackObject;
    public string OnSliderChangeMethod;
    public string OnSliderUpdateMethod;

    //Data
    private float valueLocal_ = 0.0f;
    /// <summary>
    /// World-space x of the first and last created marker, used to clamp the finger position.
    /// </summary>
    private float _MinOffset;
    private float _MaxOffset;
    private bool _Initialized;

    public float value
    {
        get
        {
            return GetNormalizedValue();
        }
        set
        {
            // Initialize runs first so the marker is reparented and the handlers are hooked even
            // when value is set before Start.
            Initialize();
            SetNormalizedValue(value);
        }
    }

    private float GetNormalizedValue()
    {
        return valueLocal_;
    }

    private void SetNormalizedValue(float value)
    {
        value = Mathf.Clamp(value, 0.0f, 1.0f);

        // The clamped value is truncated, not rounded, to a step: with 5 steps, 0.6 gives 0.6 * 4
        // = 2.4, so step 2, while valueLocal_ keeps 0.6.
        _MarkerTouchCollider.transform.localPosition = Vector3.right * GetStepPosition((int)((value * (_StepCount - 1))));
        valueLocal_ = value;
    }

    private void Initialize()
    {
        if (_Initialized) { return; }

        if (_StepCount < 2) { _StepCount = 2; }

        CreateSteps();

        _BackgroundEventListener.onPress += OnPress;
        _BackgroundEventListener.onDrag += OnDrag;
        _MarkerEventListener.onPress += OnPress;
        _MarkerEventListener.onDrag += OnDrag;
	
		// Reparenting puts the marker in the background's local space, the same space that
		// GetStepPosition returns and GetClosestStep reads.
		_MarkerTouchCollider.transform.parent = _SliderBackgroundSprite.transform;
		_Initialized = true;
	}
	
	private void Start()
	{
	    Initialize();
    }
	
    private void CreateSteps()
    {
        _BulletCount = (_StepCount > 10 ? 2 : _StepCount);

        for (int i = 0; i < _BulletCount; ++i)
        {
            GameObject go = (GameObject)Instantiate(_StepTemplate.gameObject);
            go.name = string.Format("{0}_Step", i);

            go.transform.parent = _SliderBackgroundSprite.transform;
            go.transform.localScale = Vector3.one;

            //Local positions of the steps
            go.transform.localPosition = Vector3.right * GetBulletPosition(i);
            SetExtremes(i, go);
        }
    }

    private void SetExtremes(int index, GameObject target)
    {
        if (index == 0)
        {
            _MinOffset = target.transform.position.x;
        }
        else if (index == _BulletCount - 1)
        {
            _MaxOffset = target.transform.position.x;
        }
    }

    //Local positions of the steps methods
    private float GetBulletPosition(int index)
    {
        // Spreads markers across the background width, centred on zero: a width of 200 with 2
        // markers puts them at -100 and 100.
        return -_SliderBackgroundSprite.width * 0.5f + (float)_SliderBackgroundSprite.width / (float)(_BulletCount - 1) * index;
    }

    private float GetStepPosition(int index)
    {
        return -_SliderBackgroundSprite.width * 0.5f + (float)_SliderBackgroundSprite.width / (float)(_StepCount - 1) * index;
    }

    private int GetClosestStep(float offset)
    {
        float tempVal;
        int closestMarkerIndex = 0;

        //figure out nearest slider value to our current marker position
        float closestMarkerPositionOffset = Mathf.Abs(GetStepPosition(0) - offset);

        // The strict comparison keeps the lower step on ties: with steps at -100, -50, 0, 50 and
        // 100, an offset of -25 returns step 1.
        for (int step = 1; step < _StepCount; ++step)
        {
            tempVal = Mathf.Abs(GetStepPosition(step) - offset);

            if (closestMarkerPositionOffset > tempVal)
            {
                closestMarkerPositionOffset = tempVal;
                closestMarkerIndex = step;
            }
        }
        return closestMarkerIndex;
    }
    
    protected void OnPress(bool state)
    {
        OnPress(gameObject, state);
    }

    protected void OnDrag(Vector2 position)
    {
        OnDrag(gameObject, position);
    }

    private Vector3 GetFingerPosOnSlider()
    {
        //convert screen point to world point using our slider-background camera
        Vector3 p = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
        //only moving the marker on the X-axis. (also keep our old Z position)
        p.y = _MarkerTouchCollider.transform.position.y;
        p.z = _MarkerTouchCollider.transform.position.z;

        //make sure that our marker stays in bounds
        p.x = Mathf.Max(_MinOffset, p.x);
        p.x = Mathf.Min(_MaxOffset, p.x);

        return p;
    }
    
    protected void OnPress(GameObject what, bool state)
    {
        if (state)
        {
            _MarkerTouchCollider.transform.position = GetFingerPosOnSlider();
        }
        else
        {
            // On release the fraction is the step over the last step index, so step 3 of 5 steps
            // gives 3 / 4 = 0.75.
            int markerPosition = GetClosestStep(_MarkerTouchCollider.transform.localPosition.x);

            //update our marker position
            valueLocal_ = (float)markerPosition / (float)(_StepCount - 1);
            _MarkerTouchCollider.transform.localPosition = Vector3.right * GetStepPosition(markerPosition);
  
            OnSlideChangeCallbackObject.SendMessage(OnSliderChangeMethod);
        }
    }

    private void OnDrag(GameObject what, Vector2 position)
    {
        _MarkerTouchCollider.transform.position = GetFingerPosOnSlider();

        if (OnSliderUpdateMethod != string.Empty)
        {
            int markerPosition = GetClosestStep(_MarkerTouchCollider.transform.localPosition.x);

            //update our marker position
            valueLocal_ = (float)markerPosition / (float)(_StepCount - 1);

            OnSlideChangeCallbackObject.SendMessage(OnSliderUpdateMethod);
        }
    }
}
