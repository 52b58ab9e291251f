/*
 * Calls MatchMaker, TurnManager, ToGuid and Shuffle directly rather than through clicks. It checks
 * which host, join and search requests are refused, the turn order with skipped turns, and that
 * codes and shuffles repeat.
 */
using System.Collections.Generic;
using System.Linq;
using Turnbased;
using Xunit;

public class RuleTests : Play
{
	[Fact]
	public void MatchMakerRefusesTakenUnknownFullAndBegunMatches()
	{
		Do("click HostPrivate");
		string code = P(1).matchID;
		for (int i = 2; i <= 5; i++) Do("client");
		MatchMaker matchMaker = MatchMaker.instance;
		// Hosting with a code already in use fails and gives -1.
		Assert.False(matchMaker.HostGame(code, P(2).gameObject, true, out int index));
		Assert.Equal(-1, index);
		Assert.False(matchMaker.JoinGame("NOONE", P(2).gameObject, out index));
		// Clients 2 to 4 join, so the match has four players and is full; 4 is the last joiner's
		// index.
		for (int i = 2; i <= 4; i++) Assert.True(matchMaker.JoinGame(code, P(i).gameObject, out index));
		Assert.Equal(4, index);
		Assert.True(Matches[0].matchFull);
		Assert.False(matchMaker.JoinGame(code, P(5).gameObject, out index));

		Assert.True(matchMaker.HostGame("BEGUN", P(5).gameObject, true, out index));
		// Marks the match as begun, which hides it from search (the found code is empty) and
		// refuses joins.
		Matches[1].inMatch = true;
		Assert.False(matchMaker.SearchGame(P(5).gameObject, out index, out string found));
		Assert.Equal("", found);
		Assert.False(matchMaker.JoinGame("BEGUN", P(5).gameObject, out index));
	}

	[Fact]
	public void TurnsGoRoundAndAJailedPlayerIsPassedOverTwice()
	{
		Begin(3);
		TurnManager turns = P(1).turnManager;
		P(2).skipsTurns = 2;
		var order = new List<Player>();
		for (int i = 0; i < 4; i++)
		{
			turns.NextPlayer();
			order.Add(new[] { P(1), P(2), P(3) }.Single(p => p.myTurn));
		}
		// P(2) has two turns to skip, so from P(1) the turn goes P(3), P(1), P(3), P(1) before it
		// reaches P(2) with its count back at 0.
		Assert.Equal(new[] { P(3), P(1), P(3), P(1) }, order);
		turns.NextPlayer();
		Assert.True(P(2).myTurn);
		Assert.Equal(0, P(2).skipsTurns);
	}

	[Fact]
	public void ALeavingPlayerBeforeTheOneOnTurnKeepsThatTurn()
	{
		Begin(3);
		P(1).turnManager.NextPlayer();
		Do("as 1", "quit");
		Assert.True(P(2).myTurn);
		// P(2) was at index 1. P(1) leaves ahead of it, so P(2) moves to index 0 and keeps the
		// turn.
		Assert.Equal(0, P(2).turnManager.currentPlayerIndex);
	}

	[Fact]
	public void ToGuidIsTheSameForTheSameCodeOnly()
	{
		Assert.Equal("ABCDE".ToGuid(), "ABCDE".ToGuid());
		Assert.NotEqual("ABCDE".ToGuid(), "ABCDF".ToGuid());
	}

	[Fact]
	public void ShuffleIsARepeatablePermutation()
	{
		var lobby = Host.clients[0].ui;
		var first = Enumerable.Range(0, 10).ToList();
		var second = Enumerable.Range(0, 10).ToList();
		// The same seed string gives the same order, a permutation of 0..9 that is not the sorted
		// order.
		lobby.Shuffle(first, "SEED1");
		lobby.Shuffle(second, "SEED1");
		Assert.Equal(first, second);
		Assert.Equal(Enumerable.Range(0, 10), first.OrderBy(x => x));
		Assert.NotEqual(Enumerable.Range(0, 10), first);
	}
}
