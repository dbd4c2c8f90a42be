// Stand-in for the UI kit's UIDragScrollView: names the scroll view that drags on its object scroll.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
