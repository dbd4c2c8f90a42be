// Stand-in for the UI kit's UIDragDropRoot: marks the object that dragged items are parented to while they move.
using UnityEngine;

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable()
    {
        root = transform;
    }

    void OnDisable()
    {
        if (root == transform)
        {
            root = null;
        }
    }
}
