/*
 * Holds the purchase popup's fields, which ActionCard.Action fills with the card's cost, title and
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turnbased.Game
{
    public class BuyMenu : MonoBehaviour
    {
        public Text title;
        public Text cost;
        public Image image;
    }

}
