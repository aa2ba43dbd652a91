/*
 * Token counter for the COREY type, capped at just 2 and stored under its own PlayerData keys.
 * Reaching the cap stops further receiving and adds one unit of progress to its unlock
 * achievement.
 */
using UnityEngine;

public class CoreyToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "CoreyTokensCanReceive";
    private const string TOKEN_AMOUNT = "CoreyTokens";
    public static CoreyToken Instance;

    public CoreyToken()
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
			return 2;
		}
	}

	public override Tokens.TokenType Token
	{
		get
		{
			return Tokens.TokenType.COREY;
		}
	}

	public override void MaxedOut()
	{
		this.CanReceive = false;
		Achievements.AddProgressToAchievements(AchievementType.UnlockCorey, 1f);
	}
}
