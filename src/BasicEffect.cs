/*
 * Plays a particle burst for a bonus unless sober mode is on, then plays a sound chosen by
 * effectType. In every mode it turns its GameObject off 0.8 seconds later.
 */
using FMODUnity;
using UnityEngine;

public class BasicEffect : Effect
{
    [SerializeField] private ParticleSystem ps;

    public override void Play()
    {
        if (!soberMode)
        {
            ps.Play();
        }
        
        // Close is scheduled outside the sober check, so the object deactivates even when no
        // particles played.
        Invoke(nameof(Close), 0.8f);
        
        PlaySound();
    }

    private void PlaySound()
    {
        // Effect types other than these three play no sound.
        switch (effectType)
        {
            case BonusSO.EffectType.BASIC:
                Debug.Log("BASIC");
                RuntimeManager.PlayOneShot(SoundManager.Instance.countBonus);
                break;
            case BonusSO.EffectType.ENERGY:
                Debug.Log("ENERGY");
                SoundManager.Instance.CountEnergySound();
                break;
            case BonusSO.EffectType.REROLL:
                Debug.Log("REROLL");
                SoundManager.Instance.CountRerollSound();
                break;
        }
    }

    void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The value is ignored, because this effect shows no number.
    /// </summary>
    public override void Setup(float value)
    {
    }
}
