/*
 * Starts a network client automatically unless running in batch mode, where it only logs a server
 * build; JoinLocal connects to localhost instead.
 */
using Mirror;
using UnityEngine;

namespace Turnbased
{
	public class AutoHostClient : MonoBehaviour
	{
		[SerializeField] private NetworkManager networkManager;

		void Start()
		{
			if (Application.isBatchMode)
			{
				Debug.Log($"=== Server Build ===");
			}
			else
			{
				Debug.Log($"=== Client Build ===");
				networkManager.StartClient();
			}
		}
		
		public void JoinLocal()
		{
			networkManager.networkAddress = "localhost";
			networkManager.StartClient();
		}

	}
}
