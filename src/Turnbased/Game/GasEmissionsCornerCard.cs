/*
 * Landing costs 2 AP and gives 1 GP. Only the GP gain is logged, and then the turn ends.
 */
using UnityEngine;

namespace Turnbased.Game
{
    public class GasEmissionsCornerCard : CornerCard
    {
        public override void Action(Player player)
        {
            player.RemoveAP(2);
            player.AddGP(1);
            player.game.playLogger.Add(player.GetBoldName() + " received 1GP");
            player.EndTurn();
        }

    }
}
