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

	/// <summary>A cast on the entered map as the game screen sends it (mul 1, tide 0, perfect cast and ground bait); returns the fish on the line.</summary>
	public static IDictionary Throw(long victory)
	{
		IDictionary reply = Send((go, cb) => Packet.FishingThrow(0, "", 1, 0, "p", "p", victory, go, cb));
		Assert.Equal(1000L, Code(reply));
		return (IDictionary)reply["fish"];
	}
}
