using System;
using System.Globalization;

// Starts the game: loads the scene, then reads one command a line until the input ends and prints
// the game's status after each.
Scene scene = Scene.Load();
Console.WriteLine(scene.Status());

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
	{
		scene.Wait(seconds);
	}
	else if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out int lane) && lane >= 1 && lane <= 4)
	{
		scene.Tap(lane);
	}
	else if (words.Length == 2 && words[0] == "swipe" && (words[1] == "left" || words[1] == "right"))
	{
		scene.Swipe(words[1] == "right" ? 1 : -1);
	}
	else if (words.Length == 2 && words[0] == "click" && scene.HasButton(words[1]))
	{
		if (!scene.Click(words[1]))
		{
			Console.WriteLine(words[1] + " is not shown now");
		}
	}
	else
	{
		Console.WriteLine("usage: wait SECONDS | tap 1-4 | swipe left|right | click start|retry|home|up|down|share|setting|sound|bgm|leaderboard|achievements|pause");
		continue;
	}
	Console.WriteLine(scene.Status());
}
