// Stand-in for the UI kit's UIRect: the common base of widgets and panels (anything with an alpha).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public Transform cachedTransform
    {
        get { return transform; }
    }
}
