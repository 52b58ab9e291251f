/*
 * A tile that costs the lander 1 AP until it is reformed. CheckReformed reforms it once both
 * neighboring action cards are full, swapping in the secondary sprite and the reformed background
 * color. After that, landing gives the lander 1 GP and pays GP to the buyers of the two cards
 * beside it in game.allCards. Every landing ends the turn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace Turnbased.Game
{
    public class BadCard : Card
    {
        [SerializeField] protected Sprite _imageSolved;

        [SerializeField] Color reformedColor;
        [SerializeField] Image background;

        public bool isReformed = false;
        
        public ActionCard actionNeighbor1;
        public ActionCard actionNeighbor2;

        public override void Init (CardData cardData)
        {
            title.text = cardData.title;
            _image.sprite = cardData.image;
            // Replaces any inspector value with the asset's secondary image, which CheckReformed
            // shows later.
            _imageSolved = cardData.imageSecondary;
        }

        public override void Action (Player player)
        {
            if (isReformed)
            {
                player.AddGP(1);
                player.game.playLogger.Add(player.GetBoldName() + " received 1GP");
                // The neighbors are found by position in allCards, so this tile must sit between
                // two ActionCards in that list.
                int myindex = player.game.allCards.IndexOf(this);

                ActionCard left = player.game.allCards[myindex - 1] as ActionCard;
                ActionCard right = player.game.allCards[myindex + 1] as ActionCard;

                List<Player> allPayers = new List<Player>();

                // A player appears once per purchase across both neighbors. The loop below pays
                // each distinct player once, with all of those purchases counted together.
                allPayers.AddRange(left.boughtPlayers);
                allPayers.AddRange(right.boughtPlayers);

                List<Player> alreadyGivenPlayers = new List<Player>();

                foreach (Player p in allPayers)
                {
                    if (alreadyGivenPlayers.Contains(p)) continue;

                    alreadyGivenPlayers.Add(p);
                    int gp = 0;

                    foreach (Player p2 in allPayers)
                    {
                        if (p2 == p) gp += left.costAP;
                    }

                    p.AddGP(gp);
                    player.game.playLogger.Add(string.Format("{0} received {1}GP", p.GetBoldName(), gp));
                }
            }
            else
            {
                player.RemoveAP(1);
                player.game.playLogger.Add(player.GetBoldName() + " lost 1AP");
            }
      
            player.EndTurn();
        }

        public void CheckReformed (int playerAmount)
        {
            // The change is one-way, since nothing here sets isReformed back to false. The sprite
            // and color swap therefore runs once, even if this is called every turn.
            if (!isReformed && actionNeighbor1.IsFull(playerAmount) && actionNeighbor2.IsFull(playerAmount))
            {
                isReformed = true;
                _image.sprite = _imageSolved;
                background.color = reformedColor;
            }
        }
    }
}
