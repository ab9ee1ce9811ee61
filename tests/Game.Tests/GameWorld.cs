using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Zenderex.Network;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the Unity stand-in in a fresh PlayerPrefs folder with the tables loaded, and drives Packet calls frame by frame.</summary>
public static class GameWorld
{
	public static string Boot(string dataPath = null)
	{
		PlayerLoop.Reset();
		Restart();
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = dataPath;
		Assert.NotNull(SingletonMonoBehaviour<TableManager>.Instance);
		return dataPath;
	}

	/// <summary>A restart of the app: the plain-class singletons (the virtual DB cache among them) start empty.</summary>
	public static void Restart()
	{
		foreach (Type type in typeof(VirtualDBManager).Assembly.GetTypes())
		{
			for (Type t = type.BaseType; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SA_NonMonoSingleton<>))
				{
					t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				}
			}
		}
	}

	/// <summary>Sends a request the way a screen does (a callback object and a callback) and runs frames until the reply.</summary>
	public static IDictionary Send(Action<GameObject, GameServer.OnRecvCallBack> request)
	{
		IDictionary reply = null;
		GameObject caller = new GameObject("caller");
		request(caller, json => reply = json);
		Assert.True(PlayerLoop.RunUntil(() => reply != null, 30), "no reply");
		return reply;
	}

	public static long Code(IDictionary reply)
	{
		return (long)reply["code"];
	}

	public static IDictionary Login()
	{
		IDictionary reply = Send((go, cb) => Packet.Login(SystemInfo.deviceUniqueIdentifier, "n", "", "", "", go, cb));
		Assert.Equal(1000L, Code(reply));
		return reply;
	}

	public static IDictionary Lobby()
	{
		IDictionary reply = Send((go, cb) => Packet.Lobby(0, "", go, cb));
		Assert.Equal(1000L, Code(reply));
		return reply;
	}

	/// <summary>The lobby's "game": the stored currencies, level and state.</summary>
	public static IDictionary Game()
	{
		return (IDictionary)Lobby()["game"];
	}

	/// <summary>The AppController, kept disabled: its Start would hook every request to the request indicator of a UI root this world has none of.</summary>
	public static AppController App
	{
		get
		{
			AppController app = SingletonMonoBehaviour<AppController>.Instance;
			app.enabled = false;
			return app;
		}
	}

	public static IDictionary ShopBuy(long shopItemIdx)
	{
		return Send((go, cb) => Packet.ShopBuy(0, "", shopItemIdx, go, cb));
	}

	public static IDictionary Coupon(string code)
	{
		return Send((go, cb) => Packet.Coupon(0, "", code, go, cb));
	}

	public static IDictionary ReceiveAll()
	{
		return Send((go, cb) => Packet.GiftReceiveAll(0, "", go, cb));
	}

	/// <summary>Redeems the coupon and takes its gifts: 1000 gold and 30 cash.</summary>
	public static void RedeemCoupon()
	{
		Assert.Equal(1000L, Code(Coupon("WELCOMEANGLER")));
		Assert.Equal(1000L, Code(ReceiveAll()));
	}

	public static IDictionary Ground(long mapIdx)
	{
		return Send((go, cb) => Packet.FishingGround(0, "", mapIdx, go, cb));
	}

	/// <summary>A cast on the entered map as the game screen sends it (mul 1, tide 0, perfect cast and ground bait); returns the fish on the line.</summary>
	public static IDictionary Throw(long victory)
	{
		IDictionary reply = Send((go, cb) => Packet.FishingThrow(0, "", 1, 0, "p", "p", victory, go, cb));
		Assert.Equal(1000L, Code(reply));
		return (IDictionary)reply["fish"];
	}

	public static IDictionary PutIntoTank()
	{
		return Send((go, cb) => Packet.FishingWaterTank(0, "", go, cb));
	}

	/// <summary>Enters map 1 and casts until a fish (not a material) is on the line; returns that fish.</summary>
	public static IDictionary HookFish()
	{
		Assert.Equal(1000L, Code(Ground(1)));
		for (long victory = 1; ; victory++)
		{
			IDictionary fish = Throw(victory);
			if ((string)fish["fish_type"] == "f")
			{
				return fish;
			}
		}
	}

	public static IDictionary CatchIntoTank()
	{
		IDictionary fish = HookFish();
		Assert.Equal(1000L, Code(PutIntoTank()));
		return fish;
	}
}
