/*
 * Builds the game's objects in code with their fields wired as the scene would wire them, then
 * lets the console host drive the frame loop. Load resets the static instances, the saved prefs
 * and the play service, builds the objects and runs one frame so that Awake and Start fire. Button
 * records each named button's object and click action in two dictionaries that HasButton and Click
 * look up, and it sorts colliders into the main and game-over lists handed to UIManager. Wait,
 * Tap, Swipe and Click set input or call a handler and then step frames. Status reads the
 * managers' instances back, so it works only after Load's first frame has set them.
 */
using System.Collections.Generic;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds in code what the game's scene holds, with the fields set as the
/// inspector sets them, runs its frames and feeds it taps, swipes and button clicks.
/// </summary>
public class Scene
{
	/// <summary>
	/// One frame at 60 per second, about 0.0167 s; Wait turns seconds into frames with it, so 1
	/// second runs 60 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	/// <summary>
	/// Button name to the action Click runs, filled by Button.
	/// </summary>
	readonly Dictionary<string, System.Action> clicks = new Dictionary<string, System.Action>();
	/// <summary>
	/// Button name to its object, checked for being shown before a click.
	/// </summary>
	readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
	/// <summary>
	/// Colliders of the main-screen buttons and of the game-over buttons, turned into arrays for
	/// UIManager at the end of Build; a button made with a null list joins neither.
	/// </summary>
	readonly List<BoxCollider> mainColliders = new List<BoxCollider>();
	readonly List<BoxCollider> overColliders = new List<BoxCollider>();

	public static Scene Load(string prefsFile = "PlayerPrefs.txt")
	{
		// 씬을 다시 불러올 때처럼 정적 인스턴스를 비운다
		PlayerLoop.Clear();
		// timeScale is a static that outlives a Load, so it is reset here to let the first frames
		// run at full speed.
		Time.timeScale = 1;
		// GameManager and ButtonManager set their instance in Awake only while it is null, so
		// without clearing them here the destroyed old objects would stay the instances.
		GameManager.instance = null;
		BoxManager.instance = null;
		UIManager.instance = null;
		SoundManager.instance = null;
		ButtonManager.instance = null;
		// Later GetInt and Save calls use the file given here.
		PlayerPrefs.Load(prefsFile);

		PlayGamesPlatform service = PlayGamesPlatform.Instance;
		service.achievements.Clear();
		service.scores.Clear();
		// Each public field of GPGSIds whose name starts with achievement_ is read as an id and
		// registered at 0 percent, so the service lists every achievement before any progress is
		// reported.
		foreach (FieldInfo id in typeof(GPGSIds).GetFields())
		{
			if (id.Name.StartsWith("achievement_"))
			{
				service.achievements[(string)id.GetValue(null)] = 0;
			}
		}

		Scene scene = new Scene();
		scene.Build();
		// This frame runs Awake on all the new behaviours before any Start, so the instances are
		// set when GameManager.Start loads the saved data and shows the main screen, all before
		// Load returns.
		PlayerLoop.RunFrame(FrameTime);
		return scene;
	}

	/// <summary>
	/// No script runs until the first frame, so every field set here is in place before any Awake
	/// or Start reads it.
	/// </summary>
	void Build()
	{
		Camera camera = Make("Main Camera", null, 0, 0).AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		Camera.main = camera;
		Animator cameraAni = camera.gameObject.AddComponent<Animator>();
		cameraAni.enabled = false;

		BoxManager boxes = Make("BoxManager", null, 0, 0).AddComponent<BoxManager>();
		boxes.boxPrefab = Prefab("Box");
		boxes.icePrefab = Prefab("Ice");
		boxes.hideCurtain = Make("HideCurtain", null, 0, 0);
		boxes.hideCurtain.SetActive(false);
		boxes.makeBoxLine = Make("MakeBoxLine", null, 0, 3).transform;
		boxes.tempBox = Make("TempBox", boxes.makeBoxLine, 0, 0);
		for (int i = 0; i < 4; ++i)
		{
			// Sectors sit at x -1.5, -0.5, 0.5 and 1.5 and y -4, one per lane from left to right;
			// Box ends the game when the lowest row falls to the first sector's y.
			boxes.boxSector[i] = Make("Sector" + i, null, -1.5f + i, -4);
		}
		boxes.boxFireSpeed = 15f;
		boxes.boxDownSpeed = 0.8f;
		boxes.boxMaxDownSpeed = 3f;
		boxes.boxAccelSpeed = 0.03f;
		boxes.maincameraAni = cameraAni;

		SoundManager sound = Make("SoundManager", null, 0, 0).AddComponent<SoundManager>();
		sound.gameObject.AddComponent<AudioSource>();
		sound.bgm = Make("BGM", sound.transform, 0, 0).AddComponent<AudioSource>();
		// Lengths are in seconds; the bgm source loops back by the clip length as it advances.
		sound.bgmList = new AudioClip[] { AudioClip.Create("Skystrike", 215), AudioClip.Create("Ena", 200), AudioClip.Create("Momentum", 225) };
		sound.bgm.clip = sound.bgmList[0];
		sound.bgm.loop = true;
		sound.effectSound = new AudioClip[] { AudioClip.Create("Fire", 0.2f), AudioClip.Create("Clear", 0.5f) };
		sound.pitchLerpSpeed = 0.5f;

		GameManager game = Make("GameManager", null, 0, 0).AddComponent<GameManager>();
		game.social = Make("SocialManager", null, 0, 0).AddComponent<SocialManager>();
		game.sakura = Make("Sakura", null, 0, 0).AddComponent<SakuraController>();
		game.sakura.sakura = game.sakura.gameObject.AddComponent<ParticleSystem>();
		Make("ButtonManager", null, 0, 0).AddComponent<ButtonManager>();

		UIManager ui = Make("UI Root", null, 0, 0).AddComponent<UIManager>();
		Transform root = ui.transform;
		ui.camera2D = Make("Camera2D", root, 0, 0).AddComponent<Camera>();
		ui.comboGaugex2 = Make("Gaugex2", root, 0, 3).AddComponent<UISprite>();
		ui.comboGaugex3 = Make("Gaugex3", root, 0, 3).AddComponent<UISprite>();
		ui.comboGaugex4 = Make("Gaugex4", root, 0, 3).AddComponent<UISprite>();
		ui.currentComboGauge = ui.comboGaugex2;
		ui.comboLight = Make("ComboLight", root, 0, 3);
		ui.comboLight.AddComponent<ParticleSystem>();
		ui.comboLight.SetActive(false);
		ui.comboNoti = Make("ComboNoti", root, 0, 2);
		ui.comboNoti.AddComponent<TweenAlpha>();
		ui.comboNoti.AddComponent<TweenPosition>().onFinished = ui.OnTweenPositionEnd;
		ui.comboNoti.SetActive(false);
		ui.comboLabel = Make("ComboLabel", root, 0, 0).AddComponent<UILabel>();
		ui.comboLabel.gameObject.AddComponent<TweenPosition>();
		ui.guideLine = Make("GuideLine", root, 0, -4);
		ui.guideLine.AddComponent<UISprite>();
		ui.line = Make("Line", root, 0, -4);
		ui.invertCurton = Make("InvertCurtain", root, 0, 0);
		ui.invertCurtonShader = ui.invertCurton.AddComponent<MeshRenderer>();
		ui.invertCurton.SetActive(false);
		ui.tutorialLabel = Make("TutorialLabel", root, 0, 1);
		ui.tutorialLabel.AddComponent<TweenAlpha>();
		ui.tutorialLabel.SetActive(false);
		// The names follow the bgmList clips in the same order.
		ui.bgmList = new string[] { "Skystrike", "Ena", "Momentum" };

		// Start, leaderboard, achievements, up and down join the main-screen colliders; pause
		// joins neither list.
		Button("start", root, mainColliders, () => game.OnGameStart());
		Button("leaderboard", root, mainColliders, () => game.social.OnShowLeaderBoard());
		Button("achievements", root, mainColliders, () => game.social.OnShowAchivements());
		// One click changes the track in both the UI and the sound manager.
		ui.up = Button("up", root, mainColliders, () => { ui.OnUp(); sound.OnUp(); }).AddComponent<UISprite>();
		ui.down = Button("down", root, mainColliders, () => { ui.OnDown(); sound.OnDown(); }).AddComponent<UISprite>();
		ui.pauseButton = Button("pause", root, null, () => ui.OnPause());
		ui.pauseButton.SetActive(false);

		// Children 0 and 1 are a sprite and a label, the buttons follow; each scales in.
		ui.gameOverPopBack = Make("GameOverPop", root, 0, 0);
		ui.gameOverPopBack.AddComponent<TweenAlpha>();
		Make("Back", ui.gameOverPopBack.transform, 0, 0).AddComponent<UISprite>().gameObject.AddComponent<TweenScale>();
		Make("Title", ui.gameOverPopBack.transform, 0, 1).AddComponent<UILabel>().gameObject.AddComponent<TweenScale>();
		Button("retry", ui.gameOverPopBack.transform, overColliders, () => game.OnGameStart());
		Button("home", ui.gameOverPopBack.transform, overColliders, () => game.OnHome());
		Button("share", ui.gameOverPopBack.transform, overColliders, () => ui.OnShareButton());

		// The settings panel hangs under its button: child 0 a sprite, 1 a label, 2 the music
		// toggle and 3 the sound toggle.
		GameObject settingButton = Button("setting", root, overColliders, () => ui.OnSettingButton());
		// Setting is a child of the setting button, so the bgm and sound toggles can be clicked
		// only while both the button and the panel are active.
		ui.setting = Make("Setting", settingButton.transform, 0, 0);
		Make("Panel", ui.setting.transform, 0, 0).AddComponent<UISprite>().gameObject.AddComponent<TweenScale>();
		Make("Title", ui.setting.transform, 0, 1).AddComponent<UILabel>().gameObject.AddComponent<TweenScale>();
		ui.bgm = Button("bgm", ui.setting.transform, null, () => ui.OnBGMOnOff()).AddComponent<TweenAlpha>();
		ui.sound = Button("sound", ui.setting.transform, null, () => ui.OnSoundOnOff()).AddComponent<TweenAlpha>();
		ui.setting.SetActive(false);

		// The arrays are taken after the last button is made; a button made later would be missing
		// from them.
		ui.mainUICollider = mainColliders.ToArray();
		ui.overUICollider = overColliders.ToArray();
		ui.scoreLabel = Label("Score", root, "0");
		ui.topScoreLabel = Label("TopScore", root, "");
		ui.topComboLabel = Label("TopCombo", root, "");
		ui.mainBGMLabel = Label("Track", root, "Skystrike");
		// The last label is child 1 of the game-over pop-up, its Title, since Back was made first.
		ui.labels = new UILabel[] { ui.scoreLabel, ui.topScoreLabel, ui.topComboLabel, ui.mainBGMLabel, ui.comboNoti.AddComponent<UILabel>(),
			ui.tutorialLabel.AddComponent<UILabel>(), ui.gameOverPopBack.transform.GetChild(1).GetComponent<UILabel>() };
	}

	/// <summary>
	/// The parent is set first, which keeps the new object at the world origin, and then
	/// localPosition overwrites that, so x and y are always relative to the parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The prefab stays inactive and is never updated; its clones copy the inactive flag.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = Make(name, null, 0, 0);
		prefab.AddComponent<Box>();
		prefab.SetActive(false);
		return prefab;
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make(name, parent, 0, 0).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A later button with the same name replaces the earlier one in both dictionaries, while the
	/// collider list keeps both.
	/// </summary>
	GameObject Button(string name, Transform parent, List<BoxCollider> colliders, System.Action click)
	{
		GameObject button = Make(name, parent, 0, 0);
		button.AddComponent<TweenScale>();
		button.AddComponent<UIButton>();
		BoxCollider collider = button.AddComponent<BoxCollider>();
		if (colliders != null)
		{
			colliders.Add(collider);
		}
		buttons[name] = button;
		clicks[name] = click;
		return button;
	}

	public bool HasButton(string name)
	{
		return buttons.ContainsKey(name);
	}

	// A button answers only while it is shown and its collider is on.
	public bool Click(string name)
	{
		// An unknown name throws KeyNotFoundException; HasButton tells beforehand.
		GameObject button = buttons[name];
		if (!button.activeInHierarchy || !button.GetComponent<BoxCollider>().enabled)
		{
			return false;
		}
		// The handler runs outside any frame, and the following frame lets behaviours react to it.
		clicks[name]();
		PlayerLoop.RunFrame(FrameTime);
		return true;
	}

	public void Wait(float seconds)
	{
		// The rounded count is compared on each pass, so 0.5 s gives 30 frames, 0.005 s rounds to
		// 0 frames and a negative time runs none.
		for (int i = 0; i < System.Math.Round(seconds / FrameTime); i++)
		{
			PlayerLoop.RunFrame(FrameTime);
		}
	}

	// A press and release in the middle of the screen quarter of the lane (1 to 4).
	public void Tap(int lane)
	{
		// On the 1080-pixel screen lane 1 presses x = 135 and lane 4 x = 945; ButtonManager maps
		// 135 back as (int)(135 * 4 / 1080) + 1 = 1.
		Touch((lane - 0.5f) * Screen.width / 4, true);
		Touch((lane - 0.5f) * Screen.width / 4, false);
	}

	// A press in the middle of the screen and a release 200 pixels to the side (+1 right, -1 left).
	public void Swipe(int dir)
	{
		// The press is at x = 540 and the release at 740 or 340; the 200-pixel move passes the
		// 100-pixel swipe threshold, so ButtonManager reads a swipe and not a tap.
		Touch(Screen.width / 2, true);
		Touch(Screen.width / 2 + dir * 200, false);
	}

	static void Touch(float x, bool down)
	{
		Input.mousePosition = new Vector3(x, Screen.height / 2, 0);
		Input.mouseDown = down;
		// Each Touch runs its own frame; RunFrame clears both flags when the frame ends, so a
		// press or release is seen for one frame only.
		Input.mouseUp = !down;
		PlayerLoop.RunFrame(FrameTime);
	}

	// The screen: the lowest row's lanes ('#' box, '_' empty, 'I' ice, '-' not dropped yet), the
	// current combo gauge, the combo notice, the invert curtain and the sound settings.
	public string Status()
	{
		GameManager game = GameManager.instance;
		BoxManager boxes = BoxManager.instance;
		UIManager ui = UIManager.instance;
		SoundManager sound = SoundManager.instance;
		// When the lowest row has not been dropped yet, the lanes read ----.
		BoxLine line = BoxManager.GetBoxLineInKey(boxes.currentTopRow);
		string lanes = line == null ? "----" : "";
		for (int i = 0; line != null && i < 4; i++)
		{
			Box box = line.secBoxes[i];
			// A lane whose box is on the ice list reads I; a fired box passes through that lane
			// just as it does through an empty one.
			lanes += box == null ? "_" : boxes.iceList.Contains(box.gameObject) ? "I" : "#";
		}
		// Any gauge other than x2 and x3 reads as x4.
		string gauge = ui.currentComboGauge == ui.comboGaugex2 ? "x2" : ui.currentComboGauge == ui.comboGaugex3 ? "x3" : "x4";
		return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			"state {0} | track {1} | score {2} | combo {3} | lowest row {4} {5} | mode {6} | speed {7:F2} | time {8:F1}"
			+ " | gauge {9} {10:F2} | notice {11} | inverted {12} | sound {13} | music {14} | volume {15:F2} | pitch {16:F2}",
			game.curGameState, ui.mainBGMLabel.text, ui.scoreLabel.text, game.ComboNum, boxes.currentTopRow, lanes, boxes.curMode,
			boxes.boxDownSpeed, sound.bgm.time, gauge, ui.currentComboGauge.fillAmount,
			ui.comboNoti.activeSelf ? ui.comboNoti.GetComponent<UILabel>().text : "-", ui.invertCurton.activeSelf ? "yes" : "no",
			sound.isSoundOn() ? "on" : "off", sound.isBGMOn() ? "on" : "off", sound.bgm.volume, sound.bgm.pitch);
	}
}
