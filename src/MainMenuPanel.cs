/*
 * Drives the main menu's entrance each time it is enabled: it starts menu audio, slides the
 * buttons in one after another, restarts the animator and hides the language selector. Demo builds
 * also slide in the title letters, character, credit and link buttons on a staggered schedule,
 * then show the language selector once all of them have started. Outside demo builds this script
 * leaves the selector hidden. Disabling the panel tells the SoundManager that the menu has closed.
 */
using DG.Tweening;
using FMODUnity;
using UnityEngine;

public class MainMenuPanel : MonoBehaviour
{
    [SerializeField] private Transform[] btn;
    [SerializeField] private Animator animator;
    [SerializeField] private Transform letterd;
    [SerializeField] private Transform lettere;
    [SerializeField] private Transform letterm;
    [SerializeField] private Transform lettero;
    [SerializeField] private Transform wishlistBTN;
    [SerializeField] private Transform discordBTN;
    [SerializeField] private Transform perso;
    [SerializeField] private Transform creditElletec;
    [SerializeField] private Transform language;

    private void OnEnable()
    {
        SoundManager.Instance.OpenMainMenu();
        RuntimeManager.PlayOneShot(SoundManager.Instance.setUp);
        SetBtn();
        animator.SetTrigger("Restart");
        language.gameObject.SetActive(false);

        if (GameManager.instance.gameData.IsDemo)
            DemoAnim();
    }

    void SetBtn()
    {
        for (int i = 0; i < btn.Length; i++)
        {
            // Each button jumps to y -9 and rises to -4 over 0.3 s, starting after 1.1 s plus 0.2
            // s per index, so the button at index 2 starts at 1.5 s.
            btn[i].DOLocalMoveY(-4, .3f).From(-9, true, false).SetDelay(i * 0.2f + 1.1f);
        }
    }

    void DemoAnim()
    {
        // Start times run 2.0, 2.2, 2.4 and 2.6 s for the letters, then 2.8, 2.9, 3.15 and 3.35 s,
        // which leaves delay at 3.55 s when the language selector appears.
        float delay = 2f;

        letterd.DOLocalMoveX(-1.875f, .5f).From(15, true, false).SetDelay(delay);
        delay += 0.2f;
        lettere.DOLocalMoveX(-0.625f, .5f).From(15, true, false).SetDelay(delay);
        delay += 0.2f;
        letterm.DOLocalMoveX(0.625f, .5f).From(15, true, false).SetDelay(delay);
        delay += 0.2f;
        lettero.DOLocalMoveX(1.875f, .5f).From(15, true, false).SetDelay(delay);
        delay += 0.2f;

        perso.DOLocalMoveX(-5.63f, .5f).From(-15, true, false).SetDelay(delay);
        delay += 0.1f;
        creditElletec.DOLocalMoveY(-5.32f, .5f).From(-15, true, false).SetDelay(delay);
        delay += 0.25f;

        wishlistBTN.DOLocalMoveX(6.5f, .5f).From(15, true, false).SetDelay(delay);
        delay += 0.2f;
        discordBTN.DOLocalMoveX(6.5f, .5f).From(15, true, false).SetDelay(delay);
        delay += 0.2f;

        // Invoke finds the method by its name, so this string must match ShowLanguage.
        Invoke("ShowLanguage", delay);
    }

    public void OpenCredits()
    {
        GameManager.instance.uiManager.GoToCredits();
    }

    public void OpenAchievements()
    {
        GameManager.instance.uiManager.GoToAchievement();
    }

    private void ShowLanguage()
    {
        this.language.gameObject.SetActive(true);
    }

    public void OnQuit()
    {
        Application.Quit();
    }

    public void OnDisable()
    {
        SoundManager.Instance.CloseMainMenu();
    }

    public void OnClickDiscord()
    {
        Application.OpenURL(GameManager.instance.gameData.discordURL);
    }
}
