using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Repeatable random numbers: a fixed list of 5000 values from the seed, read in order from a saved
/// index.
/// </summary>
public class MyRandom
{
    #region FakeRandom
    static List<float> floats;
    static int index = -1;
    static string theSeed;

    public static string GetSeed => theSeed;
    public static int GetIndex => index;
    public static void Init(string seed, int _i = 0)
    {
        floats = new List<float>();
        index = _i;
        theSeed = seed;
        // A hash of the seed's characters, so the same seed string gives the same list on every
        // run (string.GetHashCode differs from one process to the next).
        int hash = 17;
        foreach (char c in seed) hash = unchecked(hash * 31 + c);
        Random.InitState(hash);
        for (int i = 0; i < 5000; i++)
        {
            floats.Add(Random.Range(0f, 1f));
        }
    }
    public static float Range(float min, float max)
    {
        // If Init was never called, the first use sets up with an empty seed.
        if (index < 0)
        {
            Init("", 0);
        }
        // The index wraps, so the sequence repeats after 5000 draws.
        var f = Mathf.Lerp(min, max, floats[index % floats.Count]);
        index++;
        return f;
    }
    public static int Range(int minInclusive, int maxExclusive)
    {
        if (index < 0)
        {
            Init("", 0);
        }
        var f = floats[index % floats.Count];
        // The cap keeps the result below maxExclusive, e.g. Range(0, 6) at 0.999 gives
        // floor(5.994) = 5.
        f = Mathf.Min(f, 0.999f);
        var a = Mathf.FloorToInt(Mathf.Lerp(minInclusive, maxExclusive, f));
        index++;
        return a;
    }
    #endregion
}
