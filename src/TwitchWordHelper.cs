/*
 * Tallies the words proposed in Twitch chat for the current round. A TwitchHelpReset clears the
 * tally and stores the round's letters. Each word that then arrives from onWord either adds a vote
 * to an existing entry or, if it can be built from those letters and is found in the dictionary,
 * becomes a new entry with one vote and its first proposer's login. Every change republishes the
 * dictionary and the total through TwitchHelpRefresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class TwitchWordHelper : MonoBehaviour
{
    Dictionary<string, WordProposal> keyValuePairs = new Dictionary<string, WordProposal>();
    int total = 0;
    string letters;
    private void Awake()
    {
        EventBus<TwitchHelpReset>.Subscribe(InitWords);
    }
    private void OnDestroy()
    {
        EventBus<TwitchHelpReset>.Unsubscribe(InitWords);
    }
    private void OnEnable()
    {
        // When GameManager.instance is null at enable time, no handler is attached until the
        // component is enabled again.
        if (GameManager.instance != null)
            GameManager.instance.twitchManager.onWord += OnWord;
    }
    private void OnDisable()
    {
        if (GameManager.instance != null)
            GameManager.instance.twitchManager.onWord -= OnWord;
    }

    private void InitWords(TwitchHelpReset thr)
    {
        keyValuePairs.Clear();
        total = 0;
        // The same dictionary instance is passed each time; TwitchWords keeps it, so later changes
        // made here show there as well.
        EventBus<TwitchHelpRefresh>.Trigger(new TwitchHelpRefresh(keyValuePairs, total));
        letters = thr.letters;
    }


    private void OnWord(string word, string login)
    {
        // Known words skip validation because they were checked when added; votes are not limited
        // per login.
        if (keyValuePairs.ContainsKey(word))
        {
            keyValuePairs[word].value++;
            total++;
            EventBus<TwitchHelpRefresh>.Trigger(new TwitchHelpRefresh(keyValuePairs, total));
        }
        else
        { 
            //Sécurité avant de rajouter le mot -> faut que ce soit un mot possible avec les lettres existantes.
            if (IsValidWord(word))
            {
                keyValuePairs.Add(word, new WordProposal(word, login, 1));
                total++;
                EventBus<TwitchHelpRefresh>.Trigger(new TwitchHelpRefresh(keyValuePairs, total));
            }
        }

    }

    private bool IsValidWord(string word)
    {
        // Each character of the word uses up one matching letter, or else one '*' wildcard. With
        // letters 'cat*', 'cats' takes c, a, t and then the * for s, while 'cass' fails on the
        // second s.
        string tmpLetters = letters;
        foreach(char c in word)
        {
            int index = tmpLetters.IndexOf(c);
            if (index != -1)
                tmpLetters = tmpLetters.Remove(index, 1);
            else
            {
                index = tmpLetters.IndexOf('*');
                if (index != -1)
                    tmpLetters = tmpLetters.Remove(index, 1);
                else
                    return false;
            }
        }

        // '!' is dropped only for the dictionary lookup; it still had to be matched against the
        // letters above.
        return GameManager.instance.party.wordDictionnary.Compare(word.Replace("!", ""));
    }

}

public class WordProposal
{
    public string word;
    public string login;
    public int value;

    public WordProposal(string w, string l, int v)
    {
        this.word = w;
        this.login = l;
        this.value = v;
    }

}
