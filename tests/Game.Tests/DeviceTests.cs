using System;
using System.Collections;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;
using Zenderex.Network;

public class DeviceTests
{
	static AppController App
	{
		get { return SingletonMonoBehaviour<AppController>.Instance; }
	}

	/// <summary>Logs in, catches a fish on map 1 into the water tank (the throw spends a hook), then brings the lobby to AppController.</summary>
	static void CatchAFishIntoTheTank()
	{
		IDictionary login = GameWorld.Login();
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.FishingGround(0, "", 1, go, cb))));
		UnityEngine.Random.InitState(1);
		IDictionary fish = (IDictionary)GameWorld.Send((go, cb) => Packet.FishingThrow(0, "", 1, 0, "p", "p", 0, go, cb))["fish"];
		Assert.Equal("f", fish["fish_type"]);
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.FishingWaterTank(0, "", go, cb))));
		IDictionary lobby = GameWorld.Lobby();
		App.UIdx = (long)login["uidx"];
		App.RecvLobby(lobby);
	}

	[Fact]
	public void OptionsAreKeptAcrossARestartAndPushOffSchedulesNothing()
	{
		string data = GameWorld.Boot();
		Assert.Equal("109.4 yd", Util.fishLineToStandardUnit(100f));
		SoundManager.Instance.EnableBGM = false;
		SoundManager.Instance.EnableEffect = false;
		ConfigManager.Instance.EnableVibrateEffect = false;
		ConfigManager.Instance.EnablePushAlram = false;
		ConfigManager.Instance.EnableWaterReflection = false;
		ConfigManager.Instance.StandardUnit = Global.eStandardUnit.meter;

		GameWorld.Boot(data);
		Assert.False(SoundManager.Instance.EnableBGM);
		Assert.False(SoundManager.Instance.EnableEffect);
		Assert.False(ConfigManager.Instance.EnableVibrateEffect);
		Assert.False(ConfigManager.Instance.EnablePushAlram);
		Assert.False(ConfigManager.Instance.EnableWaterReflection);
		Assert.Equal("100.0 m", Util.fishLineToStandardUnit(100f));

		CatchAFishIntoTheTank();
		_ = GameNotificationManager.Instance;
		PlayerLoop.SendApplicationPause(true);
		Assert.Empty(NotificationManager.Scheduled);
	}

	[Fact]
	public void AutoSettingsAreKeptAcrossARestart()
	{
		string data = GameWorld.Boot();
		Assert.False(AutoManager.Instance.EnableRePurchase);
		Assert.True(AutoManager.Instance.EnableWaterTankPut);
		AutoManager.Instance.EnableRePurchase = true;
		AutoManager.Instance.EnableWaterTankPut = false;

		GameWorld.Boot(data);
		Assert.True(AutoManager.Instance.EnableRePurchase);
		Assert.False(AutoManager.Instance.EnableWaterTankPut);
	}

	[Fact]
	public void PausingSchedulesAttendanceHookRefillAndTheEarliestTankAndResumingCancelsThem()
	{
		GameWorld.Boot();
		CatchAFishIntoTheTank();
		TimeSpan grown = DateTime.Parse(new VirtualUserWaterTanksDAO().readMinimumMaxDateByWaterTank((int)App.UIdx)) - DateTime.Now;

		_ = GameNotificationManager.Instance;
		PlayerLoop.SendApplicationPause(true);
		var scheduled = NotificationManager.Scheduled.ToDictionary(n => n.Id);
		Assert.Equal(3, scheduled.Count);
		Assert.Equal(TimeSpan.FromHours(24), scheduled[1].Delay);
		Assert.Equal("Your daily attendance reward is waiting.", scheduled[1].Message);
		Assert.Equal(TimeSpan.FromSeconds(1 * 300 + 900), scheduled[2].Delay);
		Assert.InRange((scheduled[3].Delay - grown).TotalSeconds, -2, 2);

		PlayerLoop.SendApplicationPause(false);
		Assert.Empty(NotificationManager.Scheduled);
	}

	[Fact]
	public void SoundPlaysAndStopsByNameWithoutItsClips()
	{
		GameWorld.Boot();
		SoundManager sound = SoundManager.Instance;
		sound.PlayBGM("bgm_lobby_worldmap");
		sound.PlayOneShot("button");
		sound.PlayLoopEffect("game_relling");
		sound.StopLoopEffect("game_relling");
		sound.muteBgm(true);
		AudioSource bgm = sound.GetComponents<AudioSource>()[0];
		Assert.Equal(0f, bgm.volume);
		sound.muteBgm(false);
		Assert.Equal(1f, bgm.volume);
		Assert.Null(bgm.clip);
		sound.EnableEffect = false;
		sound.StopBGM();
	}

	[Fact]
	public void CustomerMailCarriesTheUsersDataToTheHelpAddress()
	{
		GameWorld.Boot();
		GameWorld.Login();
		string userDB = PlayerPrefs.GetString("UserDB");
		new CustomerMail().sendUserData();
		string url = Application.LastOpenedURL;
		Assert.StartsWith("mailto:help@localhost?subject=Contact%20Us&body=", url);
		string body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
		Assert.Contains("version : 1.0.0", body);
		string mailData = body.Substring(body.IndexOf("->") + 2).TrimEnd('<', '-');

		GameWorld.Boot();
		new UserDataParser().setMailData(mailData);
		Assert.Equal(userDB, PlayerPrefs.GetString("UserDB"));
	}

	[Fact]
	public void HookRefillsOneHookWhenTheChargeTimeHasPassed()
	{
		GameWorld.Boot();
		CatchAFishIntoTheTank();
		long hook = App.Hook;
		PlayerLoop.RunFrames(30 * 295);
		Assert.Equal(hook, App.Hook);
		Assert.True(PlayerLoop.RunUntil(() => App.Hook == hook + 1, 30 * 30));
	}
}
