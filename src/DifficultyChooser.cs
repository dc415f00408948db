/*
 * Lets the player step through the difficulty list held in game data. NextDifficulty and
 * PreviousDifficulty change the index there, and RefreshDifficulty redraws the name, the dots and
 * a summary. The dots show the current difficulty larger and coloured. The summary gives the round
 * count, start energy and rerolls, and per-round rewards. Dots are built once in Awake, one per
 * difficulty, and OnEnable reloads the last stored index before drawing.
 */
using System.Collections.Generic;
using TMPro;
using Shapes; 
using UnityEngine;

public class DifficultyChooser : MonoBehaviour
{
    [SerializeField] private TextMeshPro difficultyTMP;
    [SerializeField] private TextMeshPro difficultyExplainTMP;
    
    
    // The dots representation
    List<Disc> discs = new List<Disc>();
    [SerializeField] private Transform dotsLayout; 
    [SerializeField] private Disc discPrefab; 
    
    [SerializeField] private Color discActive;
    [SerializeField] private Color discUnactive;
    
    
    GameManager gm { get { return GameManager.instance; } }



    private void Awake()
    {
        CreateDots();
    }

    void OnEnable()
    {
        // The stored index is restored before drawing so the dots and text match it.
        gm.gameData.LoadLastDifficultyIndex();
        RefreshDifficulty();
    }
    
    public void NextDifficulty()
    {
        gm.gameData.NextDifficulty();
        RefreshDifficulty();
    }

    public void PreviousDifficulty()
    {
        gm.gameData.PreviousDifficulty();
        RefreshDifficulty();
    }

    private void RefreshDifficulty()
    {
        DifficultiesSO difficultiesSO = gm.gameData.Difficulty;
        difficultyTMP.text = Translation.Get(difficultiesSO.difficultyNameKey);
        
        // Needs discs to hold one dot per difficulty, as CreateDots builds them.
        for (int i = 0; i < gm.gameData.difficulties.Count; i++)
        {
            if (i == gm.gameData.difficultyIndex)
            {
                discs[i].Color = discActive;
                // The current dot gets radius 0.15 against 0.1 for the others.
                discs[i].Radius = 0.15f;
            }
            else
            {
                discs[i].Color = discUnactive;
                discs[i].Radius = 0.1f;
            }
        }
        
        // Three lines follow. The first is the round count, then the translated rounds label with
        // its placeholder filled by an empty string, because the count is printed before it. The
        // other two give start and per-round energy and rerolls, each followed by sprite icons 2
        // and 3.
        difficultyExplainTMP.text = string.Format(
            "{0} {1}\n" +
            "{2}: {3}<sprite=2>/{4}<sprite=3>\n" +
            "{5}: {6}<sprite=2>/{7}<sprite=3>", 
            difficultiesSO.numberOfRound,
            string.Format(Translation.Get("game_ROUNDSX"), ""),
            Translation.Get("game_START"),
            difficultiesSO.startEnergy,
            difficultiesSO.startReroll,
            Translation.Get("game_REWARDS"),
            difficultiesSO.energyPerRound,
            difficultiesSO.rerollPerRound );
    }
    
    private void CreateDots()
    {
        // Old dots are destroyed first, so calling this again doesn't duplicate them.
        foreach (var disc in discs)
        {
            Destroy(disc.gameObject);
        }
        discs.Clear();
        
        for (int i = 0; i < gm.gameData.difficulties.Count; i++)
        {
            var newDisc = Instantiate(discPrefab, dotsLayout);
            newDisc.gameObject.SetActive(true);
            
            discs.Add(newDisc);
        }
    }
}
