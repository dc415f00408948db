/*
 * Test component for Twitch chat through the Lexone IRC singleton. Start connects and subscribes,
 * and context-menu actions join or leave the configured channel. Each chat message is logged at
 * error level with the sender's display name.
 */
using UnityEngine;
using Lexone.UnityTwitchChat;

public class TestIRCTwitch : MonoBehaviour
{
    [SerializeField] private string channelName;
   
    void Start()
    {
        IRC.Instance.Connect();
        IRC.Instance.OnChatMessage += OnChatMessage;
    }
    
    void OnDestroy()
    {
        IRC.Instance.OnChatMessage -= OnChatMessage;
    }
    
    [ContextMenu("Join")]
    public void JoinChannel()
    {
        IRC.Instance.JoinChannel(channelName);
    }

    [ContextMenu("Leave")]
    public void LeaveChannel()
    {
        IRC.Instance.LeaveChannel(channelName);
    }

    private void OnChatMessage(Chatter chatter)
    {
        Debug.LogError(chatter.tags.displayName + " : "+ chatter.message);
    }
}
