/*
 * Drives whole games through the Play harness and checks the results. Begin sets up a started
 * match, and Land puts the acting player on the conference corner and clicks a card, which lands
 * on any card without a dice roll. Do sends screen commands, and the assertions read player
 * fields, the table's cards and the text Host.Show renders. Each test starts from a freshly booted
 * host with dice seeded to 7, so roll results are repeatable.
 */
using System.Linq;
using System.Reflection;
using Turnbased;
using Turnbased.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	/// <summary>
	/// Reads the Image colour of a card's ColorLine child; the set-up test compares these colours
	/// to show that a bad card's two neighbours share one colour.
	/// </summary>
	static Color LineColor(int card) => Table.allCards[card].transform.Find("ColorLine").GetComponent<Image>().color;

	[Fact]
	public void BeginPutsEveryPlayerOnTheTableAndHandsOutTheFirstTurn()
	{
		Begin(2);
		Assert.True(Matches[0].inMatch);
		foreach (Player player in new[] { P(1), P(2) })
		{
			Assert.True(player.canvas.activeSelf);
			Assert.Same(Table, player.game);
			// Every player is expected to start a game with 12 AP; the later tests reckon their AP
			// numbers from this.
			Assert.Equal(12, player.GetAP());
			Assert.Contains(player, Table.allCards[0].standingPlayers);
		}
		Assert.True(P(1).myTurn);
		Assert.False(P(2).myTurn);
		Assert.Equal(2, Table.playerListInGame.transform.childCount);
	}

	[Fact]
	public void TableSetUpInitsTheCardsAndPairsEachBadCardWithItsNeighbours()
	{
		Begin(1);
		// The board has 32 cards. Card 2 is a bad card between action cards 1 and 3, and card 5
		// belongs to another group, so its colour line differs.
		Assert.Equal(32, Table.allCards.Count);
		Assert.Equal("Action 1", Table.allCards[1].GetTitle());
		var bad = (BadCard)Table.allCards[2];
		Assert.Same(Table.allCards[1], bad.actionNeighbor1);
		Assert.Same(Table.allCards[3], bad.actionNeighbor2);
		Assert.Same(bad, ((ActionCard)Table.allCards[3]).badNeighbor);
		Assert.Equal(LineColor(1), LineColor(3));
		Assert.NotEqual(LineColor(3), LineColor(5));
		Assert.Contains("Title \"Conference\"", Host.Show());
	}

	[Fact]
	public void RollMovesThePawnAndPassingStartGives3AP()
	{
		Begin(1);
		// Starting at index 30 of 32, any roll ends in 0..10 only after passing index 0, which is
		// the start tile.
		P(1).currentCardIndex = 30;
		Do("click Roll");
		int index = P(1).currentCardIndex;
		Assert.InRange(index, 0, 10);
		Assert.Contains(P(1), Table.allCards[index].standingPlayers);
		Assert.Contains("passed the initial tile and received 3AP", Host.Show());
		// The test treats a landing index with remainder 2 mod 4 as costing 1 AP, as card 2 does
		// in the bad card test, so that AP is added back before comparing with 12 + 3.
		Assert.Equal(12 + 3, P(1).GetAP() + (index % 4 == 2 ? 1 : 0));
	}

	[Fact]
	public void OnlyThePlayerOnTurnRolls()
	{
		Begin(2);
		Do("as 2", "click Roll");
		// Calls the private roll command by reflection, skipping the button, so that the on-turn
		// check inside the command itself is what keeps P(2) in place.
		typeof(Player).GetMethod("CmdRoll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(P(2), null);
		Assert.Equal(0, P(2).currentCardIndex);
		Assert.Equal(0, P(1).currentCardIndex);
		Do("as 1", "click Roll");
		Assert.NotEqual(0, P(1).currentCardIndex);
	}

	[Fact]
	public void ActionCardIsBoughtAndPaysItsBuyerUntilFull()
	{
		Begin(2);
		Land(1);
		Assert.Contains("Cost \"2 AP\"", Host.Show());
		Do("click Buy");
		// 12 AP minus card 1's cost of 2.
		Assert.Equal(10, P(1).GetAP());
		Assert.Equal(new[] { P(1) }, ((ActionCard)Table.allCards[1]).boughtPlayers);
		Assert.Equal(1, Table.allCards[1].transform.Find("Buyers").childCount);
		Assert.True(P(2).myTurn);

		Do("as 2");
		Land(1);
		// P(2) lands on card 1, which P(1) bought: P(1) gains 1 AP and P(2)'s AP stays at 12.
		Assert.Equal(11, P(1).GetAP());
		Assert.Equal(12, P(2).GetAP());
		Assert.DoesNotContain("BuyMenu", Host.Show());
		Assert.True(P(1).myTurn);
	}

	[Fact]
	public void RemovingABuyerTakesAllItsPurchasesAndIcons()
	{
		Begin(3);
		Land(1);
		Do("click Buy", "as 2");
		// Landing on card 4 ends the turn with no menu, so the test uses it to pass the turn to
		// client 3 and then back to client 1.
		Land(4);
		Do("as 3");
		Land(4);
		Do("as 1");
		Land(1);
		Do("click Buy");
		var card = (ActionCard)Table.allCards[1];
		Assert.Equal(2, card.boughtPlayers.Count);
		// P(1) holds both purchases, so removing it once clears both entries and both icons.
		card.RemoveBoughtPlayer(P(1));
		Assert.Empty(card.boughtPlayers);
		Assert.Equal(0, card.transform.Find("Buyers").childCount);
	}

	[Fact]
	public void SkipOrTooFewAPBuysNothing()
	{
		Begin(2);
		Land(3);
		Do("click Skip");
		Assert.Empty(((ActionCard)Table.allCards[3]).boughtPlayers);
		Assert.True(P(2).myTurn);

		Do("as 2");
		// Leaves P(2) with 2 AP, which the test expects to be too few to buy card 3, so no buy
		// menu opens and the turn passes.
		P(2).RemoveAP(10);
		Land(3);
		Assert.DoesNotContain("BuyMenu", Host.Show());
		Assert.True(P(1).myTurn);
	}

	[Fact]
	public void BadCardCostsAPUntilReformedThenPaysGP()
	{
		Begin(2);
		Land(2);
		Assert.Equal(11, P(1).GetAP());
		Do("as 2");
		Land(1);
		Do("click Buy", "as 1");
		Land(3);
		Do("click Buy");
		var bad = (BadCard)Table.allCards[2];
		// The card is reformed once both neighbours, cards 1 and 3, have a buyer.
		Assert.True(bad.isReformed);
		Assert.Contains("<Reformed>", Host.Show());

		Do("as 2");
		Land(2);
		// The lander gets 1GP; each purchase beside it pays the left card's cost, 2, in GP.
		Assert.Equal(3, P(2).GetGP());
		Assert.Equal(2, P(1).GetGP());
		// P(2) is down only the 2 AP it paid for card 1, so landing on a reformed bad card takes
		// no AP.
		Assert.Equal(10, P(2).GetAP());
	}

	[Fact]
	public void JailHoldsTheTurnUntilPaidOutFor3AP()
	{
		Begin(2);
		Land(8);
		// Card 8 is the jail: two skipped turns are set, but the turn stays with the player while
		// the jail menu is shown.
		Assert.Equal(2, P(1).skipsTurns);
		Assert.True(P(1).myTurn);
		Assert.Contains("PayOut [button]", Host.Show());
		Do("click PayOut");
		Assert.Equal(0, P(1).skipsTurns);
		// Paying out costs 3 AP, 12 - 3, and clears the skipped turns.
		Assert.Equal(9, P(1).GetAP());
		Assert.True(P(2).myTurn);
		Assert.DoesNotContain("JailMenu", Host.Show());
	}

	[Fact]
	public void GasEmissionsTrades2APFor1GP()
	{
		Begin(2);
		Land(16);
		Assert.Equal(10, P(1).GetAP());
		Assert.Equal(1, P(1).GetGP());
		Assert.True(P(2).myTurn);
	}

	[Fact]
	public void ConferenceShowsTheArrowAndJumpsToTheClickedCard()
	{
		Begin(1);
		// Index 24 is the conference corner. Its menu replaces the roll button until a card is
		// clicked.
		Land(24);
		string screen = Host.Show();
		Assert.Contains("ConferenceMenu", screen);
		Assert.DoesNotContain("Roll [button]", screen);
		Do("hover Card5");
		Assert.True(Table.allCards[5].pointyArrow.activeSelf);
		Do("hover Card6");
		Assert.False(Table.allCards[5].pointyArrow.activeSelf);
		Do("click Card5");
		Assert.Equal(5, P(1).currentCardIndex);
		Assert.Contains("Cost \"1 AP\"", Host.Show());
		// After the jump, the buy menu for card 5 is showing, so a second card click does not move
		// the player.
		Do("click Card7");
		Assert.Equal(5, P(1).currentCardIndex);
	}

	[Fact]
	public void PickCardEndsTheTurnAndStartCornerKeepsIt()
	{
		Begin(2);
		Land(4);
		Assert.True(P(2).myTurn);
		Do("as 2");
		// Card 0 is the start corner; landing there keeps the turn and shows the roll button
		// again.
		Land(0);
		Assert.True(P(2).myTurn);
		Assert.Contains("Roll [button]", Host.Show());
	}

	[Fact]
	public void ChatSendsByButtonAndEnterButNotEmpty()
	{
		// Typing the name before hosting makes "Alice" the prefix of each chat line.
		Do("type NameInput Alice");
		Begin(1);
		Do("type ChatInput hello");
		// Sets the field directly, so the Send button has to read the field's text itself. The
		// second Send finds the field empty and adds no line.
		Table.chat.inputField.text = "again";
		Do("click Send", "click Send");
		Assert.Equal("", Table.chat.inputField.text);
		var lines = Table.chat.GetComponentsInChildren<ChatItem>().Select(item => item.message.text).ToArray();
		Assert.Equal(2, lines.Length);
		Assert.EndsWith("Alice> </color></b>hello", lines[0]);
		Assert.EndsWith("again", lines[1]);
	}

	[Fact]
	public void LeavingTheGamePassesTheTurnAndKeepsTheTableForTheOthers()
	{
		Begin(2);
		// P(1) leaves, but the table stays because P(2) still holds the game.
		Do("click Leave");
		Assert.Equal(new GameObject[] { P(2).gameObject }, Matches[0].players);
		Assert.True(P(2).myTurn);
		Assert.True(Table);
		Assert.False(P(1).canvas.activeSelf);
		Assert.Contains("HostPublic [button]", Host.Show());
	}
}
