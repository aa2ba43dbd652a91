/*
 * Sets up saved missions and a rank so that a single jump finishes a mission and ranks the player
 * up. It then plays a run through to the mission complete screen and checks the reward, the new
 * multiplier, and a skip the player can't pay for. Missions are loaded, changed and saved before
 * launch so that the game reads them at start.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MissionsTests
    {
        [Fact]
        public void AMissionDoneInARunRanksUpOnTheMissionCompleteScreenAndASkipShortOfCoinsGoesToTheShop()
        {
            Play.FreshProgress();
            PlayerData.CompletedTutorial = true;
            // The second tab holds "Jump 50 times" one jump short, and the rank is one star short.
            Mission.LoadAll();
            Mission jumps = Mission.OneStarMissions[22];
            jumps.Progress = jumps.Goal - 1;
            // The third tab holds the one-run slides at their third tier.
            Mission slides = Mission.OneStarMissions[24];
            slides.TimesCompleted = 2;
            slides.Progress = 0;
            Mission.SaveAll();
            // These indices point the second and third tabs at the two missions prepared above.
            PlayerData.SetIntSecure("CurrentMissionB", 22);
            PlayerData.SetIntSecure("CurrentMissionC", 24);
            // This leaves the player one star short of the first rank's stars, so finishing the
            // jump mission completes the rank.
            PlayerData.SetIntSecure("StarsInRank", Mission.Ranks[0].StarsInLevel - 1);
            Session session = Play.Launch("main");
            session.Wait(7);

            session.Run("click TapToPlay");
            session.Wait(3);
            session.Run("swipe up");
            Assert.True(jumps.IsComplete);
            Assert.Contains("NotificationTitle: Mission Complete", session.Screen());
            // Frames are run one at a time, at most 3600, until the resurrection offer is on top
            // of the stack.
            for (int i = 0; i < 60 * 60 && !(NMenuManager.Manager.MenuStack.Peek() is MenuResurrection); i++) session.Frames(1);
            session.Wait(1);
            session.Run("key Escape");
            session.Wait(2);

            Assert.IsType<MenuMissionsComplete>(NMenuManager.Manager.MenuStack.Peek());
            Assert.Equal(1, Mission.CurrentRank);
            Assert.Equal(1, Mission.CurrentMultiplier);
            Assert.NotEqual(22, Mission.CurrentMissionB);
            // The coin total must be exactly the first rank's reward plus the coins collected on
            // the run.
            int coins = Mission.Ranks[0].CoinReward + GameData.CoinsCollectedOnRun;
            Assert.Equal(coins, PlayerData.Coins);
            Assert.Contains("CurrentMultiplier: x2 multiplier", session.Screen());
            // The third tab's mission now shows 0 progress against a goal of 75.
            Assert.Contains("Progress3: 0/75\n", session.Screen());

            // Confirming a skip without enough coins leaves the coins as they were and opens the
            // shop.
            session.Run("click SkipMissionButton1");
            session.Run("yes");
            Assert.IsType<MenuShop>(NMenuManager.Manager.MenuStack.Peek());
            Assert.Equal(coins, PlayerData.Coins);
        }
    }
}
