using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests {
    // Left out of the build until GameData (and with it Mission, NMenuManager and DailyTaskManager) joins it.
    public class MissionAndShopTests {
        // Fresh progress loaded as the game loads it, and the menu manager with the play menu and the game's audio,
        // their unset references blank as the scene loader leaves them.
        static NMenuManager MenuManager() {
            Play.FreshProgress();
            GameData.LoadSavedData();
            PlayerLoop.Reset();
            Blanks.BlankableComponent = t => t.Assembly == typeof(Object).Assembly || Host.Scenes.IsKitComponent(t);
            Component<GameAudioController>();
            Component<MenuPlay>();
            return Component<NMenuManager>();
        }

        static T Component<T>() where T : MonoBehaviour {
            T component = new GameObject(typeof(T).Name).AddComponent<T>();
            Blanks.FillUnsetReferences(component);
            return component;
        }

        [Fact]
        public void CompletedMissionsRankUpWithCoinsAndAMultiplier() {
            MenuManager();
            Mission.LoadAll();
            Mission.UpdateCurrentMissionSet();
            Mission[] current = { Mission.OneStarMissions[Mission.CurrentMissionA], Mission.OneStarMissions[Mission.CurrentMissionB], Mission.OneStarMissions[Mission.CurrentMissionC] };

            foreach (Mission mission in current) Mission.AddProgressToMissions(mission.Type, mission.Goal);
            Assert.All(current, mission => Assert.True(mission.IsComplete));

            Mission.UpdateCurrentMissionSet();
            Assert.Equal(1, Mission.CurrentRank);
            Assert.Equal(1, Mission.CurrentMultiplier);
            Assert.Equal(Mission.Ranks[0].CoinReward, PlayerData.Coins);
        }

        [Fact]
        public void ACharacterIsBoughtWithCoinsAndNothingWhenCoinsAreShort() {
            NMenuManager manager = MenuManager();
            CharacterData corey = CharacterData.GetDataForID(1);
            PlayerData.Coins = corey.Price[0] + 1000;

            Assert.Equal(NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD, manager.CanSpendAmountAndPurchase(corey.Price[0]));
            corey.UnlockAndSelect(0);
            Assert.True(corey.IsUnlocked(0));
            Assert.Equal(1, PlayerData.CharacterSelected);
            Assert.Equal(1000, PlayerData.Coins);

            Assert.Equal(NMenuManager.PurchaseResult.NO_CURRENCY, manager.CanSpendAmountAndPurchase(CharacterData.GetDataForID(3).Price[0]));
            Assert.Equal(1000, PlayerData.Coins);
        }

        [Fact]
        public void TheWordOfTheDaysLettersSurviveARestartAndSpellingItPaysTheDaysPrize() {
            MenuManager();
            DailyTaskManager daily = DailyTaskManager.Manager;
            string word = daily.GetCurrentWord();
            daily.AwardLetter();
            daily.AwardLetter();
            daily.Save();

            PlayerPrefs.Reload();
            Assert.Equal(word.Substring(0, 2), DailyTaskManager.Manager.GetCurrentProgress());

            while (daily.WordAvailable) daily.AwardLetter();
            Assert.Equal(1, daily.GetDaysCompleted2());
            Assert.Equal(PlayerData.DailyRewards[0], PlayerData.Coins);
        }
    }
}
