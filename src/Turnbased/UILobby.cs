/*
 * Lobby screen. Hosting, joining and searching each disable the lobby controls, send the current
 * name, and ask Player.localPlayer to act. The network replies come back through HostSuccess,
 * JoinSuccess and SearchGameSuccess. Those show the lobby canvas and rebuild one row per player,
 * or re-enable the controls on failure. The players list mirrors the rows under UIPlayerParent and
 * stops duplicate rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Collections;
using Turnbased.Game;

namespace Turnbased
{
	public class UILobby : MonoBehaviour
	{
		//This is a singleton
		public static UILobby instance;

		[Header("Host Join")]
		[SerializeField] InputField joinMatchInput;
		[SerializeField] Canvas lobbyCanvas;
        [SerializeField] List<Selectable> lobbySelectables = new List<Selectable>();
        [SerializeField] public Canvas searchCanvas;
		bool searching = false;

		[Header("Lobby")]
		[SerializeField] Transform UIPlayerParent;
		[SerializeField] GameObject UIPlayerPrefab;
		[SerializeField] Text matchIDText;
		[SerializeField] GameObject beginGameButton;

		[SerializeField] InputField username;

		// List of players in this match.
		List<Player> players = new List<Player>();

		void Start ()
		{
			// The instance is set in Start, not Awake, so it is still null for any code that reads
			// it earlier in the first frame.
			instance = this;
			// Runs 0.1 seconds later. Player.localPlayer must exist by then, because OnNameChanged
			// sends the name through it.
			Invoke("SetRandomName", 0.1f);
        }

        void SetRandomName ()
        {
            username.text = Nicknames.GetRandomName();
			OnNameChanged(username.textComponent);
        }

        public void HostPublic ()
		{
			// Disabling the controls blocks repeat requests while the host request is pending.
			// Only a failure reply or DisconnectGame enables them again.
			lobbySelectables.ForEach(x => x.interactable = false);
            OnNameChanged(username.textComponent);
            Player.localPlayer.HostGame(true);
		}

        public void HostPrivate()
        {
            lobbySelectables.ForEach(x => x.interactable = false);
            OnNameChanged(username.textComponent);
            Player.localPlayer.HostGame(false);
        }

        public void HostSuccess (bool success, string matchID)
		{
			if (success)
			{
				//Turn on the Canvas when successful
				lobbyCanvas.enabled = true;

                // Clears rows and players left over from an earlier match before the host's own row
                // is added.
                Clear();

                SpawnPlayerUIPrefab(Player.localPlayer);

				matchIDText.text = matchID;

				beginGameButton.SetActive(true);
			}
			else
			{
				lobbySelectables.ForEach(x => x.interactable = true);
            }
        }

		public void Join ()
		{
			lobbySelectables.ForEach(x => x.interactable = false);
            OnNameChanged(username.textComponent);
            // Match IDs are uppercased, so a join works regardless of the letter case typed.
            Player.localPlayer.JoinGame(joinMatchInput.text.ToUpper());
		}

        public void Clear ()
        {
            // Children are gathered into a list first, so the Transform enumeration is not walked
            // while its objects are being destroyed.
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in UIPlayerParent.transform) children.Add(child.gameObject);
            children.ForEach(child => Destroy(child));
            // Emptying players matters, because SpawnPlayerUIPrefab skips any player already in
            // the list.
            players.Clear();
        }

		public void JoinSuccess (bool success, string matchID)
		{
			if (success)
			{
                Clear();

                //Turn on the canvas if join is successful
                lobbyCanvas.enabled = true;

                //Display players that are already in the game
                foreach (GameObject player in Player.localPlayer.currentMatch.players) {
                    // The local player may already be in this list. SpawnPlayerUIPrefab ignores
                    // duplicates, so the next line then adds nothing.
                    SpawnPlayerUIPrefab(player.GetComponent<Player>());
                }
                SpawnPlayerUIPrefab(Player.localPlayer);

                //Input match id into the text field
                matchIDText.text = matchID;
			}
			else
			{
				lobbySelectables.ForEach(x => x.interactable = true);
            }
        }

        public void DisconnectGame ()
		{
			Player.localPlayer.DisconnectGame();
			lobbyCanvas.enabled = false;
			lobbySelectables.ForEach(x => x.interactable = true);
			// beginGameButton is activated only in HostSuccess, so hiding it here resets the lobby
			// state for the next match.
			beginGameButton.SetActive(false);
		}

		public void SpawnPlayerUIPrefab (Player player)
		{
			if (players.Contains(player)) return;
            // playerIndex is 1-based, and a value of 0 or less means the player has no slot yet,
            // so no row is made.
            if (player.playerIndex <= 0) return;

            Debug.Log("Spawning UI Prefab for " + player.GetPlayerName() + " " + player.playerIndex);

            List<Sprite> icons = new List<Sprite>();
            icons.AddRange(player.playerIcons);
            // The shuffle depends only on the icon list and the match ID, so players with distinct
            // indexes take distinct slots of the same order. For example, playerIndex 2 gets the
            // second shuffled icon. playerIndex must not exceed the icon count.
            Shuffle(icons, player.matchID);
            player.playerIcon = icons[player.playerIndex - 1];

			GameObject newUIPlayer = Instantiate(UIPlayerPrefab, UIPlayerParent);
			newUIPlayer.GetComponent<UIPlayer>().SetPlayer(player);
			// The row is named after the network ID so that RemovePlayerUIPrefab can find it
			// again.
			newUIPlayer.transform.name = player.netId.ToString();
			// Orders the rows by join index, whatever order the replies arrive in.
			newUIPlayer.transform.SetSiblingIndex(player.playerIndex - 1);

			players.Add(player);
		}

		public void RemovePlayerUIPrefab (Player player)
		{
            if (!players.Contains(player)) return;
			players.Remove(player);
			// Transform.Find searches only the direct children of UIPlayerParent, which is where
			// the rows are placed.
			Destroy(UIPlayerParent.Find(player.netId.ToString()).gameObject);
		}

        public void BeginGame ()
        {
            Player.localPlayer.BeginGame();
        }

        public void SearchGame ()
        {
            OnNameChanged(username.textComponent);
            // Searching keeps running until CancelSearchGame or SearchGameSuccess clears
            // searching.
            StartCoroutine(Searching());
        }

        public void CancelSearchGame ()
        {
            searching = false;
        }

        public void SearchGameSuccess (bool success, string matchID)
        {
            // A failed search is ignored, so the coroutine simply asks again after the next
            // interval.
            if (success) {
                searchCanvas.enabled = false;
                searching = false;
                JoinSuccess(success, matchID);
            }
        }

        IEnumerator Searching ()
        {
            searchCanvas.enabled = true;
            searching = true;
            float searchInterval = 1f;
            // Starting the countdown at the full interval means the first request is sent after
            // about one second, not at once. Each reset frame subtracts no time, so each cycle
            // lasts slightly longer than one second.
            float currentTime = searchInterval;

            while (searching) {
                if (currentTime > 0) {
                    currentTime -= Time.deltaTime;
                } else {
                    currentTime = searchInterval;
                    Player.localPlayer.SearchGame();
                }

                yield return null;
            }

            // The search canvas is hidden on every exit from the loop, including cancellation.
            searchCanvas.enabled = false;
        }

        public void OnNameChanged(Text text)
        {
            // Only spaces are removed for this check, so a name made only of spaces is never sent.
            // For example, "  " becomes an empty string of length 0.
            if (text.text.Replace(" ", "").Length > 0)
                Player.localPlayer.CmdSetPlayerName(text.text);
        }

        public void Shuffle<T>(IList<T> list, string seed)
        {
            // Fisher-Yates shuffle with a generator seeded from the string's hash. The same seed
            // gives the same order within one runtime.
            System.Random generator = new System.Random(seed.GetHashCode());

            int n = list.Count;
            while (n > 1)
            {
                n--;
                // k is drawn from 0 to n, inclusive. For a list of 3, the first pass swaps a
                // random index from 0 to 2 with index 2, and the second pass swaps index 0 or 1
                // with index 1.
                int k = generator.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
