using System;
using System.Collections.Generic;

public static class Utils
{
    /// <summary>
    /// A countdown in seconds as "mm:ss", or "hh:mm:ss" from an hour up, rounded up to the whole
    /// second, so it reads 00:00 only when the time is over.
    /// </summary>
    public static string GetFormatTime(float seconds)
    {
        int time = Math.Max(0, (int)Math.Ceiling(seconds));
        if (time >= 3600)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time / 60 % 60, time % 60);
        }
        return string.Format("{0:00}:{1:00}", time / 60, time % 60);
    }

    /// <summary>
    /// The total experience at which a player of this level goes up one: 100 for level 1, 300 for
    /// level 2, 600 for level 3, each level 100 more than the one before.
    /// </summary>
    public static int GetNextLevelExp(int level)
    {
        return 50 * level * (level + 1);
    }

    /// <summary>
    /// A shuffled copy; the list itself is left as it is.
    /// </summary>
    public static List<T> GetRandomList<T>(List<T> list)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }

    /// <summary>
    /// A trial of balls, pins or lanes is on offer while some item of that catalogue is not owned.
    /// </summary>
    public static bool GetTrialBallStatus()
    {
        return SomeNotOwned(ProductConfig.balls.Count, i => GameDataManger.GetBallStatus(i).status);
    }

    public static bool GetTrialPinStatus()
    {
        return SomeNotOwned(ProductConfig.pins.Count, i => GameDataManger.GetPinStatus(i).status);
    }

    public static bool GetTrialLaneStatus()
    {
        return SomeNotOwned(ProductConfig.lanes.Count, i => GameDataManger.GetLaneStatus(i).status);
    }

    private static bool SomeNotOwned(int count, Func<int, int> status)
    {
        for (int i = 0; i < count; i++)
        {
            if (status(i) != 1)
            {
                return true;
            }
        }
        return false;
    }

    public static void ShowAd()
    {
        FunctionInterface.ShowInterstitial();
    }
}
