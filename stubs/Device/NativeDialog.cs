// Stand-in for the device's own alert dialog (the platform plug-in's native dialog): its title, body and two buttons
// are shown as widgets over the game; a tap on a button closes it and answers as the device does, with the
// NativeDialogCallback message to the game's receiver object ("1" for the right button, "0" for the left).
using UnityEngine;

public static class NativeDialog
{
    private static GameObject _shown;

    /// <summary>
    /// One dialog at a time: a new one replaces the one showing.
    /// </summary>
    public static void Show(string title, string body, string leftButton, string rightButton, string receiver)
    {
        Object.Destroy(_shown);
        _shown = new GameObject("NativeDialog");
        Object.DontDestroyOnLoad(_shown);
        AddLabel("Title", title);
        AddLabel("Body", body);
        AddButton(leftButton, "0", receiver);
        AddButton(rightButton, "1", receiver);
    }

    private static GameObject AddLabel(string name, string text)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = _shown.transform;
        go.AddComponent<UILabel>().text = text;
        return go;
    }

    private static void AddButton(string text, string answer, string receiver)
    {
        GameObject dialog = _shown;
        UIEventListener.Get(AddLabel(text, text)).onClick = button =>
        {
            Object.Destroy(dialog);
            GameObject.Find(receiver).SendMessage("NativeDialogCallback", answer);
        };
    }
}
