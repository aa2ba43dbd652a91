/*
 * Token counter for the ERICA_BIKE type, capped at 25 and stored under its own PlayerData keys.
 * Reaching the cap stops further receiving and adds one unit of progress to its unlock
 * achievement.
 */
using UnityEngine;

public class EricaBikeToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "EricaBikeTokensCanReceive";
    private const string TOKEN_AMOUNT = "EricaBikeTokens";
    public static EricaBikeToken Instance;

    public EricaBikeToken()
    {
        // Each construction overwrites the static Instance, so it refers to the latest object.
        Instance = this;
    }

	public override string TokenCanReceive()
	{
		return TOKEN_CAN_RECEIVE;
	}

	public override string TokenAmount()
	{
		return TOKEN_AMOUNT;
	}

	public override int MaxTokens
	{
		get
		{
			return 25;
		}
	}

	public override Tokens.TokenType Token
	{
		get
		{
			return Tokens.TokenType.ERICA_BIKE;
		}
	}

	public override void MaxedOut()
	{
		this.CanReceive = false;
		Achievements.AddProgressToAchievements(AchievementType.UnlockDiva, 1f);
	}
}
