/// <summary>
/// A font of the mesh text component CCText.
/// </summary>
public class CCFont : UnityEngine.Object
{
}
