using System.Collections.Generic;
using Turnbased;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh start of the host: its scenes, one client, repeatable dice.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		Application.isBatchMode = false;
		UnityEngine.Random.InitState(7);
		Host.Boot();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	protected static Player P(int client) => Host.clients[client - 1].player;
	protected static TableInit Table => Object.FindObjectOfType<TableInit>();
	protected static List<Match> Matches => MatchMaker.instance.matches;

	/// <summary>
	/// Client 1 hosts, clients 2..n join by code, and client 1 begins; client 1's player is on turn.
	/// </summary>
	protected static void Begin(int players)
	{
		Do("click HostPublic");
		for (int i = 2; i <= players; i++) Do("client", "type MatchInput " + P(1).matchID, "click Join");
		Do("as 1", "click Begin");
	}

	/// <summary>
	/// The acting player, on turn, stands on the conference corner and clicks the card to land on.
	/// </summary>
	protected static void Land(int index)
	{
		Player.localPlayer.currentCardIndex = 24;
		Do("click Card" + index);
	}
}
