/*
 * Chat panel. Outgoing text goes from the input field to the server through
 * Player.localPlayer.CmdSendChatMessage. AddMessage shows each received message as a prefab row,
 * with a bold local timestamp and a bold, green sender name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Turnbased.Game
{
    public class Chat : MonoBehaviour
    {
        public Button sendButton;
        public TMP_InputField inputField;
        [SerializeField] GameObject messagePrefab;
        [SerializeField] Transform holder;

        GameObject lastMessage;

        public void Awake ()
        {
            // Messages can be sent either by the button or by pressing Enter in the field.
            sendButton.onClick.AddListener(SendMessage);
            inputField.onEndEdit.AddListener(RelayMessage);
        }

        void RelayMessage (string x)
        {
            // onEndEdit also fires when the field just loses focus, so the Submit check limits
            // sending to an actual Enter press.
            if (Input.GetButtonDown("Submit"))
            {
                SendMessage();
            }
        }

        void SendMessage ()
        {
            string message = inputField.text;
            // Empty input is ignored. The field is cleared before the command is sent.
            if (message.Length <= 0) return;

            inputField.text = string.Empty;
            Player.localPlayer.CmdSendChatMessage(Player.localPlayer, message);
        }

        public void AddMessage (Player from, string message)
        {
            var messageObject = Instantiate(messagePrefab, holder.position, Quaternion.identity, holder);
            ChatItem chatItem = messageObject.GetComponent<ChatItem>();
            // HH:mm uses the local 24-hour clock, and the tags rely on the text component's rich
            // text.
            chatItem.message.text = GetBold(System.DateTime.Now.ToString("HH:mm ")) + GetBold(GetColor(from.GetPlayerName() + "> ", new Color(0.09f, 0.53f, 0.27f))) + message;
            lastMessage = messageObject;

            // Refreshes whichever message is newest 0.05 seconds from now, because lastMessage holds
            // only the last one added.
            Invoke("UpdateParentLayoutGroup", 0.05f);
        }

        public string GetBold(string text) => "<b>" + text + "</b>";
        /// <summary>
        /// ToHtmlStringRGB gives six hex digits without alpha, for example 178A45 for the sender
        /// color above.
        /// </summary>
        public string GetColor(string text, Color color) => "<color=#" + ColorUtility.ToHtmlStringRGB(color) + ">" + text + "</color>";

        private void UpdateParentLayoutGroup ()
        {
            //for some reason text not visible at apear time
            //this is a little hack to refresh it
            lastMessage.SetActive(false);
            lastMessage.SetActive(true);
        }
    }
}
