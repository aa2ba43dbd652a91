/*
 * Fills the day's word to one letter short, then runs a Powerups level until the last letter
 * comes. It checks the word is complete, the day counts as done and the coins equal the first
 * daily reward. It then relaunches the main scene, opens the daily-task menu and reads its screen
 * text for the prize, a countdown and the completion tick.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DailyTaskTests
    {
        [Fact]
        public void TheLastLetterPickedUpInARunPaysTheDaysPrizeAndTheMenuShowsTheWordAndTheCountdown()
        {
            Session session = Play.RunOn("City Powerups");
            DailyTaskManager daily = DailyTaskManager.Manager;
            string word = daily.GetCurrentWord();
            // All but the last letter picked up earlier today.
            while (daily.GetCurrentProgress().Length < word.Length - 1) daily.AwardLetter();

            // Waits while WordAvailable stays true, at most 60 * 20 frames; the asserts below show
            // whether the letter arrived.
            for (int i = 0; i < 60 * 20 && daily.WordAvailable; i++) session.Frames(1);
            Assert.Equal(word, daily.GetCurrentProgress());
            Assert.Equal(1, daily.GetDaysCompletedIncludingToday());
            // One completed day pays the first entry of DailyRewards.
            Assert.Equal(PlayerData.DailyRewards[0], PlayerData.Coins);

            session = Play.Launch("main");
            session.Wait(7);
            session.Run("click Daily");
            session.Wait(1);
            session.Run("click DailyTask");
            session.Wait(1);
            Assert.IsType<MenuDailyTask>(NMenuManager.Manager.MenuStack.Peek());
            string screen = session.Screen();
            // The day's word is done: its holder gives way to the day's tick.
            Assert.DoesNotContain("WOD: ", screen);
            Assert.Contains("Prize: WIN " + PlayerData.DailyRewards[0], screen);
            // By this pattern the hours run 00 to 29, then minutes and seconds 00 to 59, as
            // hh:mm:ss.
            Assert.Matches("TimeRemainingLabel: [0-2][0-9]:[0-5][0-9]:[0-5][0-9]", screen);
            Assert.True(Object.FindObjectOfType<MenuDailyTask>().TaskPanels[0].CompleteTick.activeSelf);
        }
    }
}
