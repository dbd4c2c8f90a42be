// Stand-in for the animation-event kit's MecanimEventData: the events set up for an animator controller's states. Their content is editor data and is not here.
using UnityEngine;

public class MecanimEventData : MonoBehaviour
{
}
