/*
 * Holds the operation grid and scroll view and remembers the focused mission operation, set
 * directly or picked by grid index, so SetFocusLabel can show its title.
 */
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using UnityEngine;

public class MissionOperationController : MonoBehaviour
{
	public UIGrid grid;
	public MissionOperationFrame operationPrefab;

	public UIScrollView scrollView;

	public UICenterOnChild centerOnChild;
	public ScrollingArrows arrows;

	private MissionOperationInstance _focusOperation;

	public void SetFocus(MissionOperationInstance focusOperation)
	{
		_focusOperation = focusOperation;
	}

	public void SetFocus(int index)
	{
		// Looks the index up in the grid of MissionSceneManager's shared controller. An
		// out-of-range index leaves the focus unchanged.
		Transform parent = MissionSceneManager.Instance.OperationContainer.grid.transform;
		if (parent.childCount > index && index >= 0)
		{
			_focusOperation = parent.GetChild(index).GetComponent<MissionOperationFrame>().MissionEvent;
		}
	}

	public void SetFocusLabel()
	{
		TitleBar.Set(_focusOperation.Title);
	}
}
