// Stand-in for the billing plug-in's MonoBehaviourGUI: the base of its on-screen test menus. Nothing is drawn here.
using UnityEngine;

namespace Prime31
{
    public class MonoBehaviourGUI : MonoBehaviour
    {
    }
}
