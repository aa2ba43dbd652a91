/*
 * Counts down the timed powerups held in GameData each frame and applies any pickup the player
 * overlaps in the current cell. Start must run first, because it stores the helmet, jetpack and
 * particle references that both update methods use. UpdatePowerUpCollisions sets each timer from a
 * PlayerData length table indexed by the upgrade level; UpdatePowerups decreases the timers, hides
 * visuals as they expire and resets multipliers to 1 once they run out.
 */
using UnityEngine;

public class PlayerPowerups
{
    HelmetController helmetController;
    JetpackController jetpackController;
    /// <summary>
    /// Set when a jetpack pickup is collected; UpdatePowerups clears it on the first frame after
    /// the double-jump timer has run out.
    /// </summary>
    public bool CanDoubleJump;
    ParticleSystem multiplierParticles;

    public PlayerPowerups()
    {
    }

    public void Start(HelmetController helmetController, JetpackController jetpackController, ParticleSystem multiplierParticles)
    {
        this.multiplierParticles = multiplierParticles;
        // The particles start stopped; UpdatePowerups plays them only while a score multiplier is
        // active.
        this.multiplierParticles.Stop();
        this.helmetController = helmetController;
        this.jetpackController = jetpackController;
        CanDoubleJump = false;
    }

    public void UpdatePowerups(float dT)
    {
        if (GameData.MagnetTimeRemaining > 0)
        {
            GameData.MagnetTimeRemaining -= dT;
            // The helmet is hidden only on the frame the timer crosses zero, since afterwards the
            // outer check fails.
            if (GameData.MagnetTimeRemaining <= 0)
            {
                helmetController.HideMagnetHelmet();
                GameAudioController.PlayMagnetOff();
            }
        }
        if (GameData.CoinMultiplierTimeRemaining > 0)
        {
            GameData.CoinMultiplierTimeRemaining -= dT;
        }
        else
        {
            // While no coin timer is running, the multiplier is forced back to 1 every frame.
            GameData.CoinMultiplier = 1;
        }
        if (GameData.ScoreMultiplierTimeRemaining > 0)
        {
            GameData.ScoreMultiplierTimeRemaining -= dT;
            if (!multiplierParticles.isPlaying)
            {
                multiplierParticles.Play();
            }
        }
        else
        {
            // While no score timer is running, both multipliers are reset and the UI is refreshed
            // every frame.
            GameData.ScoreMultiplier = 1;
            GameData.PickupMultipier = 1;
            NMenuManager.Manager.UpdateMultiplier();
            if (multiplierParticles.isPlaying)
            {
                multiplierParticles.Stop();
            }
        }


        if (GameData.DoubleJumpTimeRemaining > 0)
        {
            GameData.DoubleJumpTimeRemaining -= dT;
            // For example with 0.01 left and dT 0.02, the timer reaches -0.01 and the jetpack
            // hides; on the next frame the else branch clears CanDoubleJump.
            if (GameData.DoubleJumpTimeRemaining <= 0)
            {
                jetpackController.HideJetpack();
            }
        }
        else
        {
            CanDoubleJump = false;
        }
    }

    public void UpdatePowerUpCollisions(Vector3 playerPosition)
    {
        if (GameData.PlayerCurrentCell.PowerUps.Count == 0)
        {
            return;
        }
        // Iterates backwards so that RemoveAt(i) does not shift elements that have not been
        // visited yet.
        for (int i = GameData.PlayerCurrentCell.PowerUps.Count - 1; i >= 0; i-- )
        {
            Vector3 powerUpPosition = GameData.PlayerCurrentCell.PowerUps[i].mesh.transform.position;
            // The pickup box is 1 unit either way on x and z and 2 units on y.
            if (Mathf.Abs(playerPosition.x - powerUpPosition.x) < 1.0f && Mathf.Abs(playerPosition.z - powerUpPosition.z) < 1.0f && Mathf.Abs(playerPosition.y - powerUpPosition.y) < 2.0f)
            {
                // POWERUP GET!!
                switch (GameData.PlayerCurrentCell.PowerUps[i].type)
                {
                    case PowerUpType.ChristmasPresent:
                        GameAudioController.PlayMysteryCardPickup();
                        // The token that makes CanReceive turn false is also the one that unlocks
                        // Santa.
                        if (SantaToken.Instance.CanReceive)
                        {
                            SantaToken.Instance.CurrentTokens++;
                            if (!SantaToken.Instance.CanReceive)
                            {
                                GameData.UnlockedSanta = true;
                            }
                        }
                        break;
                    case PowerUpType.MysteryBox:
                        GameData.GotMysteryBoxThisRun = true;
                        GameAudioController.PlayMysteryCardPickup();
                        break;
                    case PowerUpType.Magnet:
                        // The duration comes from the table entry for the current upgrade level.
                        GameData.MagnetTimeRemaining = PlayerData.MagnetLengths[GameData.MagnetLevel];
                        NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.Magnet, GameData.MagnetTimeRemaining);
                        helmetController.ShowMagnetHelmet();
                        GameAudioController.PlayMagnetOn();
                        GameAudioController.PlayPowerupPickup();
                        Mission.AddProgressToMissions(MissionType.PickUpPowerup, 1.0f);
                        PlayerData.PickedUpMagnet = true;
                        // When the local count of different powerups used is already 3, this
                        // pickup completes the use-all-powerups achievement and records 4.
                        if (PlayerData.LocalNumDiffPowerupsUsed == 3)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UseAllPowerups, 1.0f);
                            PlayerData.NumDiffPowerupsUsed = 4;
                        }
                        break;
                    case PowerUpType.DailyTaskLetter:
                        DailyTaskManager.Manager.AwardLetter();
                        GameAudioController.PlayPickupLetter();
                        break;
                    case PowerUpType.ScoreMultiplier:
                        GameData.ScoreMultiplierTimeRemaining = PlayerData.ScoreDoublerLengths[GameData.ScoreDoublerLevel];
                        NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.ScoreMultiplier, GameData.ScoreMultiplierTimeRemaining);
                        // The pickup multiplier stays at 2 until UpdatePowerups sees the score
                        // timer expire.
                        GameData.PickupMultipier = 2;
                        NMenuManager.Manager.UpdateMultiplier();
                        GameAudioController.PlayPowerupPickup();
                        Mission.AddProgressToMissions(MissionType.PickUpPowerup, 1.0f);
                        if (!multiplierParticles.isPlaying)
                        {
                            multiplierParticles.Play();
                        }
                        PlayerData.PickedUpScoreMultiplier = true;
                        if (PlayerData.LocalNumDiffPowerupsUsed == 3)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UseAllPowerups, 1.0f);
                            PlayerData.NumDiffPowerupsUsed = 4;
                        }
                        break;
                    case PowerUpType.DoubleJump:
                        GameData.DoubleJumpTimeRemaining = PlayerData.DoubleJumpLengths[GameData.DoubleJumpLevel];
                        NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.DoubleJump, GameData.DoubleJumpTimeRemaining);
                        jetpackController.ShowJetpack();
                        CanDoubleJump = true;
                        GameAudioController.PlayPowerupPickup();
                        Mission.AddProgressToMissions(MissionType.PickUpPowerup, 1.0f);
                        PlayerData.PickedUpJetpack = true;
                        if (PlayerData.LocalNumDiffPowerupsUsed == 3)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UseAllPowerups, 1.0f);
                            PlayerData.NumDiffPowerupsUsed = 4;
                        }
                        break;
                    default:
                        break;
                }
                // Counted for every overlap, including types handled by the default case.
                GameData.PowerupsCollected++;
                if (GameData.PlayerCurrentCell.PowerUps[i] != null)
                {
                    // The mesh goes back to the pool before the entry is nulled and removed from
                    // the cell's list.
                    PoolingManager.Recycle(GameData.PlayerCurrentCell.PowerUps[i].mesh);
                    GameData.PlayerCurrentCell.PowerUps[i] = null;
                    GameData.PlayerCurrentCell.PowerUps.RemoveAt(i);
                }
            }
        }
    }
}
