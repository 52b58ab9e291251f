/*
 * Holds the text component that Chat.AddMessage fills for each new message row.
 */
using TMPro;
using UnityEngine;

namespace Turnbased.Game
{
    public class ChatItem : MonoBehaviour
    {
        public TextMeshProUGUI message;
    }
}
