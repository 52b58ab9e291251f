using System.Collections.Generic;
using UnityEngine;

namespace Turnbased
{
	/// <summary>
	/// Hands the turn round the players of one begun match; MatchMaker makes one per match.
	/// </summary>
	public class TurnManager : MonoBehaviour
	{
		public List<Player> players = new List<Player>();
		/// <summary>
		/// -1 until the first turn is handed out.
		/// </summary>
		public int currentPlayerIndex = -1;

		/// <summary>
		/// A jailed player loses one of its skipped turns each time the turn passes it over.
		/// </summary>
		public void NextPlayer()
		{
			if (currentPlayerIndex >= 0)
			{
				Player current = players[currentPlayerIndex];
				current.SetTurn(false, current);
			}

			Player next;
			while (true)
			{
				currentPlayerIndex = (currentPlayerIndex + 1) % players.Count;
				next = players[currentPlayerIndex];
				if (next.skipsTurns <= 0) break;
				next.skipsTurns--;
			}
			next.SetTurn(true, next);
		}
	}
}
