/*
 * Chat input window that sends the typed text either to the room through GameCenter.onUserChat or
 * worldwide through the world speaker, whose cost is shown at start.
 */
using UnityEngine;

public class WindowChat : MonoBehaviour
{
    public UIInput chatInputLabel;
    public UIButton buttenSend;
    public UIToggle channelTog;

    public UILabel worldSpeakerCostLabel;

    private ChatChannelType type;

    void Start()
    {
        // Send stays disabled until CorrectInput sees text.
        buttenSend.isEnabled = false;
        worldSpeakerCostLabel.text = GameCenter.NowBranchSetting.systemSetting.worldSpeakerCost.ToString();
    }

    public void CorrectInput()
    {
        buttenSend.isEnabled = chatInputLabel.value.Length > 0 ? true : false;
    }
    public void SwitchChannelChange()
    {
        if (channelTog.value)
        {
            type = ChatChannelType.Room;
            chatInputLabel.characterLimit = 20;
            // Room allows 20 characters, so longer text typed for the world channel is cut to its
            // first 20. World allows 25, so switching to it needs no cut.
            if (chatInputLabel.value.Length > 20)
            {
                chatInputLabel.value = chatInputLabel.value.Substring(0, 20);
            }
        }
        else
        {
            type = ChatChannelType.World;
            chatInputLabel.characterLimit = 25;
        }
    }

    public void onUserChat()
    {
        switch (type)
        {
            case ChatChannelType.Room:
                GameCenter.onUserChat(chatInputLabel.value);
                break;
            case ChatChannelType.World:
                GameCenter.onUserUseWorldSpeaker(chatInputLabel.value);
                break;
        }
        chatInputLabel.value = string.Empty;
    }

}
