/*
 * Token counter for the COREY_BIKE type, capped at 100 and stored under its own PlayerData keys.
 * Reaching the cap stops further receiving and adds one unit of progress to its unlock
 * achievement.
 */
using UnityEngine;

public class CoreyBikeToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "CoreyBikeTokensCanReceive";
    private const string TOKEN_AMOUNT = "CoreyBikeTokens";
    public static CoreyBikeToken Instance;

    public CoreyBikeToken()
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
			return 100;
		}
	}

	public override Tokens.TokenType Token
	{
		get
		{
			return Tokens.TokenType.COREY_BIKE;
		}
	}

	public override void MaxedOut()
	{
		this.CanReceive = false;
		Achievements.AddProgressToAchievements(AchievementType.UnlockGreySkull, 1f);
	}
}
