/*
 * Connects to a Twitch channel's chat through the IRC singleton, tracks the connection from its
 * alerts, and turns chat messages into two kinds of command. A single character 1, 2, 3, r or R is
 * a poll vote, raised through onPoll as 1 to 3, or as 4 for r. Any other message without a space
 * is a word, raised through onWord with the chatter's login after its accents are stripped and it
 * is trimmed and lower-cased. Messages with a space, and other single characters, are ignored.
 */
using Lexone.UnityTwitchChat;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class TwitchIRCManager : MonoBehaviour
{
    public enum WordatroCMD { NONE, POLL, WORD}

    public string twitchChannel = "";

    public UnityAction<int> onPoll;
    public UnityAction<string, string> onWord;
    public UnityAction<bool> onConnection;
    /// <summary>
    /// Set true only by a JOINED_CHANNEL alert, and false by Disconnect or a failure alert; other
    /// alerts leave it unchanged.
    /// </summary>
    public bool isConnected;

    public void Connect(string channel)
    {
        IRC.Instance.Connect();
        IRC.Instance.JoinChannel(channel);
        // Removed first, so connecting again does not deliver each message twice.
        IRC.Instance.OnChatMessage -= OnChatMessage;
        IRC.Instance.OnConnectionAlert -= OnConnectionAlert;
        IRC.Instance.OnChatMessage += OnChatMessage;
        IRC.Instance.OnConnectionAlert += OnConnectionAlert;
        this.twitchChannel = channel;
    }

    public void Disconnect()
    {
        IRC.Instance.Disconnect();
        // Unlike the alert path, this raises no onConnection event.
        isConnected = false;
    }


    private void OnConnectionAlert(IRCReply reply)
    {
        switch(reply)
        {
            case IRCReply.JOINED_CHANNEL:
                isConnected = true; 
                onConnection?.Invoke(isConnected); 
            break;
            case IRCReply.MISSING_LOGIN_INFO:
            case IRCReply.BAD_LOGIN:
            case IRCReply.NO_CONNECTION:
            case IRCReply.CONNECTION_INTERRUPTED:
                isConnected = false;
                onConnection?.Invoke(isConnected);
            break;
        }
    }

    private void OnChatMessage(Chatter chatter)
    {
        WordatroCMD cmd = GetWordatroCommand(chatter.message);
        if (cmd != WordatroCMD.NONE)
            ProcessCommand(cmd, chatter);
    }

    private WordatroCMD GetWordatroCommand(string msg)
    {
        List<char> possiblePoll = new List<char>() { '1', '2', '3', 'r', 'R'};

        //Si le message ne contient qu'un seul caractère, on compare au chiffre du Poll
        if (msg.Length == 1)
        {
            if (possiblePoll.IndexOf(msg[0]) != -1)
                return WordatroCMD.POLL;
            else
                return WordatroCMD.NONE;
        }

        //Si le message ne contient pas d'espace, c'est un mot
        if (msg.IndexOf(" ") == -1)
            return WordatroCMD.WORD;

        // Reached only for messages of two or more characters that contain a space.
        return WordatroCMD.NONE;
    }

    public string RemoveAccents(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
            return input;

        // FormD splits letters from their accents, e.g. é into e plus a combining acute; dropping
        // the non-spacing marks and recomposing with FormC leaves a plain e.
        var normalized = input.Normalize(NormalizationForm.FormD);
        var sb = new StringBuilder();

        foreach (var c in normalized)
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                sb.Append(c);
        }

        return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    private void ProcessCommand(WordatroCMD wordatroCMD, Chatter chatter)
    {
        // Classification used the raw message, so a lone accented letter such as é was already
        // dropped as neither poll nor word.
        string msg = RemoveAccents(chatter.message).Trim().ToLower();

        switch (wordatroCMD)
        {
            case WordatroCMD.POLL:
                // 'r' gives choice 4 and then fails TryParse, so it is raised only once; the
                // digits 1 to 3 pass the range check.
                if (msg[0] == 'r') { onPoll?.Invoke(4); }
                if (int.TryParse(msg, out int choice) && choice > 0 && choice < 4)
                    onPoll?.Invoke(choice);
                break;
            case WordatroCMD.WORD:
                // The word reaches listeners lower-cased and accent-free, e.g. 'Café' arrives as
                // 'cafe'.
                onWord?.Invoke(msg, chatter.login);
                break;
        }
    }
}
