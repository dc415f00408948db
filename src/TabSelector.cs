/*
 * Shows one tab panel at a time and disables the button of the tab that is open. Refresh activates
 * only the panel at index and leaves every other button interactable. An index out of range hides
 * every panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabSelector : MonoBehaviour
{
    [SerializeField]
    private List<Button3D> tabButtons;
    [SerializeField]
    private List<GameObject> tabPanel;

    [SerializeField]
    private bool initAtStart = true;

    private int index;
    private int openIndex;

    /// <summary>
    /// With initAtStart, the tab chosen through OpenInPanel before enabling opens. openIndex then
    /// resets to 0, so the next enable opens the first tab unless it is chosen again.
    /// </summary>
    private void OnEnable()
    {
        if (initAtStart)
        {
            index = openIndex;
        }

        openIndex = 0;

        Refresh();
    }

    public void OpenInPanel(int indexToOpen)
    {
        openIndex = indexToOpen;
    }

    public void SetPanel(int panelIndex)
    {
        index = panelIndex;
        Refresh();
    }

    void Refresh()
    {
        for (int i = 0; i < tabButtons.Count; i++)
        {
            tabButtons[i].interactable = i != index;
        }

        for (int i = 0; i < tabPanel.Count; i++)
        {
            tabPanel[i].SetActive(i == index);
        }
    }
}
