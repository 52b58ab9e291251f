/*
 * On the lander's own client, the roll button is shown only if it is that player's turn.
 */
using UnityEngine;

namespace Turnbased.Game
{
    public class StartCornerCard : CornerCard
    {
        public override void Action(Player player)
        {
            if (player.isLocalPlayer)
            {
                player.game.rollButton.gameObject.SetActive(player.myTurn);
            }
        }
    }
}
