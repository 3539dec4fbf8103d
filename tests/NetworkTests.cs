extern alias server;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's csNetwork against the server stand-in, which runs in this process on a free loopback port.
public class NetworkTests
{
	static readonly int nPort = server::Program.Start(0);

	// polls for up to 5 s, doing act (a frame) between polls
	static void WaitFor( Func<bool> bDone, Action act = null )
	{
		ServerFixture.Until(bDone, 5, act);
	}

	// two guests logged in, in the match room and paired by FindMatch; rid: theirs, seen: the pair each was given
	static csNetwork[] Pair( int[] rid, player[][] seen )
	{
		csNetwork[] c = new csNetwork[2];
		csNetwork.typeFindMatch con = new csNetwork.typeFindMatch { MinRP = 0, MaxRP = 3000, MinLC = 0, MaxLC = 2 };
		for (int i = 0 ; i < 2 ; i++)
		{
			int k = i;
			c[k] = new csNetwork();
			c[k].Connect("127.0.0.1", nPort, null, null);
			WaitFor(c[k].isConnected);
			c[k].ReqURL("ACC_LogIn.asp?UDID=" + Guid.NewGuid() + "&LOC=kr", src => { if (src.readScene(2)) rid[k] = src.getIntArg(0); }, false);
			c[k].EnterRoom(1);
			WaitFor(() => rid[k] != 0 && c[k].nRoomID == 1);
			c[k].FindMatch(con, (p1, p2) => { if (p1 != null) seen[k] = new player[]{ p1, p2 }; });
		}
		WaitFor(() => seen[0] != null && seen[1] != null);
		return c;
	}

	[Fact]
	public void GuestLogInThroughTheGameFillsMyFromTheServersAnswer()
	{
		Host.Reset();
		Host.AddLevel("Intro", () => { });
		Host.AddLevel("MainMenu", () => { });
		Host.Start(1);
		csGame game = new GameObject("Game").AddComponent<csGame>();
		game.pfTips = Host.AddPrefab(null, () => new GameObject("pfTips"));
		csGame.typeLogIn = csGame.LOGIN_TYPE.Anonymous;
		csGame.strGuestUUID = Guid.NewGuid().ToString();
		csGame.myOrgName = "Tester";
		csGame.my = new player();
		csGame.nStar = 0;
		csGame.bDirty = false;
		csGame.MainJob.Clear();
		// as JOB.CONNECT connects, but to this port; the game's HANDSHAKE job then asks ACC_LogIn
		new csNetwork().Connect("127.0.0.1", nPort, game.OnNetworkConnected, game.AlarmMessage);
		WaitFor(() => csGame.my.RID != 0 && csGame.bDirty, () => Host.Frame(0.1f));
		game.SilientDisconnection();
		Assert.Equal("Tester", csGame.my.Name);
		Assert.Equal(csGame.ISOCOUNTRY.ToLower(), csGame.my.LOC);
		Assert.Equal(1000, csGame.my.RP);
		Assert.Equal(3, csGame.nStar);
	}

	[Fact]
	public void PairedPlayersHearEachOthersTalk()
	{
		int[] rid = new int[2];
		player[][] seen = new player[2][];
		csNetwork[] c = Pair(rid, seen);
		string[] heard = new string[2];
		for (int i = 0 ; i < 2 ; i++)
		{
			int k = i;
			Assert.Equal(rid.OrderBy(n => n), seen[k].Select(p => p.RID).OrderBy(n => n));
			c[k].cbTalk = (idFrom, type, data) => heard[k] = idFrom + ":" + Encoding.UTF8.GetString(data);
		}
		c[0].Talk(0, 0, csNetwork.ContentsType.Text, Encoding.UTF8.GetBytes("hello"));
		c[1].Talk(0, 0, csNetwork.ContentsType.Text, Encoding.UTF8.GetBytes("hi"));
		WaitFor(() => heard[0] != null && heard[1] != null);
		Assert.Equal(rid[0] + ":hello", heard[1]);
		Assert.Equal(rid[1] + ":hi", heard[0]);
		c[0].Disconnect();
		c[1].Disconnect();
	}

	[Fact]
	public void ReqConfirmMoveIsConfirmedToTheSenderAndPassedToTheOther()
	{
		csNetwork[] c = Pair(new int[2], new player[2][]);
		csNetwork.typeNotify[] got = new csNetwork.typeNotify[2];
		for (int i = 0 ; i < 2 ; i++)
		{
			int k = i;
			c[k].cbTalk = (idFrom, type, data) => got[k] = new csNetwork.typeNotify(data);
		}
		// as csBoard asks for a move
		c[0].Talk((byte)csBoard.MSG_TYPE.ReqConfirmMove, 5, 12, 0, null);
		WaitFor(() => got[0] != null && got[1] != null);
		Assert.Equal((int)csBoard.MSG_TYPE.ConfirmedMove, got[0].nNotifyType);
		Assert.Equal((int)csBoard.MSG_TYPE.ReqConfirmMove, got[1].nNotifyType);
		Assert.Equal(new int[]{ 5, 12, 5, 12 }, new int[]{ got[0].nParam1, got[0].nParam2, got[1].nParam1, got[1].nParam2 });
		c[0].Disconnect();
		c[1].Disconnect();
	}
}
