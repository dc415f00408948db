/*
 * Maps each bonus effect type to a pool of its prefab, built in Start from each prefab's own
 * Effect.effectType. ThrowEffect takes an effect from the matching pool, moves it to the given
 * position, sets its value, passes the value to SoundManager and plays it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    // Type -> effect
    [SerializeField] private List<GameObject> effectPrefab;
    private Dictionary<BonusSO.EffectType, Pool<Effect>> poolDict;

    void Start()
    {
        poolDict = new Dictionary<BonusSO.EffectType, Pool<Effect>>();
        for (int i = 0; i < effectPrefab.Count; i++)
        {
            // Each prefab needs an Effect component. Two prefabs with the same effectType make
            // Dictionary.Add throw.
            poolDict.Add(effectPrefab[i].GetComponent<Effect>().effectType, new Pool<Effect>(effectPrefab[i], 2, transform, true));
        }
    }

    public void ThrowEffect(BonusSO.EffectType et, Vector3 pos, float value = 0f)
    {
        // A type with no prefab does nothing.
        if (poolDict.TryGetValue(et, out Pool<Effect> pool))
        {
            Effect ef = pool.GetFree();
            ef.transform.position = pos;


            // Setup runs before Play so the label text is already set when the effect shows.
            ef.Setup(value);
            SoundManager.Instance.SetLetterPoints(value); 
            ef.Play();
        }
    }
}
