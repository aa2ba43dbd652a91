/// <summary>
/// Top-level game modes: menu screens, then playing, paused and death.
/// </summary>
public enum GameState
{
	MainMenu,
	MenuStatistics,
	MenuOptions,
	MenuStore,
	MenuCharacterSelect,
	MenuMoreCoins,
	Playing,
	Pause,
	Death
}
