using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class ProgressTests {
        [Fact]
        public void CoinsOwnedCharactersSettingsAndAchievementsSurviveARestart() {
            Play.FreshProgress();
            Achievements.LoadAll();
            PlayerData.Coins = 1200;
            PlayerData.CompletedTutorial = true;
            PlayerData.Music = 0;
            CharacterData.GetDataForID(1).UnlockAndSelect(0);
            Achievements.AddProgressToAchievements(AchievementType.Jump, 3);
            Achievements.SaveAll();
            PlayerData.SaveAll();

            PlayerPrefs.Reload();
            Achievements.LoadAll();
            Achievements.AddProgressToAchievements(AchievementType.Jump, 1);
            Achievements.SaveAll();

            Assert.Equal(1200, PlayerData.Coins);
            Assert.True(PlayerData.CompletedTutorial);
            Assert.Equal(0f, PlayerData.Music);
            Assert.True(CharacterData.GetDataForID(1).IsEquipped(0));
            Assert.True(CharacterData.GetDataForID(1).IsUnlocked(0));
            Assert.False(CharacterData.GetDataForID(2).IsUnlocked(0));
            Assert.Equal(4, PlayerData.GetIntSecure("AchievementJump"));
        }
    }
}
