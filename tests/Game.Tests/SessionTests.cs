using System.Collections;
using UnityEngine;
using Xunit;
using Zenderex.Network;

public class SessionTests
{
	/// <summary>Kept disabled so that its Start never hooks the requests to the UI indicator.</summary>
	static AppController App
	{
		get
		{
			AppController app = SingletonMonoBehaviour<AppController>.Instance;
			app.enabled = false;
			return app;
		}
	}

	static IDictionary Login()
	{
		IDictionary reply = GameWorld.Login();
		App.UIdx = (long)reply["uidx"];
		App.AdmitCode = (string)reply["admit_code"];
		return reply;
	}

	/// <summary>Runs frames until the gift box path (requestAllGifts -> GiftReceiveAll -> RecvGiftReceiveAll) has moved the gold.</summary>
	static void ReceiveGifts(IDictionary reply)
	{
		long gold = App.Gold;
		ViewControllerManager.Instance.requestAllGifts(reply, null, null);
		Assert.True(PlayerLoop.RunUntil(() => App.Gold != gold, 30), "gifts not received");
	}

	[Fact]
	public void LoginCreatesTheUserAndFindsItAgainAfterARestart()
	{
		string data = GameWorld.Boot();
		IDictionary first = GameWorld.Login();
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
		App.RecvLobby(GameWorld.Send((go, cb) => Packet.Lobby(App.UIdx, App.AdmitCode, go, cb)));
		Assert.Equal(1L, App.Level);
		Assert.Equal(1000L, App.Gold);
		Assert.Equal(20L, App.Cash);
		Assert.Equal(10L, App.Hook);
		Assert.Equal(5L, App.UserItemCount);
		Assert.True(App.GetEquipTool("rod").IsUse);
		Assert.Equal(30L, App.GetEquipItem("fish_bait").ItemCount);
		Assert.False(App.GetEquipItem("ground_bait").IsUse);
	}

	[Fact]
	public void AttendanceGivesTheDaysRewardThroughTheGiftBox()
	{
		GameWorld.Boot();
		Assert.Equal(0L, Login()["attendance_flag"]);
		App.RecvLobby(GameWorld.Lobby());
		IDictionary sheet = GameWorld.Send((go, cb) => Packet.EventAttendance(App.UIdx, App.AdmitCode, go, cb));
		Assert.Equal(7, ((IList)sheet["roll_book"]).Count);
		long day = (long)sheet["login_count"] + 1;
		IDictionary reward = GameWorld.Send((go, cb) => Packet.EventAttendanceReward(App.UIdx, App.AdmitCode, day, go, cb));
		Assert.Equal(1000L, GameWorld.Code(reward));
		ReceiveGifts(reward);
		Assert.Equal(1500L, App.Gold);
		sheet = GameWorld.Send((go, cb) => Packet.EventAttendance(App.UIdx, App.AdmitCode, go, cb));
		Assert.Equal(1L, sheet["login_count"]);
		Assert.Equal(1L, sheet["attendance_flag"]);
		Assert.Equal(1L, Login()["attendance_flag"]);
	}

	[Fact]
	public void AttendanceRewardIsRefusedForAnotherDayOrASecondTimeToday()
	{
		GameWorld.Boot();
		Login();
		Assert.Equal(2093L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.EventAttendanceReward(0, "", 2, go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.EventAttendanceReward(0, "", 1, go, cb))));
		Assert.Equal(2025L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.EventAttendanceReward(0, "", 2, go, cb))));
	}

	[Fact]
	public void FinishingTheTutorialGivesItsRewardThroughTheGiftBox()
	{
		GameWorld.Boot();
		Login();
		App.RecvLobby(GameWorld.Lobby());
		long finish = TableManager.Instance.GetGlobalInt("tutorial_finish_step");
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(App.UIdx, App.AdmitCode, finish, go, cb))));
		IDictionary reward = GameWorld.Send((go, cb) => Packet.TutorialReward(App.UIdx, App.AdmitCode, go, cb));
		Assert.Equal(1000L, GameWorld.Code(reward));
		ReceiveGifts(reward);
		Assert.Equal(3000L, App.Gold);
		Assert.Equal(30L, App.Cash);
		Assert.Equal(20L, App.Hook);
	}

	[Fact]
	public void TutorialRefusesAStepBackAndARewardBeforeTheEndOrTwice()
	{
		GameWorld.Boot();
		Login();
		Assert.Equal(1002L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.TutorialReward(0, "", go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(0, "", 2, go, cb))));
		Assert.Equal(1002L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.Tutorial(0, "", 1, go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.TutorialReward(0, "", go, cb))));
		Assert.Equal(2025L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.TutorialReward(0, "", go, cb))));
	}

	[Fact]
	public void EventPackageListsNoPackagesOnTheVirtualServer()
	{
		GameWorld.Boot();
		Login();
		IDictionary reply = GameWorld.Send((go, cb) => Packet.EventPackage(App.UIdx, App.AdmitCode, go, cb));
		Assert.Equal(1000L, GameWorld.Code(reply));
		Assert.Empty((IList)reply["packages"]);
	}

	[Fact]
	public void AfterARestartMidFishingTheLobbyLeadsBackToTheLastMap()
	{
		string data = GameWorld.Boot();
		GameWorld.Login();
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.FishingGround(0, "", 1, go, cb))));
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.FishingThrow(0, "", 1, 0, "p", "p", 1, go, cb))));
		GameWorld.Boot(data);
		Login();
		App.RecvLobby(GameWorld.Lobby());
		Assert.True(App.isLastFishing);
		IDictionary map = GameWorld.Send((go, cb) => Packet.EnteredMap(App.UIdx, App.AdmitCode, go, cb));
		Assert.Equal(1L, map["entered_map_idx"]);
		Assert.Equal(0L, ((IDictionary)GameWorld.Lobby()["game"])["isLastFishing"]);
	}
}
