/*
 * Exercises the game end to end through TestScene: each test loads a scene from a fresh temporary
 * prefs file and drives it with clicks, swipes, taps and waits. It then reads the managers' public
 * state through the Game, Boxes, UI and Sound shortcuts. Prefs files are seeded by writing lines
 * such as "TopScore2 7" before loading, and they are read back as text after a game over.
 * Song-time checks seek the background music, then wait a tenth of a second so the managers see
 * the new position.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static TestScene;

// One test a job of the game, driven through the scene as a player would.
public class JobTests
{
	[Fact]
	public void TrackSelectWrapsBothWays()
	{
		string prefs = NewPrefs();
		// The seed gives track 2 a top score of 7, so the label check below shows which track "up"
		// selected.
		File.WriteAllText(prefs, "TopScore2 7\n");
		Scene scene = Scene.Load(prefs);

		// From track 0, "up" lands on track 2, and one swipe from there returns to track 0, so
		// selection wraps both ways; the top score follows, 7 for track 2 and 0 for track 0.
		scene.Click("up");
		Assert.Equal("Momentum", UI.mainBGMLabel.text);
		Assert.Equal("Momentum", Sound.bgm.clip.name);
		Assert.Equal("7", UI.scoreLabel.text);

		scene.Swipe(1);
		Assert.Equal("Skystrike", UI.mainBGMLabel.text);
		Assert.Equal(0, Sound.currentBgm);
		Assert.Equal(0, Game.topScore);

		// A reloaded scene's swipes no longer reach the managers it destroyed.
		SoundManager destroyed = Sound;
		scene = Scene.Load(prefs);
		scene.Swipe(1);
		Assert.Equal(0, destroyed.currentBgm);
		Assert.Equal(1, Sound.currentBgm);
	}

	[Fact]
	public void StartSwitchesScreensAndPlaysMusic()
	{
		Scene scene = Started();

		Assert.Equal(GameState.game, Game.curGameState);
		Assert.True(UI.pauseButton.activeSelf);
		// Click returns whether the button took the click; once the game screen is up, start no
		// longer does.
		Assert.False(scene.Click("start"));
		Assert.True(Sound.bgm.isPlaying);
		Assert.Equal(0.4f, Sound.bgm.volume);
	}

	[Fact]
	public void RowsDropFifteenAheadKeyedByNumber()
	{
		Scene scene = Started();
		scene.Wait(0.5f);

		// After half a second fifteen lines exist, keyed 1 to 15; each leaves only the lane at
		// nullSec empty and holds boxes in the other three.
		Assert.Equal(15, Boxes.boxlines.Count);
		for (int row = 1; row <= 15; row++)
		{
			BoxLine line = BoxManager.GetBoxLineInKey(row);
			Assert.Equal(row, line.row);
			Assert.Null(line.secBoxes[line.nullSec]);
			Assert.Equal(3, System.Array.FindAll(line.secBoxes, b => b != null).Length);
		}
		// Row 1 is the line to clear next, and it keeps falling as time passes.
		Assert.Equal(1, Boxes.currentTopBoxLine.row);
		float y = Boxes.currentTopBoxLine.transform.position.y;
		scene.Wait(1);
		Assert.True(Boxes.currentTopBoxLine.transform.position.y < y);
	}

	[Fact]
	public void SongTimelinesOfEachTrack()
	{
		Scene scene = Started();
		// Each seek is followed by a check of what the timeline turned on at that moment; track 0
		// ends at 211 s with playCount 1 and the god achievement at 100.
		SetSongTime(scene, 14.6f);
		Assert.True(UI.tutorialLabel.activeSelf);
		SetSongTime(scene, 31);
		Assert.Equal(Mode.ice, Boxes.curMode);
		SetSongTime(scene, 76);
		Assert.True(Boxes.hideCurtain.activeSelf);
		SetSongTime(scene, 211);
		Assert.Equal(1, Boxes.playCount);
		Assert.Equal(100, PlayGamesPlatform.Instance.achievements[GPGSIds.achievement_god]);

		// On track 1, reached with one swipe, the buttons lock and the inverted curtain shows at
		// 58.5 s; both are released by 59.9 s.
		scene = Scene.Load(NewPrefs());
		scene.Swipe(1);
		scene.Click("start");
		SetSongTime(scene, 58.5f);
		Assert.True(ButtonManager.instance.isButtonLocked);
		Assert.True(UI.invertCurton.activeSelf);
		SetSongTime(scene, 59.9f);
		Assert.False(ButtonManager.instance.isButtonLocked);
		Assert.False(UI.invertCurton.activeSelf);

		// On track 2, reached with "up", the camera animation runs at 106.5 s; by 108 s it is off,
		// and the camera x, moved to 1 here, is back at 0.
		scene = Scene.Load(NewPrefs());
		scene.Click("up");
		scene.Click("start");
		SetSongTime(scene, 106.5f);
		Assert.True(Boxes.maincameraAni.enabled);
		Camera.main.transform.position = new Vector3(1, 1, -10);
		SetSongTime(scene, 108);
		Assert.False(Boxes.maincameraAni.enabled);
		Assert.Equal(0, Camera.main.transform.position.x);
	}

	[Fact]
	public void FireClearsTheGapAndBreaksOnABox()
	{
		Scene scene = Started();
		scene.Wait(0.5f);

		// Tapping the open lane of row 1 scores: combo 1, score 1, row 2 becomes the next line to
		// clear, and effect clip 0 plays as a one-shot.
		scene.Tap(Lane(true));
		scene.Wait(1);
		Assert.Equal(1, Game.ComboNum);
		Assert.Equal("1", UI.scoreLabel.text);
		Assert.Equal(2, Boxes.currentTopRow);
		Assert.Same(Sound.effectSound[0], Sound.GetComponent<AudioSource>().oneShots[0]);

		// Tapping a lane that holds a box resets the combo without clearing the row, and the fire
		// it launched has left the pool a second later.
		scene.Tap(Lane(false));
		scene.Wait(1);
		Assert.Equal(0, Game.ComboNum);
		Assert.Equal(2, Boxes.currentTopRow);
		Assert.DoesNotContain(Boxes.boxList, b => b.activeSelf && b.GetComponent<Box>().boxState == Box.BoxState.fire);
	}

	[Fact]
	public void ComboDisplayFollowsTheCombo()
	{
		Scene scene = Started();
		scene.Wait(0.5f);
		// Starting from 49, one scoring tap makes 50: the x2 gauge is full, x3 becomes current,
		// the "x2" notice and a yellow light show, and sakura emission rises from 10 to 10.5.
		Game.ComboNum = 49;

		scene.Tap(Lane(true));
		scene.Wait(1);
		Assert.Equal(1f, UI.comboGaugex2.fillAmount, 3);
		Assert.Same(UI.comboGaugex3, UI.currentComboGauge);
		Assert.Equal("x2", UI.comboNoti.GetComponent<UILabel>().text);
		Assert.True(UI.comboLight.activeSelf);
		Assert.Equal(Color.yellow, UI.comboLight.GetComponent<ParticleSystem>().startColor);
		Assert.Equal(10.5f, Game.sakura.sakura.emission.rate.constant, 3);
		scene.Wait(1);
		Assert.False(UI.comboNoti.activeSelf);

		// A miss empties the x2 gauge, turns the light off and puts the sakura rate back to 10.
		scene.Tap(Lane(false));
		scene.Wait(1);
		Assert.Equal(0, UI.comboGaugex2.fillAmount);
		Assert.False(UI.comboLight.activeSelf);
		Assert.Equal(10f, Game.sakura.sakura.emission.rate.constant);
	}

	[Fact]
	public void GameOverSavesReportsAndFadesMusic()
	{
		string prefs = NewPrefs();
		Scene scene = Started(prefs);
		scene.Wait(0.5f);
		scene.Tap(Lane(true));
		// With no more taps the rows fall until the game leaves the game state; by then the next
		// line to clear has sunk to y -4 or lower.
		while (Game.curGameState == GameState.game)
		{
			scene.Wait(0.1f);
		}

		Assert.True(BoxManager.GetBoxLineInKey(Boxes.currentTopRow).GetSomeBox().transform.position.y <= -4);
		// The score of 1 becomes track 0's top score, shown on the label and written to prefs as
		// "TopScore0 1".
		Assert.Equal("T O P  S C O R E\n1", UI.topScoreLabel.text);
		Assert.Contains("TopScore0 1", File.ReadAllText(prefs));
		// After this call, track 0's leaderboard holds exactly one entry, 1.
		Game.OnGameOver();
		Assert.Equal(new long[] { 1 }, PlayGamesPlatform.Instance.scores[GPGSIds.leaderboard_torrovo__skystrike]);
		// The music pitch falls to about 0.5 after one second and reaches 0 after 2.1, when
		// playback has stopped and retry takes clicks.
		scene.Wait(1);
		Assert.Equal(0.5f, Sound.bgm.pitch, 1);
		scene.Wait(1.1f);
		Assert.Equal(0, Sound.bgm.pitch);
		Assert.False(Sound.bgm.isPlaying);
		Assert.True(scene.Click("retry"));
	}

	[Fact]
	public void InvertTwiceRestoresColoursAndReportsSwish()
	{
		Scene.Load(NewPrefs());
		// Invert turns red 0.2 into 0.8, that is 1 - 0.2, and a second call brings it back; the
		// first call also sets the swish achievement to 100.
		UI.scoreLabel.color = new Color(0.2f, 0.4f, 0.6f);

		UI.Invert();
		Assert.True(UI.invertCurton.activeSelf);
		Assert.Equal(0.8f, UI.scoreLabel.color.r, 3);
		Assert.Equal(100, PlayGamesPlatform.Instance.achievements[GPGSIds.achievement_swish]);

		UI.Invert();
		Assert.False(UI.invertCurton.activeSelf);
		Assert.Equal(0.2f, UI.scoreLabel.color.r, 3);
	}

	[Fact]
	public void SettingsTogglesSilenceEffectsAndMuteNextStart()
	{
		Scene scene = Started();
		Game.OnGameOver();

		// Sound can't be clicked until settings is open, and retry can't be clicked while it is;
		// here both effects and music are turned off, and the toggle fades to alpha 0.5.
		Assert.False(scene.Click("sound"));
		Assert.True(scene.Click("setting"));
		Assert.False(scene.Click("retry"));
		Assert.True(scene.Click("sound"));
		Assert.True(scene.Click("bgm"));
		Assert.Equal(0.5f, UI.sound.to);
		Assert.True(scene.Click("setting"));
		Assert.True(scene.Click("retry"));

		// The retried game starts with the music at volume 0, and a scoring tap plays no effect.
		Assert.Equal(0f, Sound.bgm.volume);
		scene.Wait(0.5f);
		scene.Tap(Lane(true));
		Assert.Empty(Sound.GetComponent<AudioSource>().oneShots);
	}

	[Fact]
	public void ShareSendsTopScoreAndPausesMusic()
	{
		string prefs = NewPrefs();
		File.WriteAllText(prefs, "TopScore0 12\n");
		Scene scene = Started(prefs);
		Game.OnGameOver();
		StringWriter output = new StringWriter();
		// Share writes its message to the console, so output is captured to find the seeded top
		// score of 12.
		System.Console.SetOut(output);

		Assert.True(scene.Click("share"));
		Assert.Contains("Top Score : 12", output.ToString());
		Assert.False(Sound.bgm.isPlaying);
	}

	[Fact]
	public void GameServiceReportsOnlyHighestTiers()
	{
		Scene scene = Scene.Load(NewPrefs());
		PlayGamesPlatform service = PlayGamesPlatform.Instance;

		// Only the highest tier reached is set: 700 sets the 666 score achievement but not the 360
		// one; combos of 180 then 149 set the 150 tier and not the 200 one.
		Game.social.ReportAchive(700);
		Game.social.ReportCombo(180);
		Game.social.ReportCombo(149);
		Game.social.ReportScore(5, 7);
		Assert.Equal(100, service.achievements[GPGSIds.achievement_666_score]);
		Assert.Equal(0, service.achievements[GPGSIds.achievement_360_score]);
		Assert.Equal(100, service.achievements[GPGSIds.achievement_150_combo]);
		Assert.Equal(0, service.achievements[GPGSIds.achievement_200_combo]);
		Assert.Equal(new long[] { 5 }, service.scores[""]);

		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Assert.True(scene.Click("leaderboard"));
		Assert.True(scene.Click("achievements"));
		// The achievements screen prints each achievement with its percentage to the console.
		Assert.Contains("ACHIEVEMENT_666_SCORE_ID: 100%", output.ToString());
	}

	[Fact]
	public void HomeReturnsToMainScreen()
	{
		Scene scene = Started();
		// The score set here, 3, becomes the top score the main screen shows after going home.
		Game.score = 3;
		Game.OnGameOver();

		Assert.True(scene.Click("home"));
		Assert.Equal(GameState.main, Game.curGameState);
		Assert.Equal("3", UI.scoreLabel.text);
		Assert.False(scene.Click("retry"));
		Assert.True(scene.Click("start"));
	}

	[Fact]
	public void PauseStopsTimeAndMusicUntilTheNextClick()
	{
		Scene scene = Started();
		scene.Wait(0.5f);
		float time = Sound.bgm.time;
		float y = Boxes.currentTopBoxLine.transform.position.y;

		// The same button pauses and resumes; while paused, a one-second wait moves neither the
		// song time nor the rows.
		Assert.True(scene.Click("pause"));
		scene.Wait(1);
		Assert.Equal(time, Sound.bgm.time);
		Assert.Equal(y, Boxes.currentTopBoxLine.transform.position.y);
		Assert.False(Sound.bgm.isPlaying);

		Assert.True(scene.Click("pause"));
		scene.Wait(1);
		Assert.True(Sound.bgm.time > time);
		Assert.True(Boxes.currentTopBoxLine.transform.position.y < y);
	}
}
