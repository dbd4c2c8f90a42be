/*
 * Inspector-set data for a doll: model, animator controller, body and weapon meshes, replacement
 * texture and Mecanim event data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DollParams : MonoBehaviour
{
	public Transform dollModel;
	public RuntimeAnimatorController dollController;
	public Mesh body;
	public Mesh Weapon1;
	public Mesh Weapon2;
	public Mesh Weapon3;
	public List<Mesh> weapons;
	public Texture replacementMainTexture;
	
	public MecanimEventData eventData;
}
