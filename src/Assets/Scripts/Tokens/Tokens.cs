/*
 * Base for token counters whose amount and receive flag live in PlayerData's secure storage, under
 * keys that each subclass supplies. Setting CurrentTokens saves the value, then calls MaxedOut
 * when the value is at or above MaxTokens. Subclasses override MaxedOut.
 */
using UnityEngine;

public abstract class Tokens : MonoBehaviour
{
    public enum TokenType
    {
        ERICA,
        BUBBLES,
        COREY,
        ERICA_BIKE,
        BUBBLES_BIKE,
        COREY_BIKE,
        SANTA,
    }

	protected int m_CurrentTokens;
	protected bool m_CanReceive;

	public abstract Tokens.TokenType Token
	{
		get;
	}

	public abstract int MaxTokens
	{
		get;
	}

	public abstract string TokenCanReceive();

	public abstract string TokenAmount();

	public virtual bool CanReceive
	{
		get
		{
			// Defaults to true when nothing has been stored yet.
			return PlayerData.GetBoolSecure(this.TokenCanReceive(), true);
		}
		set
		{
			PlayerData.SetBoolSecure(this.TokenCanReceive(), value);
		}
	}

	public virtual int CurrentTokens
	{
		get
		{
			return PlayerData.GetIntSecure(this.TokenAmount());
		}
		set
		{
			PlayerData.SetIntSecure(this.TokenAmount(), value);
			this.m_CurrentTokens = value;
			// Fires on every set at or above the cap, not only on the first crossing.
			if (this.m_CurrentTokens >= this.MaxTokens)
			{
				this.MaxedOut();
			}
		}
	}

	public virtual void MaxedOut()
	{
		Debug.Log("Not Implemented Maxed Out");
	}
}
