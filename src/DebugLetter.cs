/*
 * A debug button for one letter of the party. Setup shows the letter in capitals, tints the button
 * green for improved or yellow for special (yellow wins when both apply), and picks a font style
 * from the bonus. Clicking steps the letter's bonus to the next value in a fixed cycle, redraws
 * DebugMenu's list and triggers RefreshLetter for other listeners.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugLetter : MonoBehaviour
{
    [SerializeField] private Image btnImg;
    [SerializeField] private TextMeshProUGUI letterTmp;
    [SerializeField] private Button button;
    
    /// <summary>
    /// Integer bonus values that Click cycles through, in this order.
    /// </summary>
    private List<int> letterType = new List<int>() { 0, 1, 2, 3, 5 };
    
    private LetterData _letterData;
    
    private DebugMenu _debugMenu;
    
    public void Setup(LetterData letterData, DebugMenu debugMenu)
    {
        _letterData = letterData;
        _debugMenu = debugMenu;
        
        letterTmp.text = letterData.GetLetter().ToUpper();
        
        // Colour and style are reset first because DebugMenu reuses these rows from a pool.
        btnImg.color = Color.white;
        letterTmp.fontStyle = FontStyles.Normal;
        
        if (letterData.IsImprove)
        {
            btnImg.color = Color.green;
            
            if (letterData.letterBonus == LetterData.LetterBonus.BOLD)
            {
                letterTmp.fontStyle = FontStyles.Bold;
            }
            
            if (letterData.letterBonus == LetterData.LetterBonus.ITALIC)
            {
                letterTmp.fontStyle = FontStyles.Italic;
            }
            
            if (letterData.letterBonus == LetterData.LetterBonus.UNDERLINE)
            {
                letterTmp.fontStyle = FontStyles.Underline;
            }
        }

        // Checked after the improve branch, so a letter that is both improved and special ends up
        // yellow.
        if (letterData.IsSpecial)
        {
            btnImg.color = Color.yellow;
        }

        // Removing old listeners stops a reused button from calling Click more than once.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Click);
    }

    
    public void Click()
    {
        // Finds the current bonus in the cycle and takes the next one, wrapping at the end. For
        // example, index 4 (value 5) gives (4 + 1) % 5 = 0, which is value 0. A bonus missing from
        // the list gives IndexOf -1, so the next is index 0.
        int index = letterType.IndexOf((int)_letterData.letterBonus);
        _letterData.letterBonus = (LetterData.LetterBonus)letterType[(index + 1) % letterType.Count];

        _debugMenu.RefreshLetters();
        
        EventBus<RefreshLetter>.Trigger(new RefreshLetter());
    }
}
