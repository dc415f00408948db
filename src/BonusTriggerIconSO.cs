/*
 * An asset made from the Create menu that holds an editable list of sprites.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BonusTriggerIconSO", menuName = "BonusTriggerIconSO", order = 0)]
public class BonusTriggerIconSO : ScriptableObject
{
    public List<Sprite> triggerSprite;    
}
