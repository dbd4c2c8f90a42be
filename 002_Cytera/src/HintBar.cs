/*
 * Keeps a static handle to the hint bar so SetText works from anywhere; text set before an
 * instance exists is cached and applied in DoStart, with only the most recent text kept.
 */
using UnityEngine;

public class HintBar : InitDependentMonoBehavior
{
    public UIPanel HintBarPanel;
    public UILabel HintBarLabel;

    private static HintBar _instance;
    private static string _cachedText;

    public static HintBar Instance
    {
        get { return _instance; }
    }

    protected override void DoAwake()
    {
        _instance = this;
    }

    protected override void DoStart()
    {
        if (_cachedText != null)
        {
            SetText(_cachedText);
            _cachedText = null;
        }
    }

	public static void SetText(string label)
    {
        if (_instance != null)
        {
            _instance.HintBarPanel.gameObject.SetActive(true);
            _instance.HintBarLabel.text = label;
        }
        else
        {
            _cachedText = label;
        }
    }
}
