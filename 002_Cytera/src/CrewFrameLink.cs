/*
 * A Unity component whose only content is a public CrewFrame reference.
 */
using UnityEngine;

public class CrewFrameLink : MonoBehaviour 
{
	public CrewFrame frame;
}
