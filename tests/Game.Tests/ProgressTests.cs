/*
 * Checks that what a returning player does in the menus and in a run is written to the progress
 * file and read back after Play.Restart. Play.Restart quits, reloads the player prefs and starts
 * main again. A second test checks that asking for achievements only requests a sign-in.
 */
using Host;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests
    {
        [Fact]
        public void WhatWasBoughtSkippedSetAndCollectedSurvivesAQuitAndAStartAgain()
        {
            // Along the way the test buys a helmet, equips rider 1, skips a mission, mutes sound
            // and plays a run. The gems are never spent and are expected at 20 after the restart.
            Session session = Play.Returning(coins: 9000, gems: 20);
            session.Run("click Shop");
            session.Wait(1);
            session.Run("click Buy Helmet");
            session.Run("click Back");
            session.Wait(1);
            session.Run("click Characters");
            session.Wait(1);
            session.Run("click CharacterDataArray[1].CharacterButton");
            session.Run("click EquipButton");
            session.Run("click BackButton");
            session.Wait(1);
            session.Run("click Daily");
            session.Wait(1);
            session.Run("click SkipMissionButton1");
            session.Run("yes");
            session.Wait(1);
            session.Run("click Back");
            session.Wait(1);
            session.Run("click Settings");
            session.Wait(1);
            session.Run("click SoundToggle");
            session.Run("click BackButton");
            session.Wait(1);
            // The letter of the day is on the first tile, the bollard that ends the run on the second.
            Play.RunOn(session, "City Powerups", "City Bollard");
            session.Wait(11);
            session.Run("key Escape");
            Assert.Equal(GameState.Death, GameData.GameState);
            // These values are read before quitting so that the restarted game can be compared
            // with them.
            int coins = PlayerData.Coins, missionA = Mission.CurrentMissionA;
            string letters = DailyTaskManager.Manager.GetCurrentProgress();
            Assert.NotEqual("", letters);

            session = Play.Restart(session);
            // Every saved item must match after the restart: the coins, one helmet, rider 1
            // equipped, the same first mission and one star in the rank. The consumable and crash
            // achievements must be counted once, the day's letters must be unchanged, and sound
            // must be at zero volume and muted.
            Assert.Equal(coins, GameData.CoinsToSpend);
            Assert.Equal(20, GameData.GemsToSpend);
            Assert.Equal(1, GameData.HelmetQuantity);
            Assert.True(CharacterData.GetDataForID(1).IsEquipped(0));
            Assert.Equal(missionA, Mission.CurrentMissionA);
            Assert.Equal(1, Mission.StarsInRank);
            Assert.Equal(1, PlayerData.GetIntSecure("AchievementBuyConsumable"));
            Assert.Equal(1, PlayerData.GetIntSecure("AchievementCrash"));
            Assert.Equal(letters, DailyTaskManager.Manager.GetCurrentProgress());
            Assert.Equal(0f, GameData.OptionSoundVolume);
            Assert.True(AudioManager.SFXMuted);
        }

        [Fact]
        public void TheAchievementsButtonAsksASignInThatNeverComes()
        {
            Session session = Play.Returning();
            // The counts are read first, and the assertions check only how they change.
            int signIns = AVGooglePlayInterface.SignInRequests, shown = AVGooglePlayInterface.AchievementsRequests;
            session.Run("click Daily");
            session.Wait(1);
            session.Run("click Achievements");
            session.Wait(1);
            // One sign-in is asked for. Because it never completes, the achievements are never
            // shown.
            Assert.Equal(signIns + 1, AVGooglePlayInterface.SignInRequests);
            Assert.Equal(shown, AVGooglePlayInterface.AchievementsRequests);
        }
    }
}
