/*
 * Covers the lobby: connecting, naming, hosting, joining by code, searching, disconnecting and
 * quitting. The tests read MatchMaker.instance.matches, each client's player and the screen text.
 * The screen commands act for the latest client, or for the one chosen with "as".
 */
using System.Linq;
using Turnbased;
using UnityEngine;
using Xunit;

public class LobbyTests : Play
{
	[Fact]
	public void ClientConnectsAtStartAndJoinLocalAddsNoSecondPlayer()
	{
		Player player = P(1);
		// Play's constructor boots with batch mode off, so client 1 already has a local player and
		// JoinLocal must not add one.
		Assert.True(player && player == Player.localPlayer);
		Do("click JoinLocal");
		Assert.Same(player, P(1));
	}

	[Fact]
	public void ServerBuildConnectsOnlyOnJoinLocal()
	{
		// Set before this second Boot so that, in batch mode, the client connects only after
		// JoinLocal, and then to localhost.
		Application.isBatchMode = true;
		Host.Boot();
		Assert.Null(P(1));
		Do("click JoinLocal");
		Assert.True(P(1));
		Assert.Equal("localhost", Host.clients[0].network.networkAddress);
	}

	[Fact]
	public void RandomNameIsSentAndBlankRenameIsNot()
	{
		string name = P(1).GetPlayerName();
		Assert.False(string.IsNullOrEmpty(name));
		Assert.Contains("NameInput \"" + name + "\"", Host.Show());
		Do("type NameInput Alice");
		Assert.Equal("Alice", P(1).GetPlayerName());
		// A name of only spaces is not sent, so the earlier name stays.
		Do("type NameInput    ");
		Assert.Equal("Alice", P(1).GetPlayerName());
	}

	[Fact]
	public void HostPublicOpensTheLobbyWithItsCode()
	{
		Do("type NameInput Alice", "click HostPublic");
		Match match = Assert.Single(Matches);
		// A match code is five upper-case letters or digits.
		Assert.Matches("^[A-Z0-9]{5}$", match.matchID);
		Assert.True(match.publicMatch);
		Assert.Equal(1, P(1).playerIndex);
		string screen = Host.Show();
		Assert.Contains("MatchID \"" + match.matchID + "\"", screen);
		Assert.Contains("\"Alice\" <", screen);
		Assert.Contains("Begin [button]", screen);
		// The host buttons are locked while the player sits in a lobby.
		Assert.Contains("HostPublic [locked]", screen);
	}

	[Fact]
	public void HostPrivateIsNotFoundBySearch()
	{
		// Two seconds of waiting still find no match, because a private match is hidden from
		// search, so the search stays running.
		Do("click HostPrivate", "client", "click Search", "wait 2");
		Assert.False(Assert.Single(Matches).publicMatch);
		Assert.Null(P(2).currentMatch);
		Assert.Contains("CancelSearch [button]", Host.Show());
	}

	[Fact]
	public void JoinByLowerCaseCodeAndUnknownCodeUnlocksTheLobby()
	{
		Do("click HostPublic");
		// The code is typed in lower case and still joins.
		Do("client", "type MatchInput " + P(1).matchID.ToLower(), "click Join");
		Assert.Equal(2, P(2).playerIndex);
		Assert.Same(Matches[0], P(2).currentMatch);
		Assert.Equal(2, Host.Show().Split('\n').Count(line => line.Contains("<Icon")));

		// An unknown code leaves client 3 outside any match, and the Join button becomes clickable
		// again.
		Do("client", "type MatchInput ZZZZZ", "click Join");
		Assert.Null(P(3).currentMatch);
		Assert.Contains("Join [button]", Host.Show());
	}

	[Fact]
	public void SearchJoinsAPublicMatchAndCancelStopsIt()
	{
		Do("click Search");
		Assert.Contains("CancelSearch [button]", Host.Show());
		Do("click CancelSearch");
		Assert.DoesNotContain("CancelSearch", Host.Show());

		// One second of waiting is enough for search to find the public match.
		Do("click HostPublic", "client", "click Search", "wait 1");
		Assert.Same(Matches[0], P(2).currentMatch);
		Assert.Equal(2, P(2).playerIndex);
		Assert.DoesNotContain("CancelSearch", Host.Show());
	}

	[Fact]
	public void DisconnectLeavesTheLobbyAndDropsTheEmptyMatch()
	{
		Do("click HostPublic", "click Disconnect");
		Assert.Empty(Matches);
		string screen = Host.Show();
		Assert.DoesNotContain("LobbyCanvas", screen);
		Assert.Contains("HostPublic [button]", screen);

		// A joiner who leaves and hosts anew forgets the earlier match's players with their rows.
		Do("click HostPublic");
		Do("client", "type MatchInput " + P(1).matchID, "click Join", "click Disconnect", "click HostPublic");
		// Client 2 left the first match and hosted anew. Removing P(1)'s row from its lobby must
		// leave its own player's row in place.
		Host.clients[1].ui.RemovePlayerUIPrefab(P(1));
		Assert.Contains("\"" + P(2).GetPlayerName() + "\" <", Host.Show());
	}

	[Fact]
	public void ClosingAClientTakesItsPlayerOutOfTheMatch()
	{
		Do("click HostPublic");
		Do("client", "type MatchInput " + P(1).matchID, "click Join");
		Assert.Equal(2, Matches[0].players.Count);
		// Quits the latest client, client 2. Quitting client 1 afterwards empties the match, and
		// the match is dropped.
		Do("quit");
		Assert.Single(Matches[0].players);
		Do("as 1", "quit");
		Assert.Empty(Matches);
	}
}
