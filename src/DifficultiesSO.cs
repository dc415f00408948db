/*
 * Tuning for one difficulty level, covering score target and multiplier, rounds, per-round energy
 * and rerolls, and tutorial flags, which can be converted to and from JSON text.
 */
using Febucci.UI.Examples;
using UnityEngine;
[CreateAssetMenu(fileName = "DifficultiesSO", menuName = "DifficultiesSO", order = 0)]
public class DifficultiesSO : ScriptableObject
{
    public int baseScoreTarget = 60;
    public float baseScoreMult = 1.9f;
    public int numberOfRound = 10;
    public int startEnergy = 2;
    public int startReroll = 1;
    public int energyPerRound = 2;
    public int rerollPerRound = 1;
    public string difficultyNameKey;
    public bool launchTuto;
    public bool tutoletter;
    public bool allowEndless = true;

    public string SaveToString()
    {
        return JsonUtility.ToJson(this, false);
    }

    public void LoadFromString(string loadingString)
    {
        // FromJsonOverwrite assigns only the fields found in the string, so any field missing from
        // it keeps this asset's current value.
        JsonUtility.FromJsonOverwrite(loadingString, this);
    }
}
