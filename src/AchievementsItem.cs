/*
 * Shows one achievement row: the translated description filled in with targetForDesc, and a check
 * box that appears once value reaches target.
 */
using TMPro;
using UnityEngine;

public class AchievementsItem : MonoBehaviour
{
    [SerializeField] private TextMeshPro textMeshPro;
    [SerializeField] private GameObject checkBox;
   
    public void Setup(AchievementsSO sO)
    {
        textMeshPro.text = string.Format(Translation.Get(sO.descKey), sO.targetForDesc.ToString("N0"));
        checkBox.SetActive(sO.value >= sO.target);
    }
}
