/*
 * Unless chill mode is on, plays the larger burst when points times multiplier reaches the round
 * target and the normal one otherwise.
 */
using UnityEngine;

public class MegaParticle : MonoBehaviour
{
    [SerializeField] private ParticleSystem psClassic;
    [SerializeField] private ParticleSystem psMega;

    PartyData pd { get { return GameManager.instance.partyData; } }

    public void Play()
    {
        if (GameManager.instance.options.chillMode)
        {
            return;
        }
        
        // For example, 50 points * 4 mult = 200 against a target of 200 plays the mega burst.
        if (pd.point * pd.mult >= pd.RoundTarget)
        {
            psMega.Play();
        }
        else
        {
            psClassic.Play();
        }
    }
}
