using Mirror;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Turnbased
{
	/// <summary>
	/// Server-side list of matches; Player's commands host, join, search, begin and leave through
	/// it.
	/// </summary>
	public class MatchMaker : NetworkBehaviour
	{
		public static MatchMaker instance;

		public SyncListMatch matches = new SyncListMatch();

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Five characters of A-Z and 0-9.
		/// </summary>
		public static string GetRandomMatchID()
		{
			string _id = string.Empty;
			for (int i = 0; i < 5; i++)
			{
				int random = Random.Range(0, 36);
				_id += random < 26 ? (char)('A' + random) : (char)('0' + random - 26);
			}
			return _id;
		}

		Match FindMatch(string _matchID)
		{
			foreach (Match match in matches)
			{
				if (match.matchID == _matchID) return match;
			}
			return null;
		}

		public bool HostGame(string _matchID, GameObject _player, bool publicMatch, out int playerIndex)
		{
			playerIndex = -1;
			if (FindMatch(_matchID) != null) return false;

			Match match = new Match(_matchID, _player, publicMatch);
			matches.Add(match);
			_player.GetComponent<Player>().currentMatch = match;
			playerIndex = 1;
			return true;
		}

		/// <summary>
		/// The index is the player's place in the match, counted from 1; four players fill it.
		/// </summary>
		public bool JoinGame(string _matchID, GameObject _player, out int playerIndex)
		{
			playerIndex = -1;
			Match match = FindMatch(_matchID);
			if (match == null || match.matchFull || match.inMatch) return false;

			match.players.Add(_player);
			_player.GetComponent<Player>().currentMatch = match;
			playerIndex = match.players.Count;
			match.matchFull = match.players.Count >= 4;
			return true;
		}

		/// <summary>
		/// Joins the first public match that is neither full nor begun.
		/// </summary>
		public bool SearchGame(GameObject _player, out int playerIndex, out string matchID)
		{
			playerIndex = -1;
			matchID = string.Empty;
			foreach (Match match in matches)
			{
				if (match.publicMatch && !match.matchFull && !match.inMatch)
				{
					matchID = match.matchID;
					return JoinGame(matchID, _player, out playerIndex);
				}
			}
			return false;
		}

		public void BeginGame(string _matchID)
		{
			Match match = FindMatch(_matchID);
			match.inMatch = true;
			TurnManager turnManager = new GameObject("TurnManager " + _matchID).AddComponent<TurnManager>();

			foreach (GameObject playerObject in match.players)
			{
				Player player = playerObject.GetComponent<Player>();
				turnManager.players.Add(player);
				player.turnManager = turnManager;
				player.StartGame();
			}
			// Each player's RpcBeginGame runs 0.1 s after StartGame; the first turn follows it.
			turnManager.Invoke(nameof(TurnManager.NextPlayer), 0.5f);
		}

		public void PlayerDisconnected(Player player, string _matchID)
		{
			Match match = FindMatch(_matchID);
			if (match == null || !match.players.Remove(player.gameObject)) return;

			if (match.players.Count == 0)
			{
				matches.Remove(match);
			}
			else if (match.inMatch)
			{
				player.RpcCleanupPlayer();
				TurnManager turnManager = player.turnManager;
				int index = turnManager.players.IndexOf(player);
				turnManager.players.Remove(player);
				if (index < turnManager.currentPlayerIndex)
				{
					turnManager.currentPlayerIndex--;
				}
				else if (index == turnManager.currentPlayerIndex)
				{
					// The player after it now stands at its index and gets the turn.
					turnManager.currentPlayerIndex--;
					turnManager.NextPlayer();
				}
			}
		}
	}
}
