/*
 * Landing sets two skipped turns, shows the jail menu and logs it. It does not end the turn.
 */
using UnityEngine;

namespace Turnbased.Game
{
    public class JailCornerCard : CornerCard
    {
        public override void Action(Player player)
        {
            player.skipsTurns = 2;

            player.jailMenu.gameObject.SetActive(true);
            player.game.playLogger.Add(player.GetBoldName() + " got jailed");
        }
    }
}
