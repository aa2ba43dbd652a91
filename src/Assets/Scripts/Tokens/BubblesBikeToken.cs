/*
 * Token counter for the BUBBLES_BIKE type, capped at 250 and stored under its own PlayerData keys.
 * Reaching the cap stops further receiving and adds one unit of progress to its unlock
 * achievement.
 */
using UnityEngine;

public class BubblesBikeToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "BubblesBikeTokensCanReceive";
    private const string TOKEN_AMOUNT = "BubblesBikeTokens";
    public static BubblesBikeToken Instance;

    public BubblesBikeToken()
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
			return 250;
		}
	}

	public override Tokens.TokenType Token
	{
		get
		{
			return Tokens.TokenType.BUBBLES_BIKE;
		}
	}

	public override void MaxedOut()
	{
		this.CanReceive = false;
		Achievements.AddProgressToAchievements(AchievementType.UnlockChimpizza, 1f);
	}
}
