/// <summary>
/// Shared shape for rewards worked out on the client and rewards reported by the server.
/// </summary>
public abstract class BasePVPRewards
{
	/// <summary>
	/// The number of enemies defeated.
	/// </summary>
	public abstract int DefeatedEnemies();

	/// <summary>
	/// The amount of PVP money won.
	/// </summary>
	public abstract int PVPMoneyWon();
}
