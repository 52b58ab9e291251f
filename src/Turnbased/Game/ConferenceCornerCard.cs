/*
 * On the lander's own client only, this opens the conference menu and hides the roll button. It
 * does not end the turn.
 */
using UnityEngine;

namespace Turnbased.Game
{
    public class ConferenceCornerCard : CornerCard
    {
        public override void Action(Player player)
        {
            if (player.isLocalPlayer)
            {
                player.conferenceMenu.SetActive(true);
                player.game.rollButton.gameObject.SetActive(false);
            }
        }
    }
}
