using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The offline game for two on one device, from the main menu's button, played by the host's commands.
public class BoardTests
{
	static csBoard b { get { return csBoard.theBoard; } }

	// frames until done (at most 30 s of game time)
	static void WaitFor(Func<bool> bDone)
	{
		for (int n = 0; n < 300 && !bDone(); n++)
			Commands.Run("wait 0.1");
		Assert.True(bDone());
	}

	// a returning player in the main menu taps OfflineMultiplay; back when the deal is done
	static void Deal()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("UUID", "offline-device");
		Levels.Register();
		Commands.bRealTime = false;
		Host.Start(0);
		Commands.Run("wait 3.5");
		csGame.nGameRID = 0;
		csGame.bProperty[(int)Property.FREE_TOP_VIEW] = false;
		Commands.Run("tap OfflineMultiplay");
		WaitDealt();
	}
	static void WaitDealt()
	{
		WaitFor(() => b && csBoard.BoardJob.Count == 0 && b.cards[5].Count == 1 && b.cards[6].Count == 1 && b.cards[7].Count == 5);
		Commands.Run("wait 0.5");
	}

	static int T(int rank, int suit) { return suit * 13 + rank; }	// rank 0 ace .. 12 king
	static csCard Top(int pos) { return b.GetCardOnTop(pos); }
	static string Text(csMsText ms) { return ms.GetComponent<TextMesh>().text; }
	// the open dialog's message and buttons, "|" between them
	static string Dialog()
	{
		csDialog d = (csDialog)UnityEngine.Object.FindObjectsOfType(typeof(csDialog)).FirstOrDefault();
		return d ? string.Join("|", d.GetComponentsInChildren<TextMesh>().Select(t => t.text)) : null;
	}

	// these cards, taken from where they lie, put face up (or down) on top of position pos
	static void Lay(int pos, bool bUp, params int[] types)
	{
		foreach (int t in types)
		{
			csCard c = b.cards.SelectMany(l => l).First(x => x.nType == t);
			foreach (List<csCard> l in b.cards)
				l.Remove(c);
			b.cards[pos].Add(c);
			c.position = c.returnPosition = pos;
			c.Flip(bUp);
			c.transform.localPosition = b.GetCardPosition(pos);
		}
		Commands.Run("wait 0.1");
	}

	// one side empties its hand: fifteen cards running up from floor 5's rank, dragged there one by one
	static void PlayOut(bool bMy)
	{
		int pile = bMy ? 10 : 0, floor = Top(5).nType;
		List<int> run = new List<int>();
		for (int k = 1; k <= 15; k++)
			run.Add(Enumerable.Range(0, 4).Select(s => T((floor + k) % 13, s)).First(t => t != floor && !run.Contains(t)));
		run.Reverse();
		for (int i = pile; i < pile + 5; i++)
			Lay(bMy ? 7 : 8, false, b.cards[i].Select(c => c.nType).Where(t => !run.Contains(t)).ToArray());
		Lay(pile, true, run.ToArray());
		for (int k = 0; k < 15; k++)
			Commands.Run("drag " + pile + " 5");
		WaitFor(() => Dialog() != null);
	}

	[Fact]
	public void OfflineButtonDealsFivePilesASideToTwoLocalPlayers()
	{
		Deal();
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(b.IsLocalGame());
		Assert.Equal(52, b.cards.SelectMany(l => l).Select(c => c.nType).Distinct().Count());
		foreach (int i in new int[] { 0, 1, 2, 3, 4, 10, 11, 12, 13, 14 })
		{
			Assert.Equal(4, b.cards[i].Count);
			Assert.Equal(new bool[] { false, false, false, true }, b.cards[i].Select(c => c.IsFaceUp()).ToArray());
		}
		Assert.Equal(5, b.cards[8].Count);
		Assert.True(Top(5).IsFaceUp() && !Top(7).IsFaceUp());
		Lay(5, true, T(12, 0));
		Lay(6, true, T(12, 1));
		Lay(0, true, T(0, 2));
		Lay(10, true, T(0, 3));
		Commands.Run("drag 0 5");	// both hands play
		Commands.Run("drag 10 6");
		Assert.Equal(new int[] { T(0, 2), T(0, 3) }, new int[] { Top(5).nType, Top(6).nType });
	}

	[Fact]
	public void CardsFlipGoToTheFloorAndBothHandsDealFromTheDecks()
	{
		Deal();
		Lay(5, true, T(12, 0));
		Lay(10, false, T(3, 0));
		Lay(10, true, T(0, 1));
		Commands.Run("wait 1");
		Assert.Contains(b.cards.SelectMany(l => l), c => c.focusLine.activeSelf || c.focusFlip.activeSelf);	// help marks
		Commands.Run("drag 10 5");
		Assert.Equal(T(0, 1), Top(5).nType);
		Commands.Run("tap 10");
		Assert.True(Top(10).IsFaceUp());
		int[] n = { b.cards[5].Count, b.cards[7].Count, b.cards[8].Count };
		Commands.Run("tap 7");
		Assert.True(b.myHand.activeSelf && b.yourTimeout.gameObject.activeSelf);
		Commands.Run("tap 8");
		Commands.Run("wait 1.5");
		Assert.Equal(new int[] { n[0] + 1, n[1] - 1, n[2] - 1 }, new int[] { b.cards[5].Count, b.cards[7].Count, b.cards[8].Count });
		Assert.False(b.myHand.activeSelf || b.yourHand.activeSelf);
	}

	[Fact]
	public void MenuButtonOffersExitRestartAndResume()
	{
		Deal();
		Lay(5, true, T(12, 0));
		Commands.Run("tap Quit");
		Assert.EndsWith("|Exit|Restart|Resume", Dialog());
		Commands.Run("tap Button2");
		Assert.Null(Dialog());
		Commands.Run("tap Quit");
		Commands.Run("tap Button1");	// restart: a new deal
		Commands.Run("wait 1");
		Assert.Equal(0, b.cards[5].Count);
		WaitDealt();
		Commands.Run("tap Quit");
		Commands.Run("tap Button0");
		Commands.Run("wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TappingOnesOwnPanelShowsTheEmotion()
	{
		Deal();
		Commands.Run("tap MyInfo/Emotion1");
		Assert.True(b.myInfo.emotions[1].bOn);
		Assert.False(b.opponentInfo.emotions[1].bOn);
		csBoard.playerHan = csBoard.PLAYER_TYPE.AI;	// not one's own
		Commands.Run("tap OpponentInfo/Emotion0");
		Assert.False(b.opponentInfo.emotions[0].bOn);
		// a button with no parent on the document camera's layer starts on the main camera
		string strLog = string.Empty;
		Host.Log = s => strLog += s;
		new GameObject("Camera:Document").AddComponent<Camera>();
		GameObject go = new GameObject("Loose");
		go.layer = 10;
		go.AddComponent<csSimpleButton>();
		Commands.Run("wait 0.1");
		Host.Log = Console.WriteLine;
		Assert.DoesNotContain("Exception", strLog);
	}

	[Fact]
	public void CameraButtonSwitchesTheViewAndAtTheRoundsEndTheFollow()
	{
		Deal();
		csCamera view = Camera.main.GetComponent<csCamera>();
		SmoothFollowAlign follow = view.GetComponent<SmoothFollowAlign>();
		Commands.Run("tap View");
		Assert.True(view.bTopView && view.animation.isPlaying);
		Assert.True(follow.enabled);
		Commands.Run("tap View");
		Assert.False(view.bTopView);
		for (int i = 10; i < 15; i++)	// my hand empty: the round is over
			Lay(7, false, b.cards[i].Select(c => c.nType).ToArray());
		Commands.Run("tap View");
		Assert.False(follow.enabled);
		Commands.Run("tap View");
		Assert.True(follow.enabled);
		foreach (bool bTop in new bool[] { true, false })	// asked for while no clip plays, either view runs its clip
		{
			Commands.Run("wait 1.5");
			view.bTopView = !bTop;
			view.setView(bTop);
			Commands.Run("wait 0.5");
			Assert.True(view.animation.isPlaying);
		}
	}

	// a drop goes to the nearest pile within reach that takes the card, so the piles near each drop are laid too
	[Fact]
	public void FloorTakesTheNextRankEitherWayAndAHandStacksOnlyEqualFaceUpRanks()
	{
		Deal();
		Lay(5, true, T(6, 0));		// 7
		Lay(6, true, T(12, 0));		// K
		Lay(10, true, T(7, 1));		// 8 onto the 7
		Lay(11, true, T(0, 1));		// A onto the K
		Lay(12, true, T(2, 2));		// 3 fits nowhere
		Lay(13, true, T(4, 3));		// 5 onto the 5 in 14, not onto the 5 across or a hidden 5
		Lay(14, true, T(4, 2));
		Lay(4, true, T(4, 1));
		Commands.Run("drag 12 5");
		Commands.Run("drag 10 5");
		Commands.Run("drag 11 6");
		Assert.Equal(new int[] { T(2, 2), T(7, 1), T(0, 1) }, new int[] { Top(12).nType, Top(5).nType, Top(6).nType });
		Commands.Run("drag 13 14");
		Assert.Equal(T(4, 3), Top(14).nType);
		Lay(13, true, T(9, 0));
		Lay(11, true, T(9, 1));
		Lay(12, false, T(4, 0));
		Commands.Run("drag 14 4");
		Commands.Run("drag 14 12");
		Assert.Equal(T(4, 3), Top(14).nType);
	}

	[Fact]
	public void OnlyWrongFloorDropsFromMyHandCountAsMisses()
	{
		Deal();
		Lay(5, true, T(6, 0));
		Lay(6, true, T(6, 1));
		Lay(10, true, T(11, 2));
		Lay(11, true, T(2, 2));
		Lay(12, true, T(9, 2));
		Lay(13, true, T(8, 2));
		Lay(0, true, T(11, 1));
		Lay(1, true, T(9, 1));
		Lay(2, true, T(9, 0));
		Lay(3, true, T(9, 3));
		Lay(4, true, T(8, 0));
		Commands.Run("drag 10 5");	// Q on 7: back, a miss
		Commands.Run("drag 0 6");	// the other side's miss is not mine
		Commands.Run("drag 11 12");	// a wrong drop off the floor is no miss
		csCard c = Top(13);			// a drag the system cancels goes back, no miss
		Vector3 a = c.myCam.WorldToScreenPoint(c.collider.bounds.center);
		Host.Touch(a, TouchPhase.Began);
		Host.Touch(a + Vector3.up * 40, TouchPhase.Moved);
		Host.Touch(a + Vector3.up * 40, TouchPhase.Canceled);
		Commands.Run("wait 1");
		Assert.False(c.isDragging);
		Assert.Equal(new int[] { T(11, 2), T(11, 1), T(2, 2) }, new int[] { Top(10).nType, Top(0).nType, Top(11).nType });
		Assert.Equal("1", Text(b.mtMiss));
	}

	[Fact]
	public void TwoRoundsWonEndTheGameWhoseRestartDealsANewOne()
	{
		Deal();
		PlayOut(true);
		Commands.Run("tap Button0");
		WaitDealt();
		PlayOut(true);
		Assert.StartsWith("Final Game Result\n2 : 0\nYou win|OK", Dialog());
		Commands.Run("tap Button0");
		Assert.EndsWith("|Exit|Restart|Cancel", Dialog());
		Commands.Run("tap Button1");
		WaitDealt();
		Assert.Equal("ROUND 1", Text(b.mtRound));
		Assert.Equal(0, b.myInfo.ScorePosition[0].transform.childCount);
	}

	[Fact]
	public void OneRoundEachLeadsToADecidingThird()
	{
		Deal();
		PlayOut(true);
		Commands.Run("tap Button0");
		WaitDealt();
		PlayOut(false);
		Assert.StartsWith("ROUND 2\nYou lose|", Dialog());
		Commands.Run("tap Button0");
		WaitDealt();
		PlayOut(false);
		Assert.StartsWith("Final Game Result\n1 : 2\nYou lose|", Dialog());
	}

	[Fact]
	public void EmptyDecksRedealTheFloorCards()
	{
		Deal();
		Lay(10, false, b.cards[7].Skip(1).Concat(b.cards[8].Skip(1)).Select(c => c.nType).ToArray());
		Lay(5, true, b.cards[0].Select(c => c.nType).ToArray());
		Commands.Run("tap 7");	// the last card of each deck
		Commands.Run("tap 8");
		Commands.Run("wait 1.5");
		int[] floor = b.cards[5].Concat(b.cards[6]).Select(c => c.nType).OrderBy(t => t).ToArray();
		int nHands = 52 - floor.Length;
		Commands.Run("tap MyDeckBase");
		Commands.Run("tap YourDeckBase");
		Commands.Run("wait 5");
		Assert.Equal(new int[] { 1, 1 }, new int[] { b.cards[5].Count, b.cards[6].Count });
		Assert.Equal(floor.Length / 2 - 1, b.cards[7].Count);
		Assert.Equal(floor, b.cards[5].Concat(b.cards[6]).Concat(b.cards[7]).Concat(b.cards[8]).Select(c => c.nType).OrderBy(t => t));
		Assert.True(Top(5).IsFaceUp() && !b.cards[7].Concat(b.cards[8]).Any(c => c.IsFaceUp()));
		Assert.Equal(nHands, b.cards.Take(5).Concat(b.cards.Skip(10)).Sum(l => l.Count));
	}
}
