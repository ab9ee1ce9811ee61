// The start: runs EntryRootViewController, the first scene's root, until the Intro scene is requested.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// persistentDataPath (GAME_DATA_PATH) and Resources.RootPath default to folders beside the program.
		Console.WriteLine("Data folder: " + Application.persistentDataPath);

		// The first scene's root and its one widget, the blended logo.
		GameObject root = new GameObject("EntryRootViewController");
		GameObject logo = new GameObject("BlendingLogo");
		logo.transform.parent = root.transform;
		EntryRootViewController entry = root.AddComponent<EntryRootViewController>();
		entry.m_uiBlendingLogo = logo.AddComponent<UITexture>();

		PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<AppController>() != null, 30);
		PlayerLoop.RunFrames(5);

		if (UnityEngine.Object.FindObjectOfType<AppController>() == null)
		{
			Console.WriteLine("AppController did not come up.");
			return 1;
		}
		Console.WriteLine("Language: " + AppSettings.Instance.Language + ". The Intro scene was requested; its loading indicator "
			+ "and screens are UI prefabs, Unity assets that are not part of this build, so the start ends here.");
		return 0;
	}
}
