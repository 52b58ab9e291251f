/*
 * A tile that shows only an image. Landing on it does nothing except end the turn.
 */
using UnityEngine;
using TMPro;

namespace Turnbased.Game
{
    public class PickCard : Card
    {
        public override void Init(CardData cardData)
        {
            _image.sprite = cardData.image;
        }

        public override void Action(Player player)
        {
            player.EndTurn();
        }
    }
}
