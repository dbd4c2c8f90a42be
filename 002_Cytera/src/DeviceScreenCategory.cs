/// <summary>
/// Screen class of the device: SD screens get the small textures, HD screens the normal ones.
/// </summary>
public enum DeviceScreenCategory
{
    SD,
    HD
}
