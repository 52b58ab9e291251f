/*
 * A networked player piece that moves between cards, keeping each card's standingPlayers list in
 * step with where the piece stands.
 */
using DG.Tweening;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

namespace Turnbased
{
	public class Movable : NetworkBehaviour
	{
	    [SerializeField] public Image imageRenderer;
	    [SerializeField] private RectTransform transform;
	    public Player ownerPlayer;
	    
	    private Card currentCard = null;
	    private bool isFirstMove = true;
        
	    public void Move(Card card)
	    {
	        if (currentCard) 
	        {
	            currentCard.standingPlayers.Remove(ownerPlayer);
	        }
	        currentCard = card;
	        card.standingPlayers.Add(ownerPlayer);
		    
	        // Reparenting to the board's parent detaches the piece from the old card's holder
	        // while it travels.
	        transform.SetParent(ownerPlayer.game.board.transform.parent);
		    
	        // The first placement snaps instantly; later moves tween for half a second and attach
	        // to the new holder only after that.
	        if (isFirstMove)
	        {
		        isFirstMove = false;
		        transform.position = card.playerHolder.position;
		        SetInHolder();
	        }
	        else
	        {
		        transform.DOMove(card.playerHolder.position, 0.5f);
		        Invoke(nameof(SetInHolder), 0.5f);
	        }
	    }

	    private void SetInHolder()
	    {
		    transform.SetParent(currentCard.playerHolder);
	    }
	}
}
