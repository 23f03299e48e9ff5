using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its singletons in statics, as the engine does, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestScene
{
	public static GameManager Game { get { return GameManager.instance; } }
	public static BoxManager Boxes { get { return BoxManager.instance; } }
	public static UIManager UI { get { return UIManager.instance; } }
	public static SoundManager Sound { get { return SoundManager.instance; } }

	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".txt");
	}

	public static Scene Started(string prefs = null)
	{
		Scene scene = Scene.Load(prefs ?? NewPrefs());
		scene.Click("start");
		return scene;
	}

	// First lane (1 to 4) of the lowest row that is open (empty or ice), or that holds a box.
	public static int Lane(bool open)
	{
		BoxLine line = BoxManager.GetBoxLineInKey(Boxes.currentTopRow);
		for (int i = 0; i < 4; i++)
		{
			Box box = line.secBoxes[i];
			if ((box == null || Boxes.iceList.Contains(box.gameObject)) == open)
			{
				return i + 1;
			}
		}
		return 0;
	}

	public static void SetSongTime(Scene scene, float seconds)
	{
		Sound.bgm.time = seconds;
		scene.Wait(0.1f);
	}
}
