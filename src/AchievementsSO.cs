/*
 * Holds one achievement's ID, progress and target. AddValue raises progress and reports it on the
 * EventBus to the achievements manager.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementsSO", menuName = "AchievementsSO", order = 0)]
public class AchievementsSO : ScriptableObject
{
    public string ID;
    public long value;
    public long target;
    public long targetForDesc;
    public string descKey;
    public string statKey;
    public void AddValue(long i)
    {
        // Taken before the add, so completion fires only on the crossing call: with target 10 and
        // value 9, AddValue(3) fires it and later calls do not.
        bool alreadyValidate = value >= target;
        value += i;

        if(target > 1)
        {
            EventBus<AchEventUpdate>.Trigger(new AchEventUpdate(this));
        }
        
        if(!alreadyValidate && value >= target)
        {
            EventBus<AchEventCompleted>.Trigger(new AchEventCompleted(this));
        }     
    }

}
