/*
 * Draws one letter tile and animates its bonuses. Setup copies the glyph, points and bonus style
 * onto two text meshes and sets color and shader flags on the tile's material. When registering,
 * it makes this tile the only handler of the letter's five bonus callbacks, and OnDisable detaches
 * them again. ActivateBonus wobbles the tile and throws a particle effect, while
 * ImproveLetterPoint flashes the tile and refreshes its points. Font changes from the event bus
 * apply from Awake until OnDestroy.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

public class LetterVisual : MonoBehaviour
{
    [SerializeField] TextMeshPro valueTMP, letterTMP;
    [SerializeField] MeshRenderer meshRenderer;

    [SerializeField] Color defaultColor, improvedColor, specialColor;
    LetterData _letter;

    bool bonusRegister = false;
    Color baseColor, outlineColor;

    private void Awake()
    {
        EventBus<ChangeFontEvent>.Subscribe(OnChangeFont);
    }

    private void OnDestroy()
    {
        EventBus<ChangeFontEvent>.Unsubscribe(OnChangeFont);
    }

    void OnChangeFont(ChangeFontEvent cfe)
    {
        letterTMP.font = cfe.fontAsset;
        letterTMP.SetAllDirty();
    }

    /// <summary>
    /// With registerBonus false the tile never hooks the bonus callbacks, and OnDisable then leaves
    /// them alone. overrideTooltip marks a preview whose owner fills the tooltip (the bag): it only
    /// shows the tile and, like registerBonus false, leaves the playing tile's callbacks in place.
    /// </summary>
    public void Setup(LetterData letter, bool registerBonus = true, bool overrideTooltip = false)
    {
        _letter = letter;
        letterTMP.font = GameManager.instance.options.letterFont;
        letterTMP.text = letter.GetLetter();
        valueTMP.text = letter.points.ToString();
        // Bonus values not listed in the switch, such as SPECIALEXCLAMATION, keep this plain
        // upper-case style.
        letterTMP.fontStyle = FontStyles.UpperCase;
        bool hasBonus = false;
        bool isSpecial = letter.IsSpecial;

        switch (letter.letterBonus)
        {
            case LetterData.LetterBonus.NONE:
                letterTMP.fontStyle = FontStyles.UpperCase;
                break;
            case LetterData.LetterBonus.BOLD:
                letterTMP.fontStyle = FontStyles.Bold | FontStyles.UpperCase;
                hasBonus = true;
                break;
            case LetterData.LetterBonus.ITALIC:
                letterTMP.fontStyle = FontStyles.Italic | FontStyles.UpperCase;
                hasBonus = true;
                break;
            case LetterData.LetterBonus.UNDERLINE:
                letterTMP.fontStyle = FontStyles.Underline | FontStyles.UpperCase;
                hasBonus = true;
                break;
            default:
                break;
        }
        // A bonus or special letter turns on multi-color, but only a special letter gets the
        // special animation. A special bold letter gets both flags set to 1 and specialColor.
        SetMultiColor((hasBonus || isSpecial)? 1 : 0);
        SetSpecialAnim(isSpecial ? 1 : 0);
        SetColor(hasBonus, isSpecial);
        
        if (registerBonus && !overrideTooltip)
        {

                // Assigning null before adding drops any handler a previous tile attached to this
                // same letter, so only this tile reacts when the bonus fires.
                letter.bonusSO.OnBonusActivate = null;
                letter.bonusSO.OnBonusActivate += ActivateBonus;

                letter.bonusSO.OnValueChange = null;
                letter.bonusSO.OnValueChange += ImproveLetterPoint;

                letter.italicBonusSO.OnBonusActivate = null;
                letter.italicBonusSO.OnBonusActivate += ActivateBonus;

                letter.underlineBonusSO.OnBonusActivate = null;
                letter.underlineBonusSO.OnBonusActivate += ActivateBonus;

                letter.exclamationBonusSO.OnBonusActivate = null;
                letter.exclamationBonusSO.OnBonusActivate += ActivateBonus;
                
                bonusRegister = true;

                // These are read after SetColor, so the saved base is the color just chosen. Only
                // this path hooks ImproveLetterPoint, which fades back to these two colors after
                // flashing white.
                baseColor = meshRenderer.material.GetColor("_MainColor");
                outlineColor = meshRenderer.material.GetColor("_OutlineColor");
        }
    }

    private void OnDisable()
    {
        // A tile disabled before any Setup has no letter to detach from.
        if (_letter == null)
            return;

        if (!bonusRegister)
            return;
        
        
                _letter.bonusSO.OnBonusActivate -= ActivateBonus;
                _letter.bonusSO.OnValueChange -= ImproveLetterPoint;
                _letter.italicBonusSO.OnBonusActivate -= ActivateBonus;
                _letter.underlineBonusSO.OnBonusActivate -= ActivateBonus;
                _letter.exclamationBonusSO.OnBonusActivate -= ActivateBonus;
    }

    /// <summary>
    /// Each use of meshRenderer.material works on this renderer's own material instance, so values
    /// set here leave other tiles unchanged.
    /// </summary>
    void SetSpecialAnim(float value)
    {
        meshRenderer.material.SetFloat("_SpecialAnim", value);
    }

    void SetMultiColor(float value)
    {
        meshRenderer.material.SetFloat("_MultiColor", value);
    }

    void SetColor(bool improved, bool special)
    {
        // Special wins over improved: improved and special both true give specialColor, and both
        // false give defaultColor.
        var col = defaultColor;
        if (improved)
            col = improvedColor;
        if (special)
            col = specialColor;
        meshRenderer.material.SetColor("_MainColor", col);
    }

    [ContextMenu("ImprovePoint")]
    private void ImproveLetterPoint(float addValue)
    {
        // With a random delay r of 0 to 0.2 s, the flash and tile punch run from r to r+0.3. The
        // points text updates at r+0.3, where its 0.2 s punch starts. From r+0.5 the base color
        // returns as the outline whitens and its strength punches. The outline fades back from
        // r+0.8, and the resets run at r+1.1.
        var seq = DOTween.Sequence();

        float randomValue = Random.Range(0f, 0.2f);
        seq.AppendInterval(randomValue);
        seq.Append(meshRenderer.material.DOColor(Color.white, "_MainColor", 0.3f));
        seq.Join(meshRenderer.transform.DOPunchScale(Vector3.one * 0.3f, 0.3f, 10, 1));
        seq.AppendCallback(() =>
        {
            valueTMP.text = _letter.points.ToString();
        });
        seq.Join(valueTMP.transform.DOPunchScale(Vector3.one * 0.2f, 0.2f, 10, 1));
        seq.Append(meshRenderer.material.DOColor(baseColor, "_MainColor", 0.05f));
        seq.Join(meshRenderer.material.DOColor(Color.white, "_OutlineColor", 0.3f));
        seq.Join(DOTween.Punch(() => new Vector3(meshRenderer.material.GetFloat("_OutlineStrengh"), 1, 1),
            v => meshRenderer.material.SetFloat("_OutlineStrengh", v.x),
            Vector3.one*0.1f ,.3f ,10,1));
        seq.Append(meshRenderer.material.DOColor(outlineColor, "_OutlineColor", 0.3f));
        seq.AppendCallback(() =>
        {
            // These closing callbacks pin outline strength, outline color and both scales to their
            // rest values, whatever the tweens left behind.
            meshRenderer.material.SetFloat("_OutlineStrengh", 0.125f); 
        });
        seq.AppendCallback(() =>
        {
            meshRenderer.material.SetColor("_OutlineColor", outlineColor);
        });
        seq.AppendCallback(() =>
        {
            meshRenderer.transform.localScale = Vector3.one;
        });
        seq.AppendCallback(() =>
        {
            valueTMP.transform.localScale = Vector3.one;
        });
        seq.Play();
    }

    void ActivateBonus(BonusSO.EffectType et,float v)
    {
        // Rotation is punched 30 degrees about z for 0.2 s and then set to identity on completion,
        // so the wobble ends upright.
        DOTween.Punch(() => transform.localRotation.eulerAngles,
                c =>
                {
                    transform.localRotation = Quaternion.Euler(c);
                },
                Vector3.forward * 30, 0.2f, 10, 1)
            .OnComplete(() =>
            {
                transform.localRotation = Quaternion.identity;
            });

        // Effects appear 1.5 units below the tile, except for an exclamation letter whose
        // grandparent carries the LetterZone tag, which gets them 1.5 above. That check requires
        // the tile to have a grandparent transform.
        float yPos = -1.5f;
        if (_letter.letterBonus == LetterData.LetterBonus.SPECIALEXCLAMATION)
        {
            if (transform.parent.parent.CompareTag("LetterZone"))
            {
                yPos = 1.5f;
            }
        }

        GameManager.instance.particleManager.ThrowEffect(et,
            transform.position + new Vector3(0, yPos, -1), v);
    }
}
