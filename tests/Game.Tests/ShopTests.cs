/*
 * Drives the game through a scripted session by clicking named menu buttons, then checks the
 * player data, the in-app purchase fake and the menu on top of the menu stack. The tests cover
 * consumables and gem packs in the shop, buying and equipping characters and bikes, and the
 * one-time social coin rewards. A returning player is set up with given coins and gems, and waits
 * after menu changes let the next menu open first.
 */
using Host;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Reports the type of whichever menu sits on top of the menu stack, i.e. the one currently
        /// shown.
        /// </summary>
        static System.Type Shown() { return NMenuManager.Manager.MenuStack.Peek().GetType(); }

        [Fact]
        public void CoinsBuyConsumablesAndUpgradesShortCoinsBuyNothingAndTheStoreLeavesPacksUnpaid()
        {
            Session session = Play.Returning(coins: 3100);
            // Counts are captured first because the purchase fake is a shared instance, so later
            // checks are relative to this starting point.
            int purchases = AVInAppUnity.Instance.RequestedPurchases.Count, restores = AVInAppUnity.Instance.RestoreRequests;
            session.Run("click Shop");
            session.Wait(1);
            session.Run("click Buy Helmet");
            session.Run("click Buy SuperBoost");
            session.Run("click Buy Magnet");
            session.Run("click Buy BonusBlast");
            session.Run("click Buy 25 Gems");
            session.Run("click RestorePurchaseButton");

            Assert.Equal(typeof(MenuShop), Shown());
            Assert.Equal(1, PlayerData.Helmet);
            Assert.Equal(1, PlayerData.SuperBoost);
            Assert.Equal(1, PlayerData.Magnet);
            Assert.Equal(0, PlayerData.DeathRocket);
            // 3100 starting coins minus 3000 spent on the three consumables leaves 100, which must
            // buy nothing more.
            Assert.Equal(100, PlayerData.Coins);
            // The gem-pack click must have added exactly the first in-app product as the next
            // request after the captured count.
            Assert.Same(AVAppConstants.InAppPurchases[0], AVInAppUnity.Instance.RequestedPurchases[purchases]);
            Assert.Equal(restores + 1, AVInAppUnity.Instance.RestoreRequests);
            // Requesting a pack does not grant gems; the fake store never completes it.
            Assert.Equal(0, PlayerData.Gems);
        }

        [Fact]
        public void CharactersAndBikesAreBoughtWithCoinsOrGemsEquippedOrSendToTheShopThenPlayed()
        {
            Session session = Play.Returning(coins: 6000, gems: 20);
            session.Run("click Characters");
            session.Wait(1);
            session.Run("click CharacterDataArray[3].CharacterButton");
            session.Run("click EquipButton");
            // A locked character cannot be equipped, so the shop is shown instead and nothing is
            // unlocked.
            Assert.Equal(typeof(MenuShop), Shown());
            Assert.False(CharacterData.GetDataForID(3).IsUnlocked(0));
            session.Run("click Back");
            session.Wait(1);

            session.Run("click CharacterDataArray[1].CharacterButton");
            session.Run("click EquipButton");
            Assert.True(CharacterData.GetDataForID(1).IsEquipped(0));
            session.Run("click CharacterDataArray[0].CharacterButton");
            session.Run("click EquipButton");
            session.Run("click Bikes");
            session.Run("click BikeDataArray[3].BikeButton");
            session.Run("click EquipButton");
            session.Run("click Play");
            session.Wait(1);

            Assert.True(CharacterData.GetDataForID(0).IsEquipped(0));
            Assert.True(CharacterData.GetDataForID(1).IsUnlocked(0));
            Assert.True(WingsData.GetDataForID(3).IsEquipped);
            // 6000 coins and 20 gems minus the purchases of character 1 and bike 3 leave 1000
            // coins and 5 gems.
            Assert.Equal(1000, PlayerData.Coins);
            Assert.Equal(5, PlayerData.Gems);
            Assert.Equal(typeof(MenuPlay), Shown());
            Assert.Equal(GameState.Playing, GameData.GameState);
        }

        [Fact]
        public void TheFacebookLikeAndTheTweetEachGive750CoinsOnce()
        {
            Session session = Play.Returning();
            session.Run("click Shop");
            session.Wait(1);
            session.Run("click FreeCoinGems");
            session.Wait(1);
            Assert.Equal(typeof(MenuFreeCoinGem), Shown());

            session.Run("click LikeFacebook");
            session.Run("ok");
            session.Run("click LikeTwitter");
            session.Run("ok");
            // Two rewards of 750 coins each from a zero balance give 1500.
            Assert.Equal(1500, PlayerData.Coins);

            session.Run("key Escape");
            session.Run("click FreeCoinGems");
            Assert.Equal(typeof(MenuFreeCoinGem), Shown());
            // On the second visit both reward buttons are inactive, so the click returns this
            // error text and pays nothing.
            Assert.Equal("no active object 'LikeFacebook'\n", session.Run("click LikeFacebook"));
            Assert.Equal("no active object 'LikeTwitter'\n", session.Run("click LikeTwitter"));
            Assert.Equal(1500, PlayerData.Coins);
            Assert.Equal(1500, GameData.CoinsToSpend);
        }
    }
}
