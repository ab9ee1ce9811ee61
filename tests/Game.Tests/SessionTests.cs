/*
 * Covers login, lobby, attendance, tutorial and restart behaviour of the in-process server. It
 * adds two client-side checks: a request whose caller object is destroyed, and a table patch that
 * fails to load. Boot returns the saved state as a string and Boot(data) restarts from it, which
 * shows that the user, tutorial step and last-fishing flag survive. The local Login copies uidx
 * and admit_code into AppController so that later requests can send app.UIdx and app.AdmitCode.
 * ReceiveGifts drives the client's own gift box path frame by frame.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenderex.Network;

public class SessionTests
{
	static IDictionary Login()
	{
		IDictionary reply = GameWorld.Login();
		GameWorld.App.UIdx = (long)reply["uidx"];
		GameWorld.App.AdmitCode = (string)reply["admit_code"];
		return reply;
	}

	/// <summary>Runs frames until the gift box path (requestAllGifts -> GiftReceiveAll -> RecvGiftReceiveAll) has moved the gold.</summary>
	static void ReceiveGifts(IDictionary reply)
	{
		long gold = GameWorld.App.Gold;
		ViewControllerManager.Instance.requestAllGifts(reply, null, null);
		// Stops as soon as gold changes, or fails after 30 frames. A reward that carries no gold
		// would therefore fail here even if it was received.
		Assert.True(PlayerLoop.RunUntil(() => GameWorld.App.Gold != gold, 30), "gifts not received");
	}

	[Fact]
	public void LoginCreatesTheUserAndFindsItAgainAfterARestart()
	{
		string data = GameWorld.Boot();
		IDictionary first = GameWorld.Login();
		// A new user starts at tutorial step 0, and the restart keeps both the uidx and the step 1
		// set before it.
		Assert.Equal(0L, first["tutorial_step"]);
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(0, "", 1, go, cb))));
		GameWorld.Boot(data);
		IDictionary again = GameWorld.Login();
		Assert.Equal(first["uidx"], again["uidx"]);
		Assert.Equal(1L, again["tutorial_step"]);
	}

	[Fact]
	public void LobbyBringsCurrenciesLevelAndTheDefaultEquipmentToAppController()
	{
		GameWorld.Boot();
		Login();
		AppController app = GameWorld.App;
		app.RecvLobby(GameWorld.Send((go, cb) => Packet.Lobby(app.UIdx, app.AdmitCode, go, cb)));
		// These new-account values are the bases that the other test classes subtract from.
		Assert.Equal(1L, app.Level);
		Assert.Equal(1000L, app.Gold);
		Assert.Equal(20L, app.Cash);
		Assert.Equal(10L, app.Hook);
		Assert.Equal(5L, app.UserItemCount);
		Assert.True(app.GetEquipTool("rod").IsUse);
		Assert.Equal(30L, app.GetEquipItem("fish_bait").ItemCount);
		Assert.False(app.GetEquipItem("ground_bait").IsUse);
	}

	[Fact]
	public void ARequestWhoseScreenClosedBeforeTheReplyLeavesTheNextRequestItsOwnPacket()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameObject screen = new GameObject("screen");
		// The lobby request's caller is destroyed after one frame. The coupon request sent
		// afterwards must still get its own success reply.
		Packet.Lobby(0, "", screen, json => { });
		PlayerLoop.RunFrame();
		Object.DestroyImmediate(screen);
		PlayerLoop.RunFrame();
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Coupon("WELCOMEANGLER")));
	}

	[Fact]
	public void AFailedTablePatchLeavesTheBundledTables()
	{
		GameWorld.Boot();
		TableManager tables = SingletonMonoBehaviour<TableManager>.Instance;
		// A missing patch folder makes LoadPatchFile return false, and the tables bundled at boot
		// still answer.
		Assert.False(tables.LoadPatchFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", "no-patch")));
		Assert.NotNull(tables.GetFish(1));
		Assert.Equal(10, tables.getWeeklyFishes().Distinct().Count());
	}

	[Fact]
	public void AttendanceGivesTheDaysRewardThroughTheGiftBox()
	{
		GameWorld.Boot();
		Assert.Equal(0L, Login()["attendance_flag"]);
		AppController app = GameWorld.App;
		app.RecvLobby(GameWorld.Lobby());
		IDictionary sheet = GameWorld.Send((go, cb) => Packet.EventAttendance(app.UIdx, app.AdmitCode, go, cb));
		Assert.Equal(7, ((IList)sheet["roll_book"]).Count);
		// The next day is login_count + 1, which is day 1 on a new account, as the later sheet's
		// login_count of 1 confirms.
		long day = (long)sheet["login_count"] + 1;
		IDictionary reward = GameWorld.Send((go, cb) => Packet.EventAttendanceReward(app.UIdx, app.AdmitCode, day, go, cb));
		Assert.Equal(1000L, GameWorld.Code(reward));
		ReceiveGifts(reward);
		// The day's reward arrives through the gift box: 1000 → 1500 gold.
		Assert.Equal(1500L, app.Gold);
		sheet = GameWorld.Send((go, cb) => Packet.EventAttendance(app.UIdx, app.AdmitCode, go, cb));
		Assert.Equal(1L, sheet["login_count"]);
		Assert.Equal(1L, sheet["attendance_flag"]);
		// A fresh login now reports attendance as done.
		Assert.Equal(1L, Login()["attendance_flag"]);
	}

	[Fact]
	public void AttendanceRewardIsRefusedForAnotherDayOrASecondTimeToday()
	{
		GameWorld.Boot();
		Login();
		// Day 2 before day 1 gets 2093, day 1 pays, and day 2 on the same day then gets 2025.
		Assert.Equal(2093L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.EventAttendanceReward(0, "", 2, go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.EventAttendanceReward(0, "", 1, go, cb))));
		Assert.Equal(2025L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.EventAttendanceReward(0, "", 2, go, cb))));
	}

	[Fact]
	public void FinishingTheTutorialGivesItsRewardThroughTheGiftBox()
	{
		GameWorld.Boot();
		Login();
		AppController app = GameWorld.App;
		app.RecvLobby(GameWorld.Lobby());
		long finish = TableManager.Instance.GetGlobalInt("tutorial_finish_step");
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(app.UIdx, app.AdmitCode, finish, go, cb))));
		IDictionary reward = GameWorld.Send((go, cb) => Packet.TutorialReward(app.UIdx, app.AdmitCode, go, cb));
		Assert.Equal(1000L, GameWorld.Code(reward));
		ReceiveGifts(reward);
		// The tutorial reward takes gold from 1000 to 3000, cash from 20 to 30 and hooks from 10
		// to 20.
		Assert.Equal(3000L, app.Gold);
		Assert.Equal(30L, app.Cash);
		Assert.Equal(20L, app.Hook);
	}

	[Fact]
	public void TutorialRefusesAStepBackAndARewardBeforeTheEndOrTwice()
	{
		GameWorld.Boot();
		Login();
		// A reward before the end and a step back both get 1002. After step 2 the reward pays, and
		// a second claim gets 2025.
		Assert.Equal(1002L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.TutorialReward(0, "", go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(0, "", 2, go, cb))));
		Assert.Equal(1002L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(0, "", 1, go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.TutorialReward(0, "", go, cb))));
		Assert.Equal(2025L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.TutorialReward(0, "", go, cb))));
	}

	[Fact]
	public void AfterARestartMidFishingTheLobbyLeadsBackToTheLastMap()
	{
		string data = GameWorld.Boot();
		GameWorld.Login();
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Ground(1)));
		// One cast on map 1 before the restart is what sets the last-fishing state.
		GameWorld.Throw(1);
		GameWorld.Boot(data);
		Login();
		AppController app = GameWorld.App;
		app.RecvLobby(GameWorld.Lobby());
		Assert.True(app.isLastFishing);
		IDictionary map = GameWorld.Send((go, cb) => Packet.EnteredMap(app.UIdx, app.AdmitCode, go, cb));
		Assert.Equal(1L, map["entered_map_idx"]);
		// Once EnteredMap has answered with map 1, the stored isLastFishing flag is 0.
		Assert.Equal(0L, GameWorld.Game()["isLastFishing"]);
	}
}
