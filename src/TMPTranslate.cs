/*
 * Shows the translation of a key in the attached TextMeshPro text, re-applying it on enable, on
 * each TranslateRefresh event while enabled, and on key change.
 */
using TMPro;
using UnityEngine;


[RequireComponent(typeof(TMP_Text))]
public class TMPTranslate : MonoBehaviour
{
    [SerializeField] string key = null;
    TMP_Text tmp;

    void OnEnable()
    {
        tmp = GetComponent<TMP_Text>();
        EventBus<TranslateRefresh>.Subscribe(Translate);
        Translate();
    }

    void OnDisable()
    {
        EventBus<TranslateRefresh>.Unsubscribe(Translate);
    }

    public void ChangeKey(string k)
    {
        key = k;
        Translate();
    }

    void Translate(TranslateRefresh tr) => Translate();

    void Translate()
    {
        // tmp is set only in OnEnable, so a key changed before then is kept and shown at the next
        // enable.
        if (tmp != null)
        {
            tmp.text = Translation.Get(key);
        }
    }

    [ContextMenu("Translate")]
    void EditorTranslate()
    {
        GetComponent<TMP_Text>().text = Translation.Get(key);
    }
}
