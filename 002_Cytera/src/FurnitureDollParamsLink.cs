/*
 * Exposes one DollParams reference as a serialized public field on its GameObject.
 */
using System.Xml.Serialization;
using UnityEngine;

public class FurnitureDollParamsLink : MonoBehaviour 
{
	public DollParams targetParams;
}
