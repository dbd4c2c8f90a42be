/*
 * Inspector-set holder pairing a main and a post event effect, each with its own serialized
 * argument list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventReaction : MonoBehaviour
{
	public AbstractEventEffect eventEffect;
	public AbstractEventEffect postEventEffect;
	public List<SerializableArg> effectArgs = new List<SerializableArg>();
	public List<SerializableArg> postEffectArgs = new List<SerializableArg>();
}
