/*
 * Token counter for the SANTA type, capped at 100 and stored under its own PlayerData keys.
 */
using UnityEngine;

public class SantaToken : Tokens
{
    private const string TOKEN_CAN_RECEIVE = "SantaTokensCanReceive";
    private const string TOKEN_AMOUNT = "SantaTokens";
    public static SantaToken Instance;

    public SantaToken()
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
			return Tokens.TokenType.SANTA;
		}
	}

	/// <summary>
	/// Unlike the other token types, reaching the cap only stops further receiving and adds no
	/// achievement progress.
	/// </summary>
	public override void MaxedOut()
	{
		this.CanReceive = false;
	}
}
