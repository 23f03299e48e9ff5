using UnityEngine;

/// <summary>
/// Holds the game state, score and combo, and moves the screens between main, game and over.
/// </summary>
public class GameManager : MonoBehaviour
{
	// 싱글톤 패턴
	public static GameManager instance;

	public GameState curGameState = GameState.main;

	public SocialManager social;
	public SakuraController sakura;

	public int score;
	public int topScore;
	public int topComboNum;
	public int ComboNum;

	// 이번 판의 최고 콤보
	private int gameComboNum;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void Start()
	{
		DataManager.Instance.GetData();
		UIManager.instance.ChangeUI(GameState.main);
		UIManager.instance.ChangeButtonState(GameState.main);
	}

	// 시작, 재시작 버튼
	public void OnGameStart()
	{
		BoxManager.instance.InitBoxState();
		score = 0;
		ComboNum = 0;
		gameComboNum = 0;
		UIManager.instance.OnComboBreak();
		sakura.Init();
		SoundManager.instance.OnGameStart();

		curGameState = GameState.game;
		UIManager.instance.ChangeUI(GameState.game);
		UIManager.instance.ChangeButtonState(GameState.game);
	}

	public void OnGameOver()
	{
		if (curGameState != GameState.game)
		{
			return;
		}

		curGameState = GameState.over;

		if (score > topScore)
		{
			topScore = score;
		}
		DataManager.Instance.SetData();

		social.ReportScore(score, SoundManager.instance.currentBgm);
		social.ReportAchive(score);
		social.ReportCombo(gameComboNum);

		SoundManager.instance.OnGameOver();
		UIManager.instance.OnGameOver();
		UIManager.instance.ChangeUI(GameState.over);
		UIManager.instance.ChangeButtonState(GameState.over);
	}

	// 홈 버튼
	public void OnHome()
	{
		curGameState = GameState.main;
		UIManager.instance.ChangeUI(GameState.main);
		UIManager.instance.ChangeButtonState(GameState.main);
	}

	public void OnPlayCount()
	{
		social.ReportReplay();
	}

	public void SetTopScore(int track)
	{
		topScore = PlayerPrefs.GetInt("TopScore" + track);
	}

	/// <summary>
	/// The label shows the combo about to be reached, so it is drawn before ComboNum rises. Each
	/// clear scores 1, 2 from 50 combos, 3 from 100 and 4 from 150.
	/// </summary>
	public void OnCombo(Vector3 pos)
	{
		UIManager.instance.RendComboLabel(pos);

		++ComboNum;
		if (ComboNum > gameComboNum)
		{
			gameComboNum = ComboNum;
		}
		if (ComboNum > topComboNum)
		{
			topComboNum = ComboNum;
		}

		if (ComboNum >= 150)
		{
			score += 4;
		}
		else if (ComboNum >= 100)
		{
			score += 3;
		}
		else if (ComboNum >= 50)
		{
			score += 2;
		}
		else
		{
			score += 1;
		}

		UIManager.instance.scoreLabel.text = score.ToString();
		UIManager.instance.SetComboGauge();

		if (ComboNum == 50)
		{
			UIManager.instance.OnComboPlus("x2");
		}
		else if (ComboNum == 100)
		{
			UIManager.instance.OnComboPlus("x3");
		}
		else if (ComboNum == 150)
		{
			UIManager.instance.OnComboPlus("x4");
		}

		sakura.EffectUp(ComboNum);
	}

	public void OnComboBreak()
	{
		ComboNum = 0;
		UIManager.instance.OnComboBreak();
		sakura.OnComoboBreak();
	}
}
