// A mystery card's reward and its weight in the draw.
public class CardRewards : WeightedInterface
{
    public enum RewardType
    {
        coins250k, coins10k, coins5k, coins2k, coins1k, coins500, coins400, coins300, coins200,
        gems5, gems2, gems1,
        headStart5, headStart3, headStart1,
        bonusBlast5, bonusBlast3, bonusBlast1,
        helmets10, helmets5, helmets3, helmets2, helmets1,
        characterToken
    }

    public CardRewards(RewardType reward, float chance)
    {
        Reward = reward;
        Chance = chance;
    }

    public RewardType Reward { get; private set; }

    public float Chance { get; set; }
}
