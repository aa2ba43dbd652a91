using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CharacterUnlockTests
    {
        [Fact]
        public void TheHundredthPresentUnlocksSantaAndTheRunEndsOnTheUnlockScreen()
        {
            Session session = Play.RunOn("City Grind", "City Bollard");
            SantaToken.Instance.CurrentTokens = SantaToken.Instance.MaxTokens - 1;
            session.Run("swipe left");
            // The 60 * 60 frame bound keeps the loop finite if the unlock never happens, and the
            // asserts then fail instead of the test hanging.
            for (int i = 0; i < 60 * 60 && !GameData.UnlockedSanta; i++) session.Frames(1);
            // One token short of the maximum, so the next token picked up is the one that unlocks
            // Santa.
            Assert.False(SantaToken.Instance.CanReceive);

            session.Run("swipe right");
            for (int i = 0; i < 60 * 20 && !(NMenuManager.Manager.MenuStack.Peek() is MenuResurrection); i++) session.Frames(1);
            session.Wait(1);
            session.Run("key Escape");
            session.Wait(1);
            Assert.IsType<MenuCardCharacterUnlock>(NMenuManager.Manager.MenuStack.Peek());
            // The screen shows Santa himself.
            Assert.Equal("FordGT2(Clone)", ((MenuCardCharacterUnlock)NMenuManager.Manager.MenuStack.Peek()).CharacterHolder.transform.GetChild(0).name);

            session.Run("click TapToContinue");
            // Tapping through the unlock card clears the flag that raised it, and the high-score
            // menu follows.
            Assert.False(GameData.UnlockedSanta);
            Assert.IsType<MenuHighScore>(NMenuManager.Manager.MenuStack.Peek());
        }
    }
}
