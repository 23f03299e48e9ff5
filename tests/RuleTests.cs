/*
 * Checks single rules of the box, scoring, save, settings and timeline code, mostly by calling
 * manager methods directly instead of playing whole songs. Where a rule sits behind private state,
 * reflection reaches it: BoxManager's modeTime field and UIManager's Start method. Random outcomes
 * are handled by repeating a drop until ice appears, or by summing over many drops.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestScene;

// The rules the jobs rest on, and the faults of the first commit that were mended.
public class RuleTests
{
	[Fact]
	public void DropBoxLeavesGapOrIceByModeAndResetForgetsRows()
	{
		Scene.Load(NewPrefs());
		int ices = 0;
		foreach (Mode mode in new Mode[] { Mode.idle, Mode.hide, Mode.Move, Mode.ice, Mode.mix })
		{
			// InitBoxState forgets every row, so key 1 is unknown again before each mode drops its
			// twenty lines.
			Boxes.InitBoxState();
			Assert.Null(BoxManager.GetBoxLineInKey(1));
			Boxes.curMode = mode;
			for (int row = 1; row <= 20; row++)
			{
				Boxes.DropBox(0);
				Box[] lanes = BoxManager.GetBoxLineInKey(row).secBoxes;
				// In every mode each line holds exactly three regular boxes, and ice is added only
				// in ice and mix; the first line dropped stays the top line.
				int regular = System.Array.FindAll(lanes, b => b != null && !Boxes.iceList.Contains(b.gameObject)).Length;
				Assert.Equal(3, regular);
			}
			Assert.Equal(1, Boxes.currentTopBoxLine.row);
			if (mode == Mode.ice || mode == Mode.mix)
			{
				ices += Boxes.iceList.Count;
			}
			else
			{
				Assert.Empty(Boxes.iceList);
			}
		}
		// Ice is random, so only the total over the forty ice and mix lines has to be nonzero.
		Assert.True(ices > 0);
	}

	[Fact]
	public void IceLaneClearsTheRow()
	{
		Scene scene = Started();
		// DropBox(3) is repeated until the random drop gives a line with ice.
		do
		{
			Boxes.InitBoxState();
			Boxes.curMode = Mode.ice;
			Boxes.DropBox(3);
		}
		while (Boxes.iceList.Count == 0);

		// Lane(true) counts ice as open; the tap scores, row 2 becomes next and the first ice box
		// is switched off.
		scene.Tap(Lane(true));
		scene.Wait(1);
		Assert.Equal(1, Game.ComboNum);
		Assert.False(Boxes.iceList[0].activeSelf);
		Assert.Equal(2, Boxes.currentTopRow);
	}

	[Fact]
	public void BoxSectorIsTheLaneWithinATenth()
	{
		Scene.Load(NewPrefs());
		// An x within a tenth of a lane matches it: 0.55 gives lane 2, 1.45 gives lane 3, and 5
		// matches none, giving 0; y plays no part.
		Assert.Equal(2, Boxes.GetBoxSector(new Vector3(0.55f, 0, 0)));
		Assert.Equal(3, Boxes.GetBoxSector(new Vector3(1.45f, 2, 0)));
		Assert.Equal(0, Boxes.GetBoxSector(new Vector3(5, 0, 0)));
	}

	[Fact]
	public void EmptyPoolFiresNothing()
	{
		Scene scene = Started();
		scene.Wait(0.5f);
		// With every pooled box active there is none left to fire, so the tap plays no sound.
		foreach (GameObject box in Boxes.boxList)
		{
			box.SetActive(true);
		}

		scene.Tap(1);
		Assert.Empty(Sound.GetComponent<AudioSource>().oneShots);
	}

	[Fact]
	public void MultiplierStepsAndNotices()
	{
		Started();
		int[] before = { 0, 49, 99, 149 };
		string[] notices = { "", "x2", "x3", "x4" };
		for (int i = 0; i < before.Length; i++)
		{
			// Scoring from combos of 0, 49, 99 and 149 adds 1, 2, 3 and 4 points, and reaching 50,
			// 100 and 150 shows "x2", "x3" and "x4"; the final 150 is kept as topComboNum.
			Game.ComboNum = before[i];
			int score = Game.score;
			Game.OnCombo(Vector3.zero);
			Assert.Equal(i + 1, Game.score - score);
			Assert.Equal(notices[i], UI.comboNoti.activeSelf ? UI.comboNoti.GetComponent<UILabel>().text : "");
		}
		Assert.Same(UI.comboGaugex4, UI.currentComboGauge);
		Assert.Equal(150, Game.topComboNum);
	}

	[Fact]
	public void TopScoreIsKeptPerTrackAcrossReload()
	{
		string prefs = NewPrefs();
		// Scores of 9 then 4 on track 1: the lower one leaves the saved 9 in place, and track 0
		// still reads 0 after reload.
		foreach (int score in new int[] { 9, 4 })
		{
			Scene scene = Scene.Load(prefs);
			scene.Swipe(1);
			scene.Click("start");
			Game.score = score;
			Game.OnGameOver();
		}

		Scene reloaded = Scene.Load(prefs);
		Assert.Equal(0, Game.topScore);
		reloaded.Swipe(1);
		Assert.Equal(9, Game.topScore);
	}

	[Fact]
	public void MainPartOfFirstTrackCyclesModeEvery15Seconds()
	{
		Scene scene = Started();
		SetSongTime(scene, 136);
		// Setting the private modeTime to 15 makes the next short wait switch mode, cycling
		// through ice, hide, Move, mix and idle.
		FieldInfo modeTime = typeof(BoxManager).GetField("modeTime", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (Mode next in new Mode[] { Mode.ice, Mode.hide, Mode.Move, Mode.mix, Mode.idle })
		{
			modeTime.SetValue(Boxes, 15f);
			scene.Wait(0.05f);
			Assert.Equal(next, Boxes.curMode);
		}
	}

	[Fact]
	public void TogglesFollowTheirOwnSettingAtStart()
	{
		Scene.Load(NewPrefs());
		Sound.SOUNDONOFF = 1;
		// Start runs again with SOUNDONOFF at 1; the two toggles come out at alpha 1 and 0.5, each
		// set from its own setting.
		typeof(UIManager).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(UI, null);

		Assert.Equal(1f, UI.setting.transform.GetChild(2).GetComponent<TweenAlpha>().to);
		Assert.Equal(0.5f, UI.setting.transform.GetChild(3).GetComponent<TweenAlpha>().to);
	}

	[Fact]
	public void ColorMixStopsAtWhite()
	{
		Scene scene = Scene.Load(NewPrefs());
		UI.StartColorMix();
		scene.Wait(1.6f);

		// After 1.6 seconds the red channel has reached 1 and is not pushed past it.
		Assert.InRange(UI.invertCurtonShader.material.color.r, 0.99f, 1.001f);
	}

	[Fact]
	public void LaneFiveFiresNothing()
	{
		Scene scene = Started();
		scene.Wait(0.5f);

		// Lanes run from 1 to 4, so lane 5 fires nothing.
		Boxes.activateFireBox(5);
		Assert.Empty(Sound.GetComponent<AudioSource>().oneShots);
	}

	[Fact]
	public void SecondTrackSetsSpeedAt142AndAcceleratesFrom142Point5()
	{
		Scene scene = Scene.Load(NewPrefs());
		scene.Swipe(1);
		scene.Click("start");
		Boxes.curMode = Mode.mix;

		// At 142.2 s the speed is 1.7 and the mix set above is replaced by idle; by 142.6 s the
		// speed has risen.
		SetSongTime(scene, 142.2f);
		Assert.Equal(1.7f, Boxes.boxDownSpeed);
		Assert.Equal(Mode.idle, Boxes.curMode);
		SetSongTime(scene, 142.6f);
		Assert.True(Boxes.boxDownSpeed > 1.7f);
	}
}
