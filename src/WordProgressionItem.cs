/*
 * Shows a word on a tag, may play the tag sound, tilts it up to 3 degrees either way and pops it
 * in from zero scale.
 */
using DG.Tweening;
using FMODUnity;
using TMPro;
using UnityEngine;

public class WordProgressionItem : MonoBehaviour
{
    [SerializeField] private TextMeshPro wordTMP;

    public void Setup(string word, bool playsound)
    {
        wordTMP.text = word;
        if (playsound)
            RuntimeManager.PlayOneShot(SoundManager.Instance.wordTag, Vector3.zero);
        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-3f, 3f));
        transform.DOScale(1, 0.15f).From(Vector3.zero).SetEase(Ease.OutElastic);
    }
}
