/*
 * Keeps a game hour and a play-time minute count in static fields, advanced by a coroutine on a
 * persistent Clock object found at "/Clock". Awake resets both values, and nothing counts until
 * StartTicking is called. OnSaveData and OnLoadData round-trip the two values under the "_Clock"
 * key, hour first, so the read order must match the write order.
 */
using System;
using UnityEngine;
using System.Collections;

public class Clock : MonoBehaviour
{
    private static int playTime;

    public int StartingHour = 12;

    private static int currentHour = 0;
    private static Clock myInstance;

	public static Clock Instance
	{
        get
        {
            // Found once by the scene path and cached; it stays null if no such object or
            // component exists.
            if (myInstance == null)
            {
                GameObject g = GameObject.Find("/Clock");
                if (g != null)
                {
                    myInstance = (Clock) g.GetComponent(typeof(Clock));
                }
            }
			return myInstance;
		}
	}
	
	private void Awake()
    {
        DontDestroyOnLoad(this);

        // Runs for each Clock that wakes, resetting the shared statics for every caller.
        playTime = 0;
        currentHour = StartingHour;
    }

    public void StartTicking()
    {
        // Stopping first keeps repeated calls from running two Tick loops that would double the
        // count.
        StopAllCoroutines();
        StartCoroutine(Tick());
    }

	private IEnumerator Tick()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(60.0f);

            // Every 60-second wait adds one minute of play time, but the hour advances only when
            // the game is not paused, wrapping from 23 to 0.
            playTime++;

            if (!Game.Paused)
            {
                currentHour++;
                if (currentHour >= 24)
                {
                    currentHour = 0;
                }
            }
        }
    }

	public void OnSaveData()
	{
        ByteStream bytes = new ByteStream();
        bytes.WriteInt(currentHour);
        bytes.WriteInt(playTime);

		Game.SetObjectData("_Clock", bytes.ToArray());
	}
	
	public void OnLoadData()
	{
        int dataLength;
        byte[] data;
        // With no saved block, the current values are kept.
        if (Game.GetObjectData(null, "_Clock", out dataLength, out data))
        {
            ByteStream bytes = new ByteStream(data);
            currentHour = bytes.ReadInt();
            playTime = bytes.ReadInt();
        }
	}

    public static string GetPlayTime()
    {
        // Example: 1530 minutes gives "1d 1h 30m"; 90 minutes gives "1h 30m".
        TimeSpan ts = TimeSpan.FromMinutes(playTime);
        if (ts.Days > 0)
        {
            return string.Format("{0}d {1}h {2}m", ts.Days, ts.Hours, ts.Minutes);
        }

        return string.Format("{0}h {1}m", ts.Hours, ts.Minutes);
    }

    public static int GetPlayTimeMinutes()
    {
        return playTime;
    }

    public static int GetHour()
    {
        return currentHour;
    }

    public static int ConvertSecondsToFrames(float seconds)
    {
        return (int)(seconds * Settings.FrameRate);
    }

    public static float FrameMultiplier
    {
        get
        {
            // At 30 fps or lower this is 1; at 60 fps it is 0.5, which scales per-frame amounts
            // back to a 30 fps baseline.
            if (Settings.FrameRate <= 30)
            {
                return 1.0f;
            }
            return 30.0f / Settings.FrameRate;
        }
    }
}
