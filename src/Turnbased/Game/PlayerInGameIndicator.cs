/*
 * A row view whose text and image PlayerListInGame fills with a player's name and icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turnbased.Game
{
    public class PlayerInGameIndicator : MonoBehaviour
    {
        public Text text;
        public Image image;
        
    }
}
