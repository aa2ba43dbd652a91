/// <summary>
/// Reason a coin is removed: recycling its tile, player pickup, clearing all, or default.
/// </summary>
public enum CoinDestroyReason
{
	DEFAULT,
	RECYCLING_TILE,
	PLAYER_PICKUP,
	DELETE_ALL
}
