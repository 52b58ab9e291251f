/*
 * Defines the match record synced over Mirror and a persistent singleton that holds a connection.
 * A new Match starts not full and not in play, with its creating player as the only entry.
 */
using System;
using UnityEngine;
using Mirror;

namespace Turnbased
{
	[System.Serializable]
	public class Match
	{
		public string matchID;
		public bool publicMatch;
		public bool inMatch;
		public bool matchFull;
		public SyncListGameObject players = new SyncListGameObject();

		public Match(string matchID, GameObject player, bool publicMatch)
		{
			matchFull = false;
			inMatch = false;
			this.matchID = matchID;
			this.publicMatch = publicMatch;
			players.Add(player);
		}

		public Match() {}
	}

	[System.Serializable]
	public class SyncListMatch : SyncList<Match> {}
	
	[System.Serializable]
	public class SyncListGameObject : SyncList<GameObject> {}

	public class Data : MonoBehaviour
	{
		public NetworkConnection connection;

		/// <summary>
		/// Set in Awake, so the last Data object to wake replaces the reference; the object also
		/// survives scene loads.
		/// </summary>
		[NonSerialized] public static Data instance;

		private void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
