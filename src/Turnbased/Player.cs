/*
 * Networked player object for a Mirror-based turn game: each public client method sends a
 * [Command] to the server, and the server answers the owning client through a [TargetRpc] or all
 * clients through a [ClientRpc]. In the lobby phase, host, join and search commands ask MatchMaker
 * for a slot, write matchID and playerIndex on the server, and set NetworkMatch.matchId to the
 * Guid of that ID. StartGame loads the board scene and then spawns this player's token on every
 * client. Play follows Roll, then a server dice throw, then a broadcast move that runs the landed
 * card's Action, with buying and jail commands ending the turn.
 */
using System.Collections.Generic;
using System.Linq;
using Mirror;
using TMPro;
using Turnbased.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Turnbased
{
    public class Player : NetworkBehaviour
    {
        /// <summary>
        /// Assigned in OnStartClient only on the owning client; SetAP and SetGP compare against it
        /// so only that player's own AP/GP labels are written.
        /// </summary>
        public static Player localPlayer;

        /// <summary>
        /// Written on the server by the Cmd methods and copied on the owning client by the matching
        /// TargetRpc; RpcSetTurn treats an empty value as being in no match.
        /// </summary>
        [SyncVar] public string matchID;
        [SyncVar] public int playerIndex;
        /// <summary>
        /// Index into game.allCards; RpcBeginGame moves every player to 0 and MoveByAmount wraps it
        /// modulo the card count.
        /// </summary>
        [SyncVar] public int currentCardIndex = 0;
        [SerializeField, SyncVar] private int currentAP;
        [SerializeField, SyncVar] private int currentGP;
        /// <summary>
        /// Reset to 0 when the game begins and when CmdBuyJail runs on the server.
        /// </summary>
        [SerializeField, SyncVar] public int skipsTurns;
        [SerializeField, SyncVar] private string playerName;
        public Sprite playerIcon;

        /// <summary>
        /// Cached in Awake; its matchId is set from the match ID string on success and reset to the
        /// empty-string Guid on disconnect.
        /// </summary>
        NetworkMatch networkMatch;
        [SyncVar] public Match currentMatch;
        [SerializeField] public GameObject canvas;
        [SerializeField] public BuyMenu buyMenu;
        [SerializeField] public GameObject conferenceMenu;
        [SerializeField] public JailMenu jailMenu;
        [SerializeField] public Movable movable;
        [SerializeField] private GameObject movablePrefab;
        public TurnManager turnManager;
        public TableInit game;
        /// <summary>
        /// Set on the server by SetTurn and on clients by RpcSetTurn; Roll, EndTurn and the buy
        /// commands check it on the client and again on the server.
        /// </summary>
        public bool myTurn { get; private set; }
        private GameObject board;
        public Sprite[] playerIcons;

        public string GetPlayerName()
        {
            return playerName;
        }

        [Command]
        public void CmdSetPlayerName(string name)
        {
            // The server stores the name and then pushes it to all clients through the RPC below.
            playerName = name;
            RpcSetPlayerName(name);
        }

        [ClientRpc]
        public void RpcSetPlayerName(string name)
        {
            playerName = name;
        }

        /// <summary>
        /// All game UI starts hidden; TargetBeginGame later turns the canvas on for the owner.
        /// </summary>
        void Awake()
        {
            networkMatch = GetComponent<NetworkMatch>();
            canvas.SetActive(false);
            buyMenu.gameObject.SetActive(false);
            conferenceMenu.gameObject.SetActive(false);
            jailMenu.gameObject.SetActive(false);
        }

        public override void OnStartClient()
        {
            Debug.Log("OnStartClient for : " + GetPlayerName());

            // The local instance becomes localPlayer; every other player object gets an entry in
            // the lobby UI.
            if (isLocalPlayer)
            {
                localPlayer = this;
            }
            else
            {
                UILobby.instance.SpawnPlayerUIPrefab(this);
            }
        }

        public override void OnStopClient()
        {
            Debug.Log("Client Stopped:" + GetPlayerName());
            ClientDisconnect();
        }

        public override void OnStopServer()
        {
            Debug.Log("Client Stopped on Server");
            ServerDisconnect();
        }

        public void HostGame(bool publicMatch)
        {
            // The match ID is generated on the client and sent with the command, so the server
            // uses whatever ID the client chose.
            string matchID = MatchMaker.GetRandomMatchID();
            CmdHostGame(matchID, publicMatch);
        }


        [Command]
        private void CmdHostGame(string _matchID, bool publicMatch)
        {
            matchID = _matchID;
            // The out argument writes the playerIndex SyncVar directly, and playerIndex is sent
            // back to the client on failure as well.
            if (MatchMaker.instance.HostGame(_matchID, gameObject, publicMatch, out playerIndex))
            {
                Debug.Log("<color=green>Game hosted successfully</color>");
                networkMatch.matchId = _matchID.ToGuid();
                TargetHostGame(true, _matchID, playerIndex);
            }
            else
            {
                Debug.Log("<color=red>Game hosted failed</color>");
                TargetHostGame(false, _matchID, playerIndex);
            }
        }

        [TargetRpc]
        private void TargetHostGame(bool success, string _matchID, int _playerIndex)
        {
            // Runs only on the owning client; the fields are set here before UILobby is told the
            // result.
            playerIndex = _playerIndex;
            matchID = _matchID;
            Debug.Log($"MatchID: {matchID} == {_matchID}");
            UILobby.instance.HostSuccess(success, _matchID);
        }

        public void JoinGame(string _inputID)
        {
            CmdJoinGame(_inputID);
        }


        [Command]
        private void CmdJoinGame(string _matchID)
        {
            // matchID is assigned before the join attempt, so it keeps the requested ID even when
            // the join fails.
            matchID = _matchID;
            if (MatchMaker.instance.JoinGame(_matchID, gameObject, out playerIndex))
            {
                Debug.Log("<color=green>Game Joined successfully</color>");
                networkMatch.matchId = _matchID.ToGuid();
                TargetJoinGame(true, _matchID, playerIndex);
            }
            else
            {
                Debug.Log("<color=red>Game Joined failed</color>");
                TargetJoinGame(false, _matchID, playerIndex);
            }
        }

        [TargetRpc]
        private void TargetJoinGame(bool success, string _matchID, int _playerIndex)
        {
            playerIndex = _playerIndex;
            matchID = _matchID;
            Debug.Log($"MatchID: {matchID} == {_matchID}");
            UILobby.instance.JoinSuccess(success, _matchID);
        }

        public void DisconnectGame()
        {
            CmdDisconnectGame();
        }

        [Command]
        private void CmdDisconnectGame()
        {
            ServerDisconnect();
        }

        void ServerDisconnect()
        {
            // MatchMaker is told first, then every client removes this player's lobby entry, and
            // finally matchId is set to the empty-string Guid.
            MatchMaker.instance.PlayerDisconnected(this, matchID);
            RpcDisconnectGame();
            networkMatch.matchId = string.Empty.ToGuid();
        }

        [ClientRpc]
        void RpcDisconnectGame()
        {
            ClientDisconnect();
        }

        void ClientDisconnect()
        {
            UILobby.instance.RemovePlayerUIPrefab(this);
        }

        public void SearchGame()
        {
            CmdSearchGame();
        }

        [Command]
        private void CmdSearchGame()
        {
            // SearchGame supplies both the index and the match ID, so nothing here sets matchID
            // beforehand.
            if (MatchMaker.instance.SearchGame(gameObject, out playerIndex, out matchID))
            {
                Debug.Log("<color=green>Game Found Successfully</color>");
                networkMatch.matchId = matchID.ToGuid();
                TargetSearchGame(true, matchID, playerIndex);
            }
            else
            {
                Debug.Log("<color=red>Game Search Failed</color>");
                TargetSearchGame(false, matchID, playerIndex);
            }
        }

        [TargetRpc]
        private void TargetSearchGame(bool success, string _matchID, int _playerIndex)
        {
            playerIndex = _playerIndex;
            matchID = _matchID;
            Debug.Log($"MatchID: {matchID} == {_matchID} | {success}");
            UILobby.instance.SearchGameSuccess(success, _matchID);
        }

        public void BeginGame()
        {
            CmdBeginGame();
        }

        [Command]
        private void CmdBeginGame()
        {
            MatchMaker.instance.BeginGame(matchID);
            Debug.Log("<color=red>Game Beginning</color>");
        }

        public void StartGame()
        {
            // The owner loads scene 2 now, and RpcBeginGame runs 0.1 s later. Unity finishes
            // LoadScene on the next frame, so the delay lets the scene's TableInit exist before
            // FindObjectOfType searches for it.
            TargetBeginGame();
            Invoke(nameof(RpcBeginGame), 0.1f);
        }

        [TargetRpc]
        private void TargetBeginGame()
        {
            Debug.Log($"MatchID: {matchID} | Beginning");
            SceneManager.LoadScene(2, LoadSceneMode.Additive);
            canvas.SetActive(true);

        }

        [ClientRpc]
        public void RpcBeginGame()
        {
            // Runs on every client for this player: it finds the board, spawns this player's token
            // under it, and adds the player to the in-game list.
            game = FindObjectOfType<TableInit>();
            board = game.board;

            movable = Instantiate(movablePrefab, game.board.transform, false).GetComponent<Movable>();
            movable.ownerPlayer = this;
            movable.imageRenderer.sprite = playerIcon;
            // Leave and roll buttons are wired only on the owning client, so other clients never
            // roll for this player.
            if (isLocalPlayer)
            {
                game.leaveButton.onClick.AddListener(GoToMenu);
                game.rollButton.onClick.AddListener(Roll);
            }
            game.playerListInGame.AddPlayer(this);
            // MoveTo(0) also runs card 0's Action. AP is then set to 12 and GP to 0, so any AP or
            // GP change that Action makes is overwritten.
            MoveTo(0);
            SetAP(12);
            SetGP(0);
            skipsTurns = 0;
        }


        void GoToMenu()
        {
            canvas.SetActive(false);
            // Stores this player's connection in Data.instance, then unloads the board scene and
            // leaves the match through the lobby.
            Data.instance.connection = connectionToClient;
            UILobby.instance.searchCanvas.enabled = false;
            SceneManager.UnloadSceneAsync(2);
            UILobby.instance.DisconnectGame();
        }

        public void SetTurn(bool _myTurn, Player player)
        {
            myTurn = _myTurn;
            // Sets the flag on the server, then mirrors it to clients; the player argument only
            // names whose turn it is in the play log.
            RpcSetTurn(_myTurn, player);
        }

        [ClientRpc]
        void RpcSetTurn(bool _myTurn, Player player)
        {
            Debug.Log($"{(isLocalPlayer ? "localPlayer" : "other player")}'s turn.");
            myTurn = _myTurn;
            // The roll button is shown only for the owning client and only while matchID is
            // non-empty.
            if (isLocalPlayer && !matchID.Equals(string.Empty)) game.rollButton.gameObject.SetActive(_myTurn);
            if (_myTurn) game.playLogger.Add("It's " + player.GetBoldName() + "'s turn");
        }

        public void Roll()
        {
            if (!myTurn)
            {
                Debug.Log("It is not your turn!");
                return;
            }

            CmdRoll();
        }

        [Command]
        void CmdRoll()
        {
            if (!myTurn) return;
            // Random.Range with int arguments excludes the maximum, so the roll is 2 to 12. The
            // logged player is taken from turnManager's current index.
            RpcRoll(Random.Range(2, 13), turnManager.players[turnManager.currentPlayerIndex]);
        }

        [ClientRpc]
        void RpcRoll(int moveAmount, Player playerMove)
        {
            Debug.Log($"{(isLocalPlayer ? "localPlayer" : "other player")}  rolled {moveAmount}");
            game.playLogger.Add($"{playerMove.GetBoldName()} rolled {moveAmount}");
            MoveByAmount(moveAmount);
        }

        void MoveByAmount(int moveAmount)
        {
            // Example with 20 cards: from index 18 a roll of 5 gives 23 % 20 = 3. Since 18 > 3,
            // the start corner's Passed runs. Landing exactly on 0 also counts, because the old
            // index is greater than 0.
            int nextIndex = (currentCardIndex + moveAmount) % game.allCards.Count;

            if (currentCardIndex > nextIndex)
            {
                game.startCornerCard.Passed(this);
            }

            MoveTo(nextIndex);
        }

        [Command]
        public void CmdMoveTo(int index)
        {
            Debug.Log("CmdMoveTo");
            // The move is forwarded to clients only while this player stands on card index 24; any
            // other position drops the request.
            if (currentCardIndex == 24) RpcMoveTo(index);
        }

        [ClientRpc]
        void RpcMoveTo(int index)
        {
            MoveTo(index);
        }

        void MoveTo(int index)
        {
            // The index is updated before the card's Action runs, so the Action sees the player
            // already on the new card.
            currentCardIndex = index;
            Card card = game.allCards[index];
            movable.Move(card);
            card.Action(this);
        }

        public int GetAP()
        {
            return currentAP;
        }

        public int GetGP()
        {
            return currentGP;
        }

        void SetAP(int value)
        {
            currentAP = value;
            if (this == localPlayer)
                game.textAP.text = "AP:" + value;
        }

        void SetGP(int value)
        {
            currentGP = value;
            if (this == localPlayer)
                game.textGP.text = "GP:" + value;
        }

        public void AddGP(int value)
        {
            SetGP(currentGP + value);
        }

        public void AddAP(int value)
        {
            SetAP(currentAP + value);
        }

        public void RemoveAP(int value)
        {
            var newAP = currentAP - value;
            // AP never goes below zero: with 5 AP and a cost of 8, AP becomes 0.
            SetAP(newAP > 0 ? newAP : 0);
        }

        public void EndTurn()
        {
            if (!myTurn)
            {
                Debug.Log("It is not your turn!");
                return;
            }

            // The client check avoids a needless command, and CmdEndTurn checks myTurn again on
            // the server before advancing turnManager.
            CmdEndTurn();
        }

        [Command]
        void CmdEndTurn()
        {
            if (!myTurn) return;
            turnManager.NextPlayer();
        }

        [Command]
        public void CmdBuy()
        {
            if (!myTurn) return;
            // The buy itself runs as a ClientRpc on every client, so AP, ownership and the log are
            // updated on each client's copy.
            Buy(this);
        }

        [ClientRpc]
        public void Buy(Player player)
        {
            // The current card is cast to ActionCard. Its cost is deducted, the buyer is recorded,
            // and the bad-neighbor check gets the match's player count before the turn ends.
            var actionCard = game.allCards[player.currentCardIndex] as ActionCard;
            RemoveAP(actionCard.costAP);
            actionCard.AddBoughtPlayer(player);
            actionCard.badNeighbor.CheckReformed(player.currentMatch.players.Count);
            EndTurn();
            game.playLogger.Add(player.GetBoldName() + " bought \"" + actionCard.GetTitle() + "\"");
        }

        [Command]
        public void CmdBuyJail()
        {
            if (!myTurn) return;
            // skipsTurns is cleared on the server, and then every client deducts a fixed 3 AP and
            // ends the turn.
            skipsTurns = 0;
            BuyJail(this);
        }

        [ClientRpc]
        public void BuyJail(Player player)
        {
            RemoveAP(3);
            EndTurn();
            game.playLogger.Add(player.GetBoldName() + " got out of jail");
        }

        [ClientRpc]
        public void RpcCleanupPlayer()
        {
            Debug.Log("CleanupPlayer called");
            // The owning client keeps its own objects. Other clients remove this player's list
            // entry and token, and clear it from every card's standing and buyer lists.
            if (isLocalPlayer)
            {
                Debug.Log("ret");
                return;
            }

            game.playerListInGame.RemovePlayer(this);
            if (movable)
                Destroy(movable.gameObject);
            Debug.Log("6");
            // The card loop is skipped when the table or its card list is missing.
            if (game && game.allCards != null)
            {
                Debug.Log("7");
                foreach (var card in game.allCards)
                {
                    Debug.Log("7 loop");
                    card.standingPlayers.Remove(this);
                    if (card is ActionCard actionCard)
                    {
                        actionCard.RemoveBoughtPlayer(this);
                    }
                }
            }
        }

        public string GetBoldName()
        {
            // Wraps the name in rich-text bold tags for use in play-log entries.
            return "<b>" + playerName + "</b>";
        }

        [Command]
        public void CmdSendChatMessage(Player player, string message)
        {
            // Relays the message to every client with this player object as the sender.
            RpcSendChatMessage(this, message);
        }

        [ClientRpc]
        void RpcSendChatMessage(Player player, string message)
        {
            game.chat.AddMessage(player, message);
        }
    }
}
