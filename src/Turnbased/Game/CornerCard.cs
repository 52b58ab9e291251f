/*
 * Base class for corner tiles. Init copies the image and both text lines, turning literal
 * backslash-n into line breaks. Passed grants 3 AP and logs it when a player passes the start.
 */
using UnityEngine;
using TMPro;

namespace Turnbased.Game
{
    public abstract class CornerCard : Card
    {
        [SerializeField] TextMeshProUGUI bottomText;

        public override void Init(CardData cardData)
        {
            _image.sprite = cardData.image;
            title.text = cardData.title.Replace("\\n", "\n");
            bottomText.text = cardData.subtext.Replace("\\n", "\n");
        }

        public void Passed(Player player)
        {
            player.AddAP(3);
            player.game.playLogger.Add(player.GetBoldName() + " passed the initial tile and received 3AP");
        }
    }
}
