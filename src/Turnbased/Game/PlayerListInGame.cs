/*
 * Keeps one indicator row per player under holder. Adding a player twice or removing an unknown
 * player changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Turnbased.Game
{
    //contains all players to display how many players are playing
    public class PlayerListInGame : MonoBehaviour
    {
        //stores player game object and indicator
        private Dictionary<Player, GameObject> players = new Dictionary<Player, GameObject>();

        [SerializeField] GameObject playerIndicatorPrefab;
        [SerializeField] GameObject holder;

        public void AddPlayer (Player player)
        {
            if (!players.ContainsKey(player))
            {
                // Passing false for worldPositionStays lets the row take its placement from
                // holder's layout instead of keeping the prefab's world position.
                var indicatorObject = Instantiate(playerIndicatorPrefab, holder.transform, false);
                PlayerInGameIndicator indicator = indicatorObject.GetComponent<PlayerInGameIndicator>();
                indicator.image.sprite = player.playerIcon;
                indicator.text.text = player.GetPlayerName();
                players.Add(player, indicatorObject);
            }
        }

        public void RemovePlayer (Player player)
        {
            if (!players.ContainsKey(player)) return;

            // The row is destroyed before the key is dropped, so no indicator is left behind
            // without an entry.
            Destroy(players[player]);
            players.Remove(player);
        }
    }
}
