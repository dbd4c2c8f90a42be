public class BattleConstants 
{
	public static bool AUTO_PLAY = false;
	public const int MAX_SQUAD_SIZE = 5;
	/// <summary>
	/// Used where slot index does not matter; it is above any valid slot index 0 to 4.
	/// </summary>
	public const int UNKNOWN_SLOT = 99; //99 means some value greater than 5.  We'll use this when actual slot doesn't matter.
	public const int MAX_HEALTH = 999999999; //999999999
	public const string MAP_TAG_DEFAULT = "default";
	public const string MAP_TAG_BOSS = "boss";
}
