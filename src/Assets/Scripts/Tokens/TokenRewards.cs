/*
 * Weighted reward entry that pairs a token with a chance. The Chance getter reports 0 once the
 * token can no longer be received, so a maxed token carries no weight.
 */
using UnityEngine;

public class TokenRewards : WeightedInterface
{
    private float chance;
    public Tokens token;

    public TokenRewards(Tokens token, float chance)
    {
        this.chance = chance;
        this.token = token;
    }

    public float Chance
	{
		get
		{
			return this.GetChance();
		}
		set
		{
			this.chance = value;
		}
	}

	private float GetChance()
	{
        if (token.CanReceive)
		    return chance;

        return 0f;
	}
}
