/*
 * Base for bonus effects: Setup takes a value, and Play runs the effect. soberMode reads the
 * chill-mode option.
 */
using UnityEngine;

public abstract class Effect : MonoBehaviour
{
    public BonusSO.EffectType effectType;

    protected bool soberMode => GameManager.instance.options.chillMode;
    
    public abstract void Play();
    
    public abstract void Setup(float value);



}
