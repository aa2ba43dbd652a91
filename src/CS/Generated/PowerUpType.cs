/// <summary>
/// Kinds of power-up, from coin and score multipliers to mystery boxes.
/// </summary>
public enum PowerUpType
{
	CoinMultiplier,
	Magnet,
	ScoreMultiplier,
	DailyTaskLetter,
	Random,
	MonthlyCollectable,
	MysteryBox,
	DoubleJump,
	Helmet,
	ChristmasPresent
}
