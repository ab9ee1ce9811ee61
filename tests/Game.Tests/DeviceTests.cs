/*
 * Drives the game through GameWorld and checks its device-facing behaviour. It covers options kept
 * across a reboot, local notifications scheduled on pause and cleared on resume, sound muting and
 * skipped one-shots, the user data carried in a customer mail, and timed hook refill. Each test
 * boots the world first. CatchAFishIntoTheTank logs in and hands the lobby reply to AppController,
 * so it must follow Boot. PlayerLoop simulates pauses and frames, and
 * NotificationManager.Scheduled shows what the game asked to schedule.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

public class DeviceTests
{
	/// <summary>Logs in, catches a fish on map 1 into the water tank (with seed 1 the first throw hooks it, spending one hook), then brings the lobby to AppController; returns the fish.</summary>
	static IDictionary CatchAFishIntoTheTank()
	{
		IDictionary login = GameWorld.Login();
		// Seeding must come before CatchIntoTank so the random rolls inside it repeat on every
		// run.
		UnityEngine.Random.InitState(1);
		IDictionary fish = GameWorld.CatchIntoTank();
		IDictionary lobby = GameWorld.Lobby();
		AppController app = GameWorld.App;
		// AppController takes the user index from the login reply before the lobby reply is given
		// to it.
		app.UIdx = (long)login["uidx"];
		app.RecvLobby(lobby);
		Assert.Equal(9L, app.Hook);
		return fish;
	}

	[Fact]
	public void OptionsAreKeptAcrossARestartAndPushOffSchedulesNothing()
	{
		string data = GameWorld.Boot();
		// Yards are the default unit, so 100 shows as 109.4 yd (100 / 0.9144 ≈ 109.36). After
		// switching to meters, the same 100 shows as 100.0 m.
		Assert.Equal("109.4 yd", Util.fishLineToStandardUnit(100f));
		SoundManager.Instance.EnableBGM = false;
		SoundManager.Instance.EnableEffect = false;
		ConfigManager.Instance.EnableVibrateEffect = false;
		ConfigManager.Instance.EnablePushAlram = false;
		ConfigManager.Instance.EnableWaterReflection = false;
		ConfigManager.Instance.StandardUnit = Global.eStandardUnit.meter;

		// The reboot reuses the first boot's data, and the asserts below show that the options set
		// after it survive.
		GameWorld.Boot(data);
		Assert.False(SoundManager.Instance.EnableBGM);
		Assert.False(SoundManager.Instance.EnableEffect);
		Assert.False(ConfigManager.Instance.EnableVibrateEffect);
		Assert.False(ConfigManager.Instance.EnablePushAlram);
		Assert.False(ConfigManager.Instance.EnableWaterReflection);
		Assert.Equal("100.0 m", Util.fishLineToStandardUnit(100f));

		CatchAFishIntoTheTank();
		// Reading Instance creates the notification manager, so it is there to receive the pause.
		_ = GameNotificationManager.Instance;
		// Push alarms are off, so nothing is scheduled even though a fish is growing in the tank.
		PlayerLoop.SendApplicationPause(true);
		Assert.Empty(NotificationManager.Scheduled);
	}

	[Fact]
	public void PausingSchedulesAttendanceHookRefillAndTheEarliestTankAndResumingCancelsThem()
	{
		GameWorld.Boot();
		IDictionary fish = CatchAFishIntoTheTank();
		TimeSpan grown = TimeSpan.FromMinutes(TableManager.Instance.GetFishGrade((long)fish["fish_grade_idx"]).GrowTime);
		// A second fish in the same tank grows an hour after the first; the next request (the lobby) stores it.
		GameWorld.CatchIntoTank();
		VirtualUserWaterTankDB tank = VirtualUserWaterTankDB.get();
		// max_date is kept as a string. It is parsed, moved one hour past the first fish, written
		// back, and stored by VirtualDB.update.
		tank.waterTanks[1].max_date = DateTime.Parse(tank.waterTanks[0].max_date).AddHours(1).ToString();
		VirtualDB.update(tank);
		GameWorld.Lobby();

		_ = GameNotificationManager.Instance;
		PlayerLoop.SendApplicationPause(true);
		// Keyed by Id: 1 is attendance, 2 is hook refill, 3 is the tank. There is no notice for
		// the second fish.
		var scheduled = NotificationManager.Scheduled.ToDictionary(n => n.Id);
		Assert.Equal(3, scheduled.Count);
		Assert.Equal(TimeSpan.FromHours(24), scheduled[1].Delay);
		Assert.Equal("Your daily attendance reward is waiting.", scheduled[1].Message);
		// The expected refill delay is written as 1 * 300 + 900, which is 1200 seconds.
		Assert.Equal(TimeSpan.FromSeconds(1 * 300 + 900), scheduled[2].Delay);
		// The tank notice follows the first fish's GrowTime in minutes. It may be up to 3 seconds
		// shorter, for the time that passed since the catch.
		Assert.InRange((grown - scheduled[3].Delay).TotalSeconds, 0, 3);

		PlayerLoop.SendApplicationPause(false);
		Assert.Empty(NotificationManager.Scheduled);
	}

	/// <summary>The name of the last one-shot SoundManager played: the stand-in's AudioSource never reports playing, so IsPlayOneShot cannot tell.</summary>
	static string LastOneShot()
	{
		// The private field is read by reflection. After a restart it is null until a one-shot
		// plays.
		return (string)typeof(SoundManager).GetField("m_oldOneShotName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.Instance);
	}

	[Fact]
	public void UnmutingRestoresTheBgmVolumeAndEffectsOffSilenceOneShotsAfterARestart()
	{
		string data = GameWorld.Boot();
		SoundManager sound = SoundManager.Instance;
		AudioSource bgm = sound.GetComponents<AudioSource>()[0];
		bgm.volume = 0.4f;
		sound.muteBgm(true);
		Assert.Equal(0f, bgm.volume);
		// Unmuting restores the volume held before muting, here 0.4.
		sound.muteBgm(false);
		Assert.Equal(0.4f, bgm.volume);

		sound.PlayOneShot("button");
		Assert.Equal("button", LastOneShot());
		sound.EnableEffect = false;
		// With effects off the one-shot is skipped, so the last name stays "button".
		sound.PlayOneShot("game_relling");
		Assert.Equal("button", LastOneShot());
		GameWorld.Boot(data);
		SoundManager.Instance.PlayOneShot("button");
		// The rebooted instance keeps effects off and has recorded no one-shot.
		Assert.Null(LastOneShot());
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
		// Everything after "&body=", which is 6 characters, is the unescaped body.
		string body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
		Assert.Contains("version : 1.0.0", body);
		// The user data sits after "->", and TrimEnd strips the trailing run of '<' and '-'.
		string mailData = body.Substring(body.IndexOf("->") + 2).TrimEnd('<', '-');

		GameWorld.Boot();
		// On a fresh boot, setMailData must restore exactly the UserDB string saved at login.
		new UserDataParser().setMailData(mailData);
		Assert.Equal(userDB, PlayerPrefs.GetString("UserDB"));
	}

	[Fact]
	public void HookRefillsOneHookWhenTheChargeTimeHasPassed()
	{
		GameWorld.Boot();
		CatchAFishIntoTheTank();
		AppController app = GameWorld.App;
		long hook = app.Hook;
		// 30 * 295 frames stay short of the charge time. The next 30 * 30 frames must cross it and
		// add one hook.
		PlayerLoop.RunFrames(30 * 295);
		Assert.Equal(hook, app.Hook);
		Assert.True(PlayerLoop.RunUntil(() => app.Hook == hook + 1, 30 * 30));
	}
}
