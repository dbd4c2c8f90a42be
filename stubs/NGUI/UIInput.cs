// Stand-in for the UI kit's UIInput: a text field whose text lives in its label; value is what the player typed.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public bool isSelected;

    public string value
    {
        get { return label.text; }
        set { label.text = value; }
    }
}
