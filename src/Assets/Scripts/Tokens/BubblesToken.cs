/*
 * Token counter for the BUBBLES type, capped at 500 and stored under its own PlayerData keys.
 * Reaching the cap stops further receiving and adds one unit of progress to its unlock
 * achievement.
 */
using UnityEngine;

public class BubblesToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "BubblesTokensCanReceive";
    private const string TOKEN_AMOUNT = "BubblesTokens";
    public static BubblesToken Instance;

    public BubblesToken()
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
			return 500;
		}
	}

	public override Tokens.TokenType Token
	{
		get
		{
			return Tokens.TokenType.BUBBLES;
		}
	}

	public override void MaxedOut()
	{
		this.CanReceive = false;
		Achievements.AddProgressToAchievements(AchievementType.UnlockBubbles, 1f);
	}
}
