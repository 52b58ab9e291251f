/*
 * A board tile that players buy into with AP. Init shows its cost, AddBoughtPlayer records each
 * purchase and shows the buyer's icon, and Action runs when a player lands here: it first pays
 * earlier buyers back in AP, then either ends the turn or opens the buy menu. BadCard reads
 * IsFull, boughtPlayers and costAP from its neighboring cards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace Turnbased.Game
{
    public class ActionCard : Card
    {
        [SerializeField] TextMeshProUGUI bottomText;
        [SerializeField] Image colorLine;
        [SerializeField] Transform playerBoughtHolder;
        [SerializeField] VerticalLayoutGroup verticalLayout;

        //We need to keep track of players who bought this id
        public List<Player> boughtPlayers = new List<Player>();

        public int costAP = 0;

        public BadCard badNeighbor;

        public bool IsFull(int playerAmount)
        {
            // Capacity is one less than the player count, but never below one. With 4 players the
            // card is full at 3 purchases; with 2 players or 1 player it is full at 1.
            return boughtPlayers.Count >= Mathf.Max(1, playerAmount - 1);
        }

        public override void Init(CardData cardData)
        {
            _image.sprite = cardData.image;
            // Turns a literal backslash-n in the asset text into a real line break.
            title.text = cardData.title.Replace("\\n", "\n");
            bottomText.text = cardData.ap.ToString() + " AP";
            costAP = cardData.ap;
        }

        public override void Action (Player player)
        {
            // Pays each distinct buyer once for all of their purchases. With boughtPlayers [A, B,
            // A], A receives 2 AP and B receives 1 AP.
            List<Player> alreadyGivenPlayers = new List<Player>();
            foreach (Player p in boughtPlayers)
            {
                if (alreadyGivenPlayers.Contains(p)) continue;

                alreadyGivenPlayers.Add(p);
                int purchases = 0;

                foreach (Player p2 in boughtPlayers) {
                    if (p2 == p) purchases++;
                }

                p.AddAP(purchases);
                player.game.playLogger.Add(string.Format("{0} received {1}AP", p.GetBoldName(), purchases));
            }

            // The buy menu opens only when a purchase is still possible, meaning slots are left
            // and the player can pay costAP.
            if (IsFull(player.currentMatch.players.Count) || player.GetAP() < costAP)
            {
                player.EndTurn();
            }
            else
            {
                player.buyMenu.gameObject.SetActive(true);
                player.buyMenu.cost.text = bottomText.text;
                player.buyMenu.title.text = title.text;
                player.buyMenu.image.sprite = _image.sprite;
            }
        }

        public void SetColor (Color color)
        {
            colorLine.color = color;
        }

        public void AddBoughtPlayer (Player player)
        {
            boughtPlayers.Add(player);

            // The icon object is named after the sprite so that RemoveBoughtPlayer can find it by
            // name.
            GameObject img = new GameObject(player.playerIcon.name);
            img.AddComponent<Image>().sprite = player.playerIcon;
            img.transform.SetParent(playerBoughtHolder);
        }

        public void RemoveBoughtPlayer (Player player)
        {
            if (!boughtPlayers.Contains(player)) return;

            boughtPlayers.RemoveAll(p => p == player);

            // Icons are matched by name, so every icon of this player is destroyed, in line with
            // RemoveAll. Destroy takes effect at the end of the frame.
            Transform[] transforms = GetComponentsInChildren<Transform>();
            foreach (Transform t in transforms)
            {
                if (t.name.Equals(player.playerIcon.name))
                {
                    Destroy(t.gameObject);
                }
            }
        }
    }
}
