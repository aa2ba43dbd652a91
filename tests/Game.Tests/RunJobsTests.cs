/*
 * Plays runs from end to end through the session's commands. The tests cover the main menu
 * loading, the track built from the level data, steering and obstacles, coins and powerups,
 * boosts, helmets, revives, pausing, the high score and tutorial flows, quitting mid-run, and the
 * options. Most tests set the track to a few named tiles with Play.Track or Play.RunOn, so that
 * what the rider meets is known. RideTo then reaches a point in a tile before a swipe, and Crash
 * waits for the resurrection offer. The checks read game statics, the top of the menu stack and
 * the rendered screen text.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The jobs of a run, from the main menu to the results, played with the player's commands.
    public class RunJobsTests
    {
        /// <summary>
        /// Reads the menu on top of the manager's stack anew on each use, so it follows every
        /// transition.
        /// </summary>
        static IMenu Top { get { return NMenuManager.Manager.MenuStack.Peek(); } }

        // Runs frames until the rider's cell is the given tile and the rider is that far into it.
        static void RideTo(Session session, string tile, float timer)
        {
            // Runs at most 3000 frames; a tile not reached by then fails the test instead of
            // waiting for ever. The timer threshold lets a swipe land at a chosen point in a cell,
            // such as 0.42 into City Barrier.
            for (int i = 0; i < 3000; i++)
            {
                stCell cell = GameData.PlayerCurrentCell;
                // The cell's tile definition can be null, so it is checked before its name.
                if (cell.TileDefinition != null && cell.TileDefinition.Name == tile && GameData.PlayerTimer >= timer) return;
                session.Frames(1);
            }
            Assert.Fail("never reached " + tile);
        }

        [Fact]
        public void ANewPlayerGetsTheFirstRiderAndTheMenuLoadsItsButtons()
        {
            Session session = Play.Start("main");
            // After 60 frames the main menu is up but still loading its buttons. A new player has
            // rider 0 and wings 4 equipped.
            session.Frames(60);
            Assert.IsType<MenuMain2>(Top);
            Assert.Contains("LoadingBar: [", session.Screen());
            Assert.True(CharacterData.GetDataForID(0).IsEquipped(0));
            Assert.True(WingsData.GetDataForID(4).IsEquipped);

            // Seven more seconds finish the loading: the bar is gone and Tap To Play is shown.
            session.Wait(7);
            Assert.DoesNotContain("LoadingBar", session.Screen());
            Assert.Contains("TapToPlay", session.Screen());
        }

        [Fact]
        public void TapToPlayBuildsTheTrackFromTheLevelDataAndTheRunSpeedsUp()
        {
            Session session = Play.Returning();
            session.Run("click TapToPlay");
            // The click switches to the play menu and the playing state at once, before any wait.
            Assert.IsType<MenuPlay>(Top);
            Assert.Equal(GameState.Playing, GameData.GameState);
            session.Wait(1);
            // A cell of the track is built from a tile that the level data's City segments name.
            Assert.Contains(csGranRun.Instance.m_cells, c => c.TileDefinition != null
                && System.Array.Exists(AGSegmentManager.CitySegments, s => System.Array.Exists(s.Definitions, d => d.Name == c.TileDefinition.Name)));

            // Speed and distance are sampled here. Five seconds later both must have grown and the
            // score must be above zero. The HUD shows the score as a whole number with group
            // separators.
            float speed = GameData.PlayerRunSpeed;
            int distance = GameData.DistanceThisRun;
            session.Wait(5);
            Assert.True(GameData.PlayerRunSpeed > speed && GameData.DistanceThisRun > distance && GameData.ScoreThisRun > 0);
            Assert.Contains("ScoreText: " + ((int)GameData.ScoreThisRun).ToString("N0"), session.Screen());

            // A segment locked by its timer after use is asked for again while locked: the run goes on and takes it once it unlocks.
            session = Play.Returning();
            Play.Track("City Coins");
            // The only segment is locked for two seconds after use, so the track asks for it while
            // it is locked. Twenty seconds later the rider must still be running and more than 150
            // along.
            AGSegmentManager.CitySegments[0].TimeUntilNextAllowed = 2f;
            session.Run("click TapToPlay");
            session.Wait(20);
            Assert.Equal(PlayerState.Running, csGranRun.Instance.m_GamePlayer.currentPlayerState);
            Assert.True(GameData.DistanceThisRun > 150);
        }

        [Fact]
        public void SwipesSteerJumpAndSlideAndTheTrackGrindsBouncesAndLaunches()
        {
            Session session = Play.RunOn("City Coins");
            session.Wait(2);
            session.Run("swipe left");
            session.Frames(20);
            // A left swipe moves the rider to the left lane at x = -1.5, checked to one decimal
            // place after 20 frames.
            Assert.Equal(-1.5f, GameData.PlayerPosition.x, 1);
            session.Run("swipe up");
            session.Frames(10);
            // Ten frames after an up swipe the rider is above y = 0.5, so it is in the air.
            Assert.True(GameData.PlayerPosition.y > 0.5f);

            // The fence in City Barrier's left lane: a slide passes under it, upright the rider crashes.
            foreach (bool slide in new[] { true, false })
            {
                session = Play.RunOn("City Barrier");
                session.Wait(1);
                session.Run("swipe left");
                // The swipe down comes 0.42 into the barrier tile. Without it the rider hits the
                // fence and is dead a second later.
                RideTo(session, "City Barrier", 0.42f);
                if (slide) session.Run("swipe down");
                session.Wait(1);
                Assert.Equal(slide ? PlayerState.Running : PlayerState.Dead, csGranRun.Instance.m_GamePlayer.currentPlayerState);
            }

            session = Play.RunOn("City Grind");
            // An up swipe 0.22 into the grind tile puts the rider in the grinding state a second
            // later.
            RideTo(session, "City Grind", 0.22f);
            session.Run("swipe up");
            session.Wait(1);
            Assert.Equal(PlayerState.Grinding, csGranRun.Instance.m_GamePlayer.currentPlayerState);

            session = Play.RunOn("City Bus");
            // A left swipe halfway through the bus tile takes the rider above y = 2 a second
            // later.
            RideTo(session, "City Bus", 0.5f);
            session.Run("swipe left");
            session.Wait(1);
            Assert.True(GameData.PlayerPosition.y > 2f);

            // The mega ramp's steps take the rider up to its lip, where it takes off.
            session = Play.RunOn("Mega Ramp Start", "Mega Ramp");
            // Halfway through the ramp the rider is at least 1.5 up and in the mega ramp state; by
            // 0.9 it is flying.
            RideTo(session, "Mega Ramp", 0.5f);
            Assert.True(GameData.PlayerPosition.y >= 1.5f && csGranRun.Instance.m_GamePlayer.currentPlayerState == PlayerState.MegaRamp);
            RideTo(session, "Mega Ramp", 0.9f);
            Assert.Equal(PlayerState.Flying, csGranRun.Instance.m_GamePlayer.currentPlayerState);

            // A bollard set to loop along its nodes in the left lane moves and turns with them as the rider comes.
            session = Play.Returning();
            AGObstacleDefinition bollard = AVTileLoader.tileList()["City Bollard"].Obstacles[0];
            // The first obstacle of City Bollard is changed in the shared tile list before RunOn
            // rebuilds the cells, so the cell built from it uses these settings. It gets two
            // left-lane points 16 apart, a turn from 0 to 90 degrees, speeds of 2, and activation
            // distances of 1000 so that it starts moving well before the rider is near.
            bollard.NodeWrapMode = WrapMode.Loop;
            bollard.PositionNodes = new[] { new Vector3(-1.5f, 0f, 4f), new Vector3(-1.5f, 0f, 20f) };
            bollard.RotationNodes = new[] { Vector3.zero, new Vector3(0f, 90f, 0f) };
            bollard.MovementSpeed = bollard.RotationSpeed = 2f;
            bollard.MovementActivationDistance = bollard.RotationActivationDistance = 1000f;
            Play.RunOn(session, "City Bollard");
            RideTo(session, "City Bollard", 0.2f);
            // At 0.2 into the tile the obstacle has turned more than 1 degree about y, and the
            // rider is still running.
            Assert.True(GameData.PlayerCurrentCell.m_ObstacleList[0].m_CachedTransform.rotation.eulerAngles.y > 1f);
            Assert.Equal(PlayerState.Running, csGranRun.Instance.m_GamePlayer.currentPlayerState);
        }


        [Fact]
        public void CoinsOnTheTrackAndTheArcsAndPowerupsAreCollectedAndShownOnTheHud()
        {
            Session session = Play.RunOn("City Bollard");
            RideTo(session, "City Bollard", 0.05f);
            // Arc coins, those marked FromCurve, are counted near the start of the tile. A jump at
            // 0.4 must have taken some of them by 0.8.
            int arcCoins = GameData.PlayerCurrentCell.m_Coins.FindAll(c => c.FromCurve).Count;
            RideTo(session, "City Bollard", 0.4f);
            session.Run("swipe up");
            RideTo(session, "City Bollard", 0.8f);
            Assert.True(GameData.PlayerCurrentCell.m_Coins.FindAll(c => c.FromCurve).Count < arcCoins);
            Assert.True(GameData.CoinsCollectedOnRun > 0);
            // The HUD shows the run's coin count as a plain number.
            Assert.Contains("CoinText: " + GameData.CoinsCollectedOnRun, session.Screen());

            session = Play.RunOn("City Powerups");
            // Polls every half second, for up to 60 seconds, until a powerup shows in the HUD
            // fill. At least one of the three powerup timers must then be running.
            for (int i = 0; i < 120 && MenuPlay.PowerupFill.ActivePowerups.Count == 0; i++) session.Wait(0.5f);
            Assert.True(GameData.MagnetTimeRemaining > 0 || GameData.ScoreMultiplierTimeRemaining > 0 || GameData.DoubleJumpTimeRemaining > 0);
            Assert.NotEmpty(MenuPlay.PowerupFill.ActivePowerups);
        }

        [Fact]
        public void AnOwnedSuperBoostOrBonusBlastIsUsedInTheFirstMetres()
        {
            foreach (bool superBoost in new[] { true, false })
            {
                Session session = Play.Returning();
                // The loop runs once with one super boost owned and once with one bonus blast
                // owned. The boost runs on a coins track and the blast on a barrier track, so that
                // the rider crashes.
                PlayerData.SuperBoost = superBoost ? 1 : 0;
                PlayerData.DeathRocket = superBoost ? 0 : 1;
                Play.Track(superBoost ? "City Coins" : "City Barrier");
                session.Run("click TapToPlay");
                session.Wait(1);
                session.Run("click Powerup1.PowerupButton");
                // Pressing the button spends the single item owned, leaving both quantities at 0.
                Assert.Equal(0, GameData.SuperBoostQuantity + GameData.DeathRocketQuantity);
                // The helicopter comes for the rider; the bonus blast fires when the rider crashes.
                for (int i = 0; i < 20 && csGranRun.Instance.m_GamePlayer.currentPlayerState == PlayerState.Running; i++) session.Wait(0.5f);
                Assert.Equal(superBoost ? PlayerState.BoostHelicopter : PlayerState.DeathRocket, csGranRun.Instance.m_GamePlayer.currentPlayerState);
            }

            // Past the first metres the buttons are gone with their holder.
            Session late = Play.Returning();
            PlayerData.SuperBoost = 1;
            Play.RunOn(late, "City Coins");
            // Eight seconds in, the click finds no active button and the boost stays unspent at 1.
            late.Wait(8);
            Assert.StartsWith("no active object", late.Run("click Powerup1.PowerupButton"));
            Assert.Equal(1, GameData.SuperBoostQuantity);
        }

        // Runs until the rider is down, the resurrection offer up.
        static void Crash(Session session)
        {
            // Polls every half second, for up to 30 seconds, for the offer. It then waits one more
            // second before the caller acts on it.
            for (int i = 0; i < 60 && !(Top is MenuResurrection); i++) session.Wait(0.5f);
            Assert.IsType<MenuResurrection>(Top);
            session.Wait(1);
        }

        [Fact]
        public void AHelmetTakesACrashAndWithoutOneTheRunEndsInTheTalliedResults()
        {
            // The coins are exactly the helmet's price, so the purchase leaves none. The coins at
            // the end are then only those collected on the run.
            Session session = Play.Returning(coins: PlayerData.HelmetPrice);
            session.Run("click Shop");
            session.Wait(1);
            session.Run("click Buy Helmet");
            session.Run("key Escape");
            session.Wait(1);
            Play.RunOn(session, "City Barrier");
            session.Wait(2);
            // The double tap uses the helmet and drops it to 0. The run is still playing at 0.9
            // through the barrier tile, so that crash was taken.
            session.Run("doubletap");
            Assert.Equal(0, GameData.HelmetQuantity);
            RideTo(session, "City Barrier", 0.9f);
            Assert.Equal(GameState.Playing, GameData.GameState);

            // Without a helmet the next crash ends on the offer. Score and coins are read before
            // Escape declines it.
            Crash(session);
            int coins = GameData.CoinsCollectedOnRun, score = (int)GameData.ScoreThisRun;
            session.Run("key Escape");
            session.Run("click TapToContinue");
            session.Wait(3);
            Assert.IsType<MenuDeath>(Top);
            string screen = session.Screen();
            Assert.Contains("ScoreValue: " + score.ToString("N0"), screen);
            Assert.Contains("CoinsValue: " + coins, screen);
            Assert.Contains("DistanceValue: " + GameData.DistanceThisRun + "m", screen);
            // The results show the score with separators, the coins and the distance with "m". The
            // run's coins become the player's total and its score becomes the best.
            Assert.Equal(coins, PlayerData.Coins);
            Assert.Equal(score, (int)PlayerData.BestScore);
        }

        [Fact]
        public void TheFirstReviveIsFreeThenOneGemThenTwoAndWithoutThemTheCountdownEndsTheRun()
        {
            // The player starts with no coins and one gem.
            Session session = Play.Returning(0, 1);
            Play.RunOn(session, "City Barrier");
            Crash(session);
            // On the first crash the paid revive button isn't active; the free revive goes through
            // the tutorial button.
            Assert.StartsWith("no active object", session.Run("click ButtonSaveMe"));
            session.Run("click ButtonTutorial");
            session.Wait(1);
            Assert.Equal(GameState.Playing, GameData.GameState);

            Crash(session);
            // The second revive costs 1 gem and spends the only one the player has.
            Assert.Contains("GemsCostTextFront: 1", session.Screen());
            session.Run("click ButtonSaveMe");
            session.Wait(1);
            Assert.Equal(GameState.Playing, GameData.GameState);
            Assert.Equal(0, PlayerData.Gems);

            Crash(session);
            Assert.Contains("GemsCostTextFront: 2", session.Screen());
            // The third revive costs 2 gems. With none left the click doesn't revive, and within
            // four seconds the offer is gone and the state is death.
            session.Run("click ButtonSaveMe");
            session.Wait(4);
            Assert.IsNotType<MenuResurrection>(Top);
            Assert.Equal(GameState.Death, GameData.GameState);
        }

        [Fact]
        public void PauseStopsTheRunAndResumeCountsDownBackIntoIt()
        {
            Session session = Play.RunOn("City Coins");
            session.Wait(2);
            session.Run("key P");
            Assert.IsType<MenuPause>(Top);
            // Distance and timer are sampled at the pause. Three seconds later the state is still
            // pause and the timer hasn't moved.
            int distance = GameData.DistanceThisRun;
            float timer = GameData.PlayerTimer;
            session.Wait(3);
            Assert.Equal(GameState.Pause, GameData.GameState);
            Assert.Equal(timer, GameData.PlayerTimer);

            session.Run("click ResumeButton");
            Assert.IsType<MenuPlay>(Top);
            // Resume returns to the play menu with a countdown from 3. The countdown sound is
            // playing, and no source holds the go sound yet.
            Assert.Contains("ResumeCountdownLabel: 3", session.Screen());
            AudioSource[] sounds = AudioManager.Manager.GetComponentsInChildren<AudioSource>();
            Assert.Contains(sounds, s => s.clip == GameAudioController.Instance.Countdown && s.isPlaying);
            Assert.DoesNotContain(sounds, s => s.clip == GameAudioController.Instance.CountdownGo);
            session.Wait(3);
            Assert.Equal(GameState.Playing, GameData.GameState);
            // After the three-second countdown the run is playing again and has moved on.
            Assert.True(GameData.PlayerTimer != timer || GameData.DistanceThisRun > distance);

            // The tutorial hides an owned boost's button, and a pause in its first metres doesn't bring it back.
            Session tutorial = Play.Start("main");
            // With fresh progress the first run is the tutorial, and the player owns one boost
            // going into it.
            PlayerData.SuperBoost = 1;
            tutorial.Wait(7);
            tutorial.Run("click TapToPlay");
            tutorial.Wait(0.5f);
            tutorial.Run("key P");
            tutorial.Run("click ResumeButton");
            tutorial.Wait(2.5f);
            Assert.Equal(GameState.Playing, GameData.GameState);
            // Even after a pause within the first half second, the boost button is not active.
            Assert.StartsWith("no active object", tutorial.Run("click Powerup1.PowerupButton"));
        }

        [Fact]
        public void ANewBestShowsTheHighScoreScreenBeforeTheResults()
        {
            foreach (bool newBest in new[] { true, false })
            {
                Session session = Play.Returning();
                // A best score of 0 makes any run a new best, while 1000000 makes none.
                // LoadSavedData reads the value into the game data before the run.
                PlayerData.BestScore = newBest ? 0 : 1000000;
                GameData.LoadSavedData();
                Play.RunOn(session, "City Barrier");
                Crash(session);
                session.Run("key Escape");
                session.Wait(1);
                if (newBest)
                {
                    Assert.IsType<MenuHighScore>(Top);
                    // The high score screen shows the run's score as a plain integer without
                    // separators, unlike the results screen.
                    Assert.Contains("HighScore: " + (int)GameData.ScoreThisRun, session.Screen());
                    session.Run("click TapToContinue");
                    session.Wait(1);
                }
                Assert.IsType<MenuDeath>(Top);
            }
        }

        [Fact]
        public void TheFirstRunIsTheTutorialWithItsHintsAndFinishingItIsKept()
        {
            Session session = Play.Start("main");
            session.Wait(7);
            session.Run("click TapToPlay");
            // With fresh progress, the first run uses the tutorial sub theme.
            Assert.Equal(enCellSubTheme.Tutorial, GameData.CurrentSubTheme);
            string[] moves = { "swipe left", "swipe right", "swipe up", "swipe down" };
            string[] hints = { "Swipe Left!", "Swipe Right!", "Swipe Up To Jump!", "Swipe Down To Slide!" };
            for (int i = 0; i < moves.Length; i++)
            {
                // Each hint is waited for, up to 15 seconds, then one more second before the
                // matching swipe. The hints are expected in the order left, right, jump, slide.
                for (int t = 0; t < 30 && !session.Screen().Contains("tutorialText: " + hints[i]); t++) session.Wait(0.5f);
                session.Wait(1);
                Assert.Contains("tutorialText: " + hints[i], session.Screen());
                session.Run(moves[i]);
            }
            // The tutorial isn't marked done straight after the last move, but it must be within
            // 30 seconds.
            Assert.False(PlayerData.CompletedTutorial);
            for (int t = 0; t < 60 && !PlayerData.CompletedTutorial; t++) session.Wait(0.5f);
            Assert.True(PlayerData.CompletedTutorial);
            // After a restart the next run uses the default sub theme, which shows that finishing
            // was saved.
            Play.Restart(session).Run("click TapToPlay");
            Assert.Equal(enCellSubTheme.Default, GameData.CurrentSubTheme);
        }

        [Fact]
        public void LeavingTheGameMidRunPausesItAndSchedulesTheReminders()
        {
            Session session = Play.RunOn("City Coins");
            session.Wait(2);
            session.Run("quit");
            Assert.IsType<MenuPause>(Top);
            // Quitting mid-run pauses it and schedules ten notifications with ids below 10. Ids 20
            // and up are the weekday reminders checked next.
            Assert.Equal(10, AVAndroidInterface.Notification.Scheduled.FindAll(n => n.Id < 10).Count);
            // The weekday reminders fall on the weekdays of the next ten days (6 to 8 of them), none later.
            System.Collections.Generic.List<AVAndroidInterface.ScheduledNotification> weekdays = AVAndroidInterface.Notification.Scheduled.FindAll(n => n.Id >= 20);
            Assert.InRange(weekdays.Count, 6, 8);
            // Each weekday reminder must fall between now and 11 days ahead, that is 11 * 86400
            // seconds.
            Assert.All(weekdays, n => Assert.InRange(n.EpochSeconds - System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, 11 * 86400));
        }

        [Fact]
        public void SoundMusicAndSensitivitySetInTheOptionsAreKept()
        {
            Session session = Play.Returning();
            session.Run("click Settings");
            session.Wait(1);
            Assert.IsType<MenuOptions>(Top);
            // Sensitivity starts at 100%. One step down makes it 0.9, checked to three decimals,
            // and it shows as 90% after the restart.
            Assert.Contains("SensitivityText: 100%", session.Screen());
            session.Run("click SoundToggle");
            session.Run("click MusicToggle");
            session.Run("click SensitivityDown");
            Assert.True(AudioManager.SFXMuted && AudioManager.MusicMuted);
            Assert.Equal(0.9f, GameData.OptionSensitivity, 3);

            session = Play.Restart(session);
            Assert.True(AudioManager.SFXMuted && AudioManager.MusicMuted);
            session.Run("click Settings");
            session.Wait(1);
            Assert.Contains("SensitivityText: 90%", session.Screen());
            // After the restart, muted sound and music read back as zero volumes, so their sum is
            // 0.
            Assert.Equal(0f, GameData.OptionSoundVolume + GameData.OptionMusicVolume);
        }
    }
}
