/*
 * Shows a bonus in three TextMeshPro labels: the name and description keys are looked up through
 * Translation, and the trigger shows its ToString text.
 */
using TMPro;
using UnityEngine;

public class BonusToolTip : MonoBehaviour
{
    [SerializeField] private TextMeshPro title;
    [SerializeField] private TextMeshPro trigger;
    [SerializeField] private TextMeshPro description;

    public void Setup(BonusSO bonusSO)
    {
        title.text = Translation.Get(bonusSO.nameKey);
        trigger.text = bonusSO.trigger.ToString();
        description.text = Translation.Get(bonusSO.descKey);
    }
}
