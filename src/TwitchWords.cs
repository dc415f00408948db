/*
 * Shows the chat's word proposals as a button that cycles through the top three by vote count. It
 * listens for TwitchHelpReset, TwitchHelpRefresh and CanInteractEvent, and shows itself and the
 * button only while the Twitch manager is connected. Each click steps an index from -1 through the
 * top entries and back to -1, raising HelpWord with the chosen word or with an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class TwitchWords : MonoBehaviour
{
    [SerializeField] GameObject twitchBtn;
    [SerializeField] TextMeshPro chatInfo;
    [SerializeField] TextMeshPro btnTxt;
    Dictionary<string, WordProposal> bestWords = new Dictionary<string, WordProposal>();
    /// <summary>
    /// -1 means no word is picked; otherwise it is a rank into the vote-sorted proposals, at most
    /// 2.
    /// </summary>
    int index = -1;

    private void Awake()
    {
        EventBus<TwitchHelpRefresh>.Subscribe(OnRefresh);
        EventBus<TwitchHelpReset>.Subscribe(OnReset);
        EventBus<CanInteractEvent>.Subscribe(OnInteractChange);
        gameObject.SetActive(false);
        twitchBtn.SetActive(false);
    }

    private void OnDestroy()
    {
        EventBus<TwitchHelpRefresh>.Unsubscribe(OnRefresh);
        EventBus<TwitchHelpReset>.Unsubscribe(OnReset);
        EventBus<CanInteractEvent>.Unsubscribe(OnInteractChange);
    }

    private void OnInteractChange(CanInteractEvent cie)
    {
        if (!GameManager.instance.twitchManager.isConnected)
            return;

        gameObject.SetActive(cie.value);
        twitchBtn.SetActive(cie.value);
    }

    private void OnReset(TwitchHelpReset unused)
    {
        bestWords.Clear();
        // Visibility follows the connection state at the moment of the reset.
        gameObject.SetActive(GameManager.instance.twitchManager.isConnected);
        twitchBtn.SetActive(GameManager.instance.twitchManager.isConnected);
        index = -1;
        SetChatInfo();
        EventBus<HelpWord>.Trigger(new HelpWord(""));
    }

    private void OnRefresh(TwitchHelpRefresh thr)
    {
        bestWords = thr.words;
        // An empty refresh is handled as a reset, which also clears the picked word and raises an
        // empty HelpWord.
        if (bestWords.Count == 0)
            OnReset(new TwitchHelpReset());
        
        SetChatInfo();

        twitchBtn.GetComponent<ButtonInteractor>().ShakeAnim();
    }

    private string GetBestWord()
    {
        if (bestWords.Count == 0)
            return "";

        // Sorted afresh on each call; OrderByDescending is stable, so entries with equal votes
        // keep the dictionary's enumeration order.
        var sortedKeys = bestWords.OrderByDescending(v => v.Value.value).ToArray();
        return sortedKeys[index].Value.word;
    }

    public void OnClick()
    {
        // With 5 proposals, clicks give index 0, 1, 2 and then -1 again; with 1 proposal, 0 and
        // then -1; with none, the index stays -1.
        int maxValue = Mathf.Min(3, bestWords.Count);
        index++;

        if (index >= maxValue)
            index = -1;

        EventBus<HelpWord>.Trigger(new HelpWord((index == -1) ? string.Empty : GetBestWord()));
        SetChatInfo();
    }

    private void SetChatInfo()
    {
        chatInfo.text = Translation.Get("game_TWITCHVOTEWORD");

        string validwords = "";
        // The singular key is used for 0 or 1 proposals and the plural key above that.
        if (bestWords.Count <= 1)
            validwords = $"{bestWords.Count} {Translation.Get("game_VALIDWORD")}";
        if (bestWords.Count > 1)
            validwords = $"{bestWords.Count} {Translation.Get("game_VALIDWORDS")}";

        chatInfo.text += '\n' + validwords;


        if (index != -1)
        {
            string word = GetBestWord();
            // The returned word is usable as a key because TwitchWordHelper stores each entry
            // under its own word.
            WordProposal wp = bestWords[word];

            // {0} is the proposer's login in a black colour tag, {1} the votes beyond the first
            // proposal, and {2} the upper-cased word.
            btnTxt.text = string.Format(Translation.Get("game_TWITCH_PROPOSAL"), "<color=#000>" + wp.login + "</color>", wp.value - 1, wp.word.ToUpper());
        }
        else
        {
            btnTxt.text = Translation.Get("game_TWITCH_WORDREVEAL");
        }
    }
}
