/*
 * Drives a returning player's menus through clicks and key presses, then reads which menu is on
 * top of the menu manager's stack after each step. It covers the what's-new popup and backing out
 * with Escape as far as the quit prompt. It also covers, over four runs that end at a bollard,
 * when banners and interstitials are asked for.
 */
using Host;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Gives the type of the menu on top of the stack, which each test compares after every
        /// transition.
        /// </summary>
        static System.Type Shown() { return NMenuManager.Manager.MenuStack.Peek().GetType(); }

        [Fact]
        public void WhatsNewShowsTheVersionAndClosesBackToTheMainMenu()
        {
            Session session = Play.Returning();
            session.Run("click WhatsNewButton");
            session.Wait(1);
            Assert.Equal(typeof(MenuMonthlyPopup), Shown());
            Assert.Contains("Version: V" + AVRatingsManager.Manager.GetVersion() + "\n", session.Screen());

            session.Run("click CloseButton");
            session.Wait(1);
            Assert.Equal(typeof(MenuMain2), Shown());
            // Closing the popup pops it, which leaves only the main menu on the stack.
            Assert.Single(NMenuManager.Manager.MenuStack);
        }

        [Fact]
        public void EscapeGoesBackThroughTheMenusAndOnTheMainMenuQuitsAfterAYes()
        {
            Session session = Play.Returning();
            // Tap To Play's sprite, which the main menu fades out as it leaves.
            tk2dSprite tapToPlay = UnityEngine.Object.FindObjectOfType<MenuMain2>().TapToPlayObject.AddComponent<tk2dSprite>();
            session.Run("click Shop");
            session.Wait(1);
            session.Run("click FreeCoinGems");
            session.Wait(1);
            session.Run("key Escape");
            session.Wait(1);
            Assert.Equal(typeof(MenuShop), Shown());
            session.Run("key Escape");
            session.Wait(1);
            Assert.Equal(typeof(MenuMain2), Shown());
            // Once back on the main menu, the Tap To Play sprite's alpha is 1 again.
            Assert.Equal(1f, tapToPlay.color.a);

            // On the main menu, Escape opens a confirmation box instead of going back. Answering
            // no keeps the session running; a later yes ends it.
            session.Run("key Escape");
            Assert.Equal("Are You Sure?", AVMsgBox.Current.Title);
            session.Run("no");
            session.Wait(1);
            Assert.False(session.Ended);
            session.Run("key Escape");
            session.Run("yes");
            session.Wait(1);
            Assert.True(session.Ended);
        }

        [Fact]
        public void TheResultsScreenAndCharacterSelectAskForBannersAndEveryFourthRunForAnInterstitial()
        {
            Session session = Play.RunOn("City Bollard");
            for (int run = 1; run <= 4; run++)
            {
                // Ten seconds on a track made only of bollard tiles end the run on the
                // resurrection offer, which Escape then declines.
                session.Wait(10);
                Assert.Equal(typeof(MenuResurrection), Shown());
                session.Run("key Escape");
                // On the first run the results need a further tap to continue. On later runs
                // Escape alone reaches them.
                if (run == 1) session.Run("click TapToContinue");
                Assert.Equal(typeof(MenuDeath), Shown());
                // An interstitial is asked for only by the fourth run's end: runs 1 to 3 expect 0
                // requests and run 4 expects 1.
                Assert.Equal(run == 4 ? 1 : 0, AVAdMobManager.Instance.InterstitialRequests);
                // The second run's end shows the house ad in the banner's place.
                Assert.Equal(run != 2, AVAdMobManager.Instance.BannerShown);

                session.Run("click PlayButton");
                session.Wait(1);
                Assert.Equal(typeof(MenuCharacterSelect), Shown());
                // Character select shows the banner on every run, and pressing Play hides it.
                Assert.True(AVAdMobManager.Instance.BannerShown);
                session.Run("click Play");
                Assert.False(AVAdMobManager.Instance.BannerShown);
            }
        }
    }
}
