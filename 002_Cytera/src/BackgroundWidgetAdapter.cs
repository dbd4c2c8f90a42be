/*
 * Sizes and places a framed background so that its NGUI sprites cover the area of the BoxCollider
 * `Boundary`. The base class copies the prefab under `Container`, then calls the `AddBorder`
 * override. That override finds a `BackgroundWidgetSource` under this GameObject, stretches its
 * `Border` and `Background` sprites to the collider's scaled size and position, and tints the
 * border. The collider is switched off once it has been measured. After the first successful
 * resize, disabling the component sets `_canResize` to false, so later `Refresh` calls from
 * `OnEnable` do nothing.
 */
using UnityEngine;

public class BackgroundWidgetAdapter : BaseConstructorComponent
{
    public BoxCollider Boundary;
    /// <summary>
    /// Applied to the border sprite in `AddBorder`. `SetFrameColor` also stores into this field, so
    /// a later `AddBorder` reuses the stored colour.
    /// </summary>
    public Color MidtonesTintColor = new Color(0f, 66f / 255f, 110f / 255f, 1f);
    public Color HighlightColor = new Color(0f, 1f, 0.5f);

    /// <summary>
    /// Looked up once among the parents and cached. Its `manualHeight` scales the collider centre
    /// into a position offset.
    /// </summary>
    private UIRoot mRoot;
    private BackgroundWidgetSource _source;
    private bool _constructed;
    /// <summary>
    /// Cleared only by `OnDisable` after a resize has succeeded. From then on `ResizeBoundary`
    /// returns at once.
    /// </summary>
    private bool _canResize = true;

    protected override void AfterAwake()
    {
        // `AddBorder` has already run by this point in the base `Awake`, so a miss here means the
        // source is not under this GameObject.
        if (!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[BackgroundWidgetAdapter] Adapter on GameObject {0} could not find BackgroundWidgetSource", gameObject.name));
        }
    }

    void Start()
    {
        CheckSource();
    }

    void OnEnable()
    {
        Refresh();
    }

    void OnDisable()
    {
        if (this._constructed)
            this._canResize = false;
    }
	
	public void Refresh()
	{
		if (CheckSource())
		{
			ResizeBoundary();
		}
	}

    void ResizeBoundary()
    {
        if (!_canResize)
            return;

        if (Boundary != null)
        {
            // Collider size multiplied by its transform's local scale. For example, a size of
            // 400x300 at scale 0.5 gives 200x150.
            Vector2 rectangle = new Vector2(Boundary.size.x * Boundary.transform.localScale.x, Boundary.size.y * Boundary.transform.localScale.y);

            if (_source == null && !CheckSource())
                return;

            if (mRoot == null)
                mRoot = NGUITools.FindInParents<UIRoot>(gameObject);

            Vector3 offsetPosition = Vector3.zero;

            if (mRoot != null)
            {
                // Example: a centre of (0, 100, 0) with a `manualHeight` of 800 gives an offset of
                // (0, 0.25, 0), which is added to the collider's world position.
                offsetPosition = (Boundary.center * 2) / mRoot.manualHeight;
            }

            Vector3 boundaryPosition = new Vector3(offsetPosition.x + Boundary.transform.position.x, offsetPosition.y + Boundary.transform.position.y, 0);

            // The border is placed exactly at the boundary. The background gets the same size but
            // is moved 50 local units along z.
            SetSpriteBounds(_source.Border, rectangle, boundaryPosition, Vector3.zero);
            SetSpriteBounds(_source.Background, rectangle, boundaryPosition, Vector3.forward * 50);

            // The collider is only used as a measuring box. Disabling it still leaves its size and
            // centre readable for later resizes.
            Boundary.enabled = false;
            this._constructed = true;
        }
    }

    void SetSpriteBounds(UISprite target, Vector2 boundary, Vector3 boundaryPos, Vector3 localOffset)
    {
        if (target != null)
        {
            // Dividing by the sprite's own local scale makes the scaled sprite match the boundary.
            // The int cast truncates, so 150.7 becomes 150.
            float width = boundary.x / target.transform.localScale.x;
            float height = boundary.y / target.transform.localScale.y;

            target.width = (int)width;
            target.height = (int)height;
            // The world position is set first; the local offset is then added on top of it.
            target.transform.position = boundaryPos;
            target.transform.localPosition += localOffset;
        }
    }

    protected override void AddBorder(GameObject container, Transform originPrefab)
    {
        base.AddBorder(container, originPrefab);

        if (!CheckSource())
            return;

        ResizeBoundary();

        _source.Border.color = MidtonesTintColor;
    }

    public void SetFrameColor(Color color)
    {
        MidtonesTintColor = color;
        if (_source != null)
        {
            _source.Border.color = color;
        }
    }
	
	private bool CheckSource()
	{
		if (_source == null)
		{
			// `GetComponentInChildren` includes this GameObject itself and skips inactive
			// children. The first match is cached and never searched again.
			_source = this.gameObject.GetComponentInChildren<BackgroundWidgetSource>();
		}
		
		return _source != null;
	}
}
