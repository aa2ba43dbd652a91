/*
 * Buys a mystery card with exactly its price in coins, picks a card, and checks three things: the
 * price is taken, some reward is given, and continuing returns to the shop.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MysteryCardTests
    {
        [Fact]
        public void AMysteryCardBoughtInTheShopAddsTheRewardOfTheCardPicked()
        {
            Session session = Play.Returning(coins: PlayerData.MysteryCardPrice);

            session.Run("click Shop");
            session.Wait(1);
            session.Run("click Buy MysteryCard");
            session.Wait(2);
            Assert.IsType<MenuMysteryCard>(NMenuManager.Manager.MenuStack.Peek());
            Assert.Equal(0, PlayerData.Coins);

            session.Run("click CardButton1");
            Assert.Contains("PrizeText: ", session.Screen());
            // The kind of reward isn't fixed, so the test only needs the sum of coins, gems and
            // the three consumables to be above zero. Coins stood at 0 just after the purchase.
            Assert.True(PlayerData.Coins + PlayerData.Gems + PlayerData.Helmet + PlayerData.SuperBoost + PlayerData.DeathRocket > 0);
            session.Wait(2);
            session.Run("click TapToContinue");
            session.Wait(1);
            Assert.IsType<MenuShop>(NMenuManager.Manager.MenuStack.Peek());
        }
    }
}
