/*
 * Holds inspector references to a crate object, three card containers and a card audio clip map.
 */
using UnityEngine;

public class CrateCardLink : MonoBehaviour
{
	public GameObject _CrateObject;
	public Transform _LeftCardContainer;
	public Transform _MiddleCardContainer;
	public Transform _RightCardContainer;
	public AudioClipMap _CardClipMap;
}
