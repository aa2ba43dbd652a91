using UnityEngine;

public class CardRewardsManager
{
    public static CardRewardsManager Instance;
    private CardRewards[] cardRewards = new CardRewards[]{
		new CardRewards(CardRewards.RewardType.coins250k,0.01f),
		new CardRewards(CardRewards.RewardType.coins10k,1f),
		new CardRewards(CardRewards.RewardType.coins5k,1f),
		new CardRewards(CardRewards.RewardType.coins2k,2f),
		new CardRewards(CardRewards.RewardType.coins1k,5f),
		new CardRewards(CardRewards.RewardType.coins500,10f),
		new CardRewards(CardRewards.RewardType.coins400,10f),
		new CardRewards(CardRewards.RewardType.coins300,10f),
		new CardRewards(CardRewards.RewardType.coins200,10f),
		new CardRewards(CardRewards.RewardType.gems5,0.5f),
		new CardRewards(CardRewards.RewardType.gems2, 0.75f),
		new CardRewards(CardRewards.RewardType.gems1,1f),
		new CardRewards(CardRewards.RewardType.headStart5, 0.25f),
		new CardRewards(CardRewards.RewardType.headStart3, 0.99f),
		new CardRewards(CardRewards.RewardType.headStart1, 1f),
		new CardRewards(CardRewards.RewardType.bonusBlast5, 0.25f),
		new CardRewards(CardRewards.RewardType.bonusBlast3, 0.5f),
		new CardRewards(CardRewards.RewardType.bonusBlast1, 1),

		new CardRewards(CardRewards.RewardType.helmets10, 0.5f),
		new CardRewards(CardRewards.RewardType.helmets5, 2f),
		new CardRewards(CardRewards.RewardType.helmets3, 3f),
		new CardRewards(CardRewards.RewardType.helmets2, 10f),
		new CardRewards(CardRewards.RewardType.helmets1, 29.25f),
	};
	private CardRewards[] cardRewardsNoTokens = new CardRewards[]{
		new CardRewards(CardRewards.RewardType.coins250k,0.01f),
		new CardRewards(CardRewards.RewardType.coins10k,1f),
		new CardRewards(CardRewards.RewardType.coins5k,1f),
		new CardRewards(CardRewards.RewardType.coins2k,2f),
		new CardRewards(CardRewards.RewardType.coins1k,5f),
		new CardRewards(CardRewards.RewardType.coins500,10f),
		new CardRewards(CardRewards.RewardType.coins400,10f),
		new CardRewards(CardRewards.RewardType.coins300,10f),
		new CardRewards(CardRewards.RewardType.coins200,10f),
		new CardRewards(CardRewards.RewardType.gems5,0.5f),
		new CardRewards(CardRewards.RewardType.gems2, 0.75f),
		new CardRewards(CardRewards.RewardType.gems1,1f),
		new CardRewards(CardRewards.RewardType.headStart5, 0.25f),
		new CardRewards(CardRewards.RewardType.headStart3, 0.99f),
		new CardRewards(CardRewards.RewardType.headStart1, 1f),
		new CardRewards(CardRewards.RewardType.bonusBlast5, 0.25f),
		new CardRewards(CardRewards.RewardType.bonusBlast3, 0.5f),
		new CardRewards(CardRewards.RewardType.bonusBlast1, 1),

		new CardRewards(CardRewards.RewardType.helmets10, 0.5f),
		new CardRewards(CardRewards.RewardType.helmets5, 2f),
		new CardRewards(CardRewards.RewardType.helmets3, 3f),
		new CardRewards(CardRewards.RewardType.helmets2, 10f),
		new CardRewards(CardRewards.RewardType.helmets1, 29.25f),

	};
	private TokenRewards[] characterBikeTokens = new TokenRewards[]{
		new TokenRewards(new EricaToken(), 0f),
		new TokenRewards(new CoreyToken(),0f),
		new TokenRewards(new BubblesToken(),0f),
		new TokenRewards(new EricaBikeToken(),0f),
		new TokenRewards(new CoreyBikeToken(),0f),
		new TokenRewards(new BubblesBikeToken(),0f),
		new TokenRewards(new SantaToken(),0f),
	};
    public CardRewardsManager()
    {
        Instance = this;
    }

	private bool CanGetToken ()
	{
		bool canGet = false;
		foreach(TokenRewards tokenReward in characterBikeTokens){
			if(tokenReward.token.CanReceive){
				canGet = true;
			}
		}
		return canGet;
	}

    public CardRewards GetRandomCardReward()
    {
		if(CanGetToken())
			return GetRandomFromWeightedList.GetRandomItem(cardRewards) as CardRewards;
		else
			return GetRandomFromWeightedList.GetRandomItem(cardRewardsNoTokens) as CardRewards;
    }

    public TokenRewards GetRandomTokenReward()
    {
        return GetRandomFromWeightedList.GetRandomItem(characterBikeTokens) as TokenRewards;
    }
}
