// Stand-in for Mirror: the server and every client run in this one process on one set of objects,
// so a Command or Rpc runs once, where it is called, a SyncVar is a plain field, and each player
// is local to this process.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
	public class CommandAttribute : Attribute {}
	public class ClientRpcAttribute : Attribute {}
	public class TargetRpcAttribute : Attribute {}
	public class SyncVarAttribute : Attribute {}

	public class NetworkConnection {}

	public class SyncList<T> : List<T> {}

	public class NetworkBehaviour : MonoBehaviour
	{
		public bool isLocalPlayer => true;
		public uint netId { get; internal set; }
		public NetworkConnection connectionToClient { get; internal set; }

		public virtual void OnStartClient() {}
		public virtual void OnStopClient() {}
		public virtual void OnStopServer() {}
	}

	public class NetworkMatch : MonoBehaviour
	{
		public Guid matchId;
	}

	public class NetworkManager : MonoBehaviour
	{
		static uint lastNetId;

		public string networkAddress = "localhost";
		public GameObject playerPrefab;
		readonly NetworkConnection connection = new NetworkConnection();

		/// <summary>
		/// This manager's player, while its connection stands.
		/// </summary>
		public GameObject player { get; private set; }

		/// <summary>
		/// Spawns the player prefab for this manager's connection; while it stands, does nothing.
		/// </summary>
		public void StartClient()
		{
			if (player) return;
			player = Instantiate(playerPrefab);
			var identity = player.GetComponent<NetworkBehaviour>();
			identity.netId = ++lastNetId;
			identity.connectionToClient = connection;
			identity.OnStartClient();
		}
	}
}
