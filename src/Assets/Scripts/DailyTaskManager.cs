using System;
using UnityEngine;

// The word of the day: its letters are picked up in runs, one on the track at a time; spelling it wins the day's prize,
// and each day done in a row wins the next prize of PlayerData.DailyRewards. A new word comes at midnight.
public class DailyTaskManager
{
    private static readonly string[] Words = { "BIKE", "JUMP", "RAMP", "GRIND", "STUNT", "WHEEL", "TRICK" };

    private static DailyTaskManager m_Manager;

    private PowerUpObject m_Letter;

    // Made on first use, with today's word.
    private DailyTaskManager()
    {
        CheckForWordReset();
    }

    public static DailyTaskManager Manager
    {
        get
        {
            if (m_Manager == null)
            {
                m_Manager = new DailyTaskManager();
            }
            return m_Manager;
        }
    }

    public bool WordAvailable
    {
        get { return Get("Letters") < GetCurrentWord().Length; }
    }

    public string GetCurrentWord()
    {
        return Words[Get("Day") % Words.Length];
    }

    public string GetCurrentProgress()
    {
        return GetCurrentWord().Substring(0, Get("Letters"));
    }

    // Where today's prize is in PlayerData.DailyRewards.
    public int GetDaysCompleted()
    {
        return WordAvailable ? Get("DaysDone") : Get("DaysDone") - 1;
    }

    // Days done in a row, today's included.
    public int GetDaysCompletedIncludingToday()
    {
        return Get("DaysDone");
    }

    // On a new day: a new word; a day missed, or every prize won, starts the row again.
    public void CheckForWordReset()
    {
        int today = Today();
        if (Get("Day") == today)
        {
            return;
        }
        Set("Day", today);
        Set("Letters", 0);
        if (Get("LastDoneDay") < today - 1 || Get("DaysDone") >= PlayerData.DailyRewards.Length)
        {
            Set("DaysDone", 0);
        }
    }

    public void Save()
    {
        PlayerData.SaveAll();
    }

    public void SpawnLetter(stCell cell, Vector3 pos)
    {
        if (m_Letter != null)
        {
            return;
        }
        GameObject letter = (GameObject)Resources.Load("Powerups/Letter");
        m_Letter = new PowerUpObject(PoolingManager.Create(letter, pos, Quaternion.identity), PowerUpType.DailyTaskLetter);
        cell.PowerUps.Add(m_Letter);
    }

    public void KillLetter()
    {
        m_Letter = null;
    }

    public void AwardLetter()
    {
        m_Letter = null;
        Set("Letters", Get("Letters") + 1);
        NMenuManager.Manager.SendLetterNotification();
        if (WordAvailable)
        {
            return;
        }
        Set("DaysDone", Get("DaysDone") + 1);
        Set("LastDoneDay", Today());
        int prize = PlayerData.DailyRewards[GetDaysCompleted()];
        if (prize >= 0)
        {
            GameData.CoinsToSpend += prize;
            PlayerData.Coins = GameData.CoinsToSpend;
        }
        else
        {
            GameData.GemsToSpend -= prize;
            PlayerData.Gems = GameData.GemsToSpend;
        }
    }

    private static int Today()
    {
        return (DateTime.Today - DateTime.MinValue).Days;
    }

    private static int Get(string key)
    {
        return PlayerData.GetIntSecure("DailyTask" + key);
    }

    private static void Set(string key, int value)
    {
        PlayerData.SetIntSecure("DailyTask" + key, value);
    }
}
