/*
 * Token counter for the ERICA type, capped at 50 and stored under its own PlayerData keys.
 * Reaching the cap stops further receiving and adds one unit of progress to its unlock
 * achievement.
 */
using UnityEngine;

public class EricaToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "EricaTokensCanReceive";
    private const string TOKEN_AMOUNT = "EricaTokens";
    public static EricaToken Instance;

    public EricaToken()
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
			return 50;
		}
	}

	public override Tokens.TokenType Token
	{
		get
		{
			return Tokens.TokenType.ERICA;
		}
	}

	public override void MaxedOut()
	{
		this.CanReceive = false;
		Achievements.AddProgressToAchievements(AchievementType.UnlockErica, 1f);
	}
}
