/*
 * Inspector references to two doll GameObjects and a NextIndicator.
 */
using UnityEngine;

public class DollLink : MonoBehaviour
{
	public GameObject PaperDollInstance;
	public GameObject PaperDollUIInstance;

	public NextIndicator nextIndicator;
	
}
