using System.Collections.Generic;
using TMPro;
using Turnbased.Game;
using Turnbased.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Turnbased
{
	/// <summary>
	/// Root of the game table scene; Player reads the board, the cards and the controls from it.
	/// </summary>
	public class TableInit : MonoBehaviour
	{
		public GameObject board;
		public List<Card> allCards = new List<Card>();
		public StartCornerCard startCornerCard;
		public ConferenceCornerCard conferenceCornerCard;
		public Button rollButton;
		public Button leaveButton;
		public PlayerListInGame playerListInGame;
		public PlayLogger playLogger;
		public Chat chat;
		public TextMeshProUGUI textAP;
		public TextMeshProUGUI textGP;

		/// <summary>
		/// One entry per card of allCards, in the same order.
		/// </summary>
		[SerializeField] List<CardData> cardData = new List<CardData>();
		/// <summary>
		/// One colour per bad card, in board order; the action cards on either side share it.
		/// </summary>
		[SerializeField] List<Color> badCardColors = new List<Color>();

		void Start()
		{
			int badIndex = 0;
			for (int i = 0; i < allCards.Count; i++)
			{
				allCards[i].Init(cardData[i]);
				if (allCards[i] is BadCard badCard)
				{
					badCard.actionNeighbor1 = (ActionCard)allCards[i - 1];
					badCard.actionNeighbor2 = (ActionCard)allCards[i + 1];
					foreach (ActionCard neighbor in new[] { badCard.actionNeighbor1, badCard.actionNeighbor2 })
					{
						neighbor.badNeighbor = badCard;
						neighbor.SetColor(badCardColors[badIndex]);
					}
					badIndex++;
				}
			}
		}
	}
}
