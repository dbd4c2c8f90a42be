// Stand-in for the game engine's enums that the game names.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34
    }

    /// <summary>
    /// Only Escape, with Unity's value; Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum FilterMode
    {
        Point
    }

    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }
}
