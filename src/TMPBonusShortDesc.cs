/*
 * Shows a bonus's short description and rewrites it whenever the bonus reports a value change,
 * until the object is destroyed.
 */
using UnityEngine;
using TMPro;

public class TMPBonusShortDesc : MonoBehaviour
{
    [SerializeField] private TextMeshPro textMeshPro;
    private BonusSO _bonusSO;

    public void Setup(BonusSO bonusSO)
    {
        _bonusSO = bonusSO;
        Refresh(_bonusSO.value);
        _bonusSO.OnValueChange += Refresh;
    }

    private void OnDestroy()
    {
        _bonusSO.OnValueChange -= Refresh;
    }

    private void Refresh(float value)
    {
        // The new value itself is ignored; the text is re-read from coockedShortDesc.
        textMeshPro.text = _bonusSO.coockedShortDesc;
    }

    [ContextMenu("show")]
    public void Show(float delay = 0f)
    {
        gameObject.SetActive(true);
    }

    [ContextMenu("Hide")]
    public void Hide(float delay = 0f)
    {
        gameObject.SetActive(false);
    }

    public void InstantHide()
    {
        gameObject.SetActive(false);
    }
}
