/*
 * Abstract base for board cards: subclasses supply Init from card data and Action for a player,
 * while the base mirrors its layout when reversed and handles hover and click. Hover shows the
 * arrow, and a click asks the server to move the local player here, but only while it is the local
 * player's turn on the conference corner card.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Turnbased;
using Game = Turnbased.Game;

public abstract class Card : MonoBehaviour
{
    [SerializeField] public Transform playerHolder;
    [SerializeField] protected Image _image;
    [SerializeField] public RectTransform rectTransform;
    [SerializeField]protected bool isReversed  = false;
    [SerializeField]protected TextMeshProUGUI title;
    
    public GameObject pointyArrow;

    public List<Player> standingPlayers = new List<Player>();
    
    public abstract void Init(Game.CardData cardData);
    public abstract void Action(Player player);

    private void Awake()
    {
        // Reversed cards mirror their layout: the holder's parent swaps its top and bottom
        // offsets, and the arrow is anchored to the bottom edge, flipped vertically, with its
        // offset negated.
        if (isReversed)
        {
            var parentTrs = playerHolder.parent.GetComponent<RectTransform>();
            var bottom = parentTrs.offsetMin.y;
            var top = -parentTrs.offsetMax.y;
            // SetRect takes (left, top, right, bottom), so passing bottom as top swaps them;
            // offsetMin.y 10 and offsetMax.y -20 become 20 and -10.
            SetRect(parentTrs, 0, bottom, 0, top);

            var arrowTrs = pointyArrow.GetComponent<RectTransform>();
            var offsetY = arrowTrs.anchoredPosition.y;
            arrowTrs.anchorMin = new Vector2(0.5f, 0);
            arrowTrs.anchorMax = new Vector2(0.5f, 0);
            var scale = arrowTrs.localScale;
            scale.y *= -1;
            arrowTrs.localScale = scale;
            arrowTrs.anchoredPosition = new Vector2(0, -offsetY);
        }
    }

    public void MouseOver()
    {
        if (Player.localPlayer && Player.localPlayer.game && isConference)
        {
            pointyArrow.SetActive(true);
        }
        else
        {
            pointyArrow.SetActive(false);
        }
    }

    public void MouseExit()
    {
        pointyArrow.SetActive(false);
    }

    public void MouseClick()
    {
        if (Player.localPlayer && Player.localPlayer.game && isConference)
        {
            Player.localPlayer.conferenceMenu.SetActive(false);
            // The card's index in allCards is what identifies the target to the server command.
            Player.localPlayer.CmdMoveTo(Player.localPlayer.game.allCards.IndexOf(this));
        }
    }

    private bool isConference => 
        Player.localPlayer.myTurn && 
        Player.localPlayer.game.allCards[Player.localPlayer.currentCardIndex] == Player.localPlayer.game.conferenceCornerCard;
    
    /// <summary>
    /// Converts edge insets to offsets; the top and right insets are negated so that positive
    /// values pull inward.
    /// </summary>
    public static void SetRect(RectTransform trs, float left, float top, float right, float bottom)
    {
        trs.offsetMin = new Vector2(left, bottom);
        trs.offsetMax = new Vector2(-right, -top);
    }

    public string GetTitle() => title.text.Replace("\n", " ");
}
