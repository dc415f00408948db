/*
 * Pressing Space wraps the shown text in a rainbow tag through Text Animator. After half a second,
 * a DOTween sequence puts back the text read at that press.
 */
using TMPro;
using Febucci.UI;
using DG.Tweening;
using UnityEngine;

public class TestTextAnim : MonoBehaviour
{
    [SerializeField] private TextMeshPro textMeshPro;
    [SerializeField] private TextAnimator_TMP textAnimator_TMP;

    string baseTxt;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Anim();
        }
    }

    void Anim()
    {
        baseTxt = textMeshPro.text;
        textAnimator_TMP.SetText("<rainb>" + baseTxt + "</rainb>");
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() => {textAnimator_TMP.SetText(baseTxt);});
        sequence.Play();
    }
}
