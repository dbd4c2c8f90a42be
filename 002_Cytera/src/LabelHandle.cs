using UnityEngine;

/*************************************************************
  Holds a reference to a label. This is useful if we need to 
  animate the label in certain ways that depends on the size 
  of the string in it.
  Note: Nothing animates the label as of this writing; this 
  is just a container.
 ************************************************************/

public class LabelHandle : MonoBehaviour {

	/// <summary>
	/// Plain holder; nothing here reads or sizes the label.
	/// </summary>
	public UILabel label;
}
