/*
 * Drives the screen for each game state: which colliders respond; which labels, gauges and buttons
 * show; the combo gauge and its light; colour inversion; the settings panel; and the game-over
 * popup. It reads scores and combos from GameManager.instance and toggles SoundManager.instance's
 * settings and playback. The combo gauge is three sprites of 50 combos each. currentComboGauge is
 * the one being filled: OnComboPlus advances it and OnComboBreak resets it to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public Camera camera2D;
    public UISprite currentComboGauge;
    public UISprite comboGaugex2;
    public UISprite comboGaugex3;
    public UISprite comboGaugex4;

    public BoxCollider[] mainUICollider;
    public BoxCollider[] overUICollider;

    public GameObject pauseButton;
    public GameObject comboNoti;
    public GameObject comboLight;
    public GameObject setting;
    public GameObject guideLine;

    public UILabel scoreLabel;
    public UILabel comboLabel;
    public UILabel topScoreLabel;
    public UILabel topComboLabel;

    public GameObject line;

    public GameObject invertCurton;
    public MeshRenderer invertCurtonShader;
    

    public TweenAlpha bgm;
    public TweenAlpha sound;

    public GameObject gameOverPopBack;
    public UISprite up;
    public UISprite down;
    public GameObject tutorialLabel;
    public UILabel mainBGMLabel;
    /// <summary>
    /// Invert recolours every slot, so each must be assigned.
    /// </summary>
    public UILabel[] labels = new UILabel[7];

    bool settingOnOff = false;
    GeneralShare generalShare;
    /// <summary>
    /// Titles shown on mainBGMLabel. The index into this list also selects the top score through
    /// GameManager.SetTopScore.
    /// </summary>
    public string[] bgmList;
    public int currentBgmListNum = 0;
    public bool isTutorialOn = true;

    private void Awake()
    {
        generalShare = new GeneralShare(GeneralShare.Market.Android);
        if (instance == null)
        {
            instance = this;
        }
        // SoundManager handles the same swipe but changes track only on the main screen, while
        // this handler always moves the title. The two indices wrap separately, so they match only
        // while both lists have the same length.
        ButtonManager.onSwipeSide += OnSwipe;
    }
    void OnDestroy()
    {
        ButtonManager.onSwipeSide -= OnSwipe;
    }
    // Use this for initialization
    void Start () {
        // The three multiplier gauges stay hidden until ChangeUI(GameState.game) shows them.
        comboGaugex2.gameObject.SetActive(false);
        comboGaugex3.gameObject.SetActive(false);
        comboGaugex4.gameObject.SetActive(false);

        // Child order under setting matters: child 2 is the bgm toggle and child 3 the sound
        // toggle. Each button's alpha follows its own setting.
        TweenAlpha bgmTA = setting.transform.GetChild(2).GetComponent<TweenAlpha>();
        TweenAlpha soundTA = setting.transform.GetChild(3).GetComponent<TweenAlpha>();

        // Each toggle gets alpha 1 when its setting is on and 0.5 when off. Setting from and to to
        // the same value makes the tween hold that alpha.
        if (SoundManager.instance.isBGMOn())
        {
            bgmTA.from = bgmTA.to = 1.0f;
        }
        else
        {
            bgmTA.from = bgmTA.to = 0.5f;
        }
        if (SoundManager.instance.isSoundOn()) {
            soundTA.from = soundTA.to = 1.0f;
        }
        else
        {
            soundTA.from = soundTA.to = 0.5f;
        }

        // 버튼 색깔 강제 변환 
        up.gameObject.GetComponent<UIButton>().tweenTarget = null;
        down.gameObject.GetComponent<UIButton>().tweenTarget = null;
    }
    /// <summary>
    /// main enables only the main colliders, and game disables both sets. over enables the
    /// game-over colliders but leaves the main ones as they were. quit changes nothing.
    /// </summary>
    public void ChangeButtonState(GameState state)
    {
        switch (state)
        {
            case GameState.main:
                foreach(BoxCollider bc in overUICollider)
                {
                    bc.enabled = false;
                }
                foreach (BoxCollider bc in mainUICollider)
                {
                    bc.enabled = true;
                }
                break;
            case GameState.game:
                foreach (BoxCollider bc in overUICollider)
                {
                    bc.enabled = false;
                }
                foreach (BoxCollider bc in mainUICollider)
                {
                    bc.enabled = false;
                }
                break;
            case GameState.over:
                foreach (BoxCollider bc in overUICollider)
                {
                    bc.enabled = true;
                }
                break;
        }
    }
    /// <summary>
    /// The score label shows the top score in main and quit, and the current score in game and
    /// over. over empties the gauges without hiding them.
    /// </summary>
    public void ChangeUI(GameState state)
    {
        switch (state)
        {
            case GameState.main:
                pauseButton.SetActive(false);
                currentComboGauge.gameObject.SetActive(false);
                line.SetActive(false);
                scoreLabel.text = GameManager.instance.topScore.ToString();
                break;
            case GameState.game:
                pauseButton.SetActive(true);
                currentComboGauge.gameObject.SetActive(true);
                comboGaugex2.gameObject.SetActive(true);
                comboGaugex3.gameObject.SetActive(true);
                comboGaugex4.gameObject.SetActive(true);
                line.SetActive(true);
                scoreLabel.text = GameManager.instance.score.ToString();
                break;
            case GameState.over:
                comboLight.SetActive(false);
                pauseButton.SetActive(false);
                comboGaugex2.fillAmount = 0;
                comboGaugex3.fillAmount = 0;
                comboGaugex4.fillAmount = 0;
                topScoreLabel.text = "T O P  S C O R E\n" + GameManager.instance.topScore.ToString();
                topComboLabel.text = "T O P  C O M B O\n" + GameManager.instance.topComboNum.ToString();
                scoreLabel.text = GameManager.instance.score.ToString();
                break;
            case GameState.quit:
                scoreLabel.text = GameManager.instance.topScore.ToString();
                break;
        }

    }

    public void SetComboGauge()
    {
        if (currentComboGauge != null)
        {
            // Gauges are compared by reference; each fills at 0.02 per combo within its band of
            // 50. For example, combo 73 on the x3 gauge gives (73 - 50) × 0.02 = 0.46.
            if (currentComboGauge == comboGaugex2)
            {
                currentComboGauge.fillAmount = GameManager.instance.ComboNum * 0.02f;
            }
            else if(currentComboGauge == comboGaugex3)
            {
                currentComboGauge.fillAmount = (GameManager.instance.ComboNum - 50) * 0.02f;
            }
            else if (currentComboGauge == comboGaugex4)
            {
                currentComboGauge.fillAmount = (GameManager.instance.ComboNum - 100) * 0.02f;
            }
        }
        if (comboLight != null)
        {
            // The light shows from combo 2. Its x is -1.6 plus 0.064 per combo within the band, so
            // the 50 combos of a band span -1.6 to 1.6. Combo 73 gives -1.6 + 0.064 × 23 = -0.128,
            // in green. Above 150, it keeps its last colour and position.
            if (GameManager.instance.ComboNum >= 2)
            {
                comboLight.SetActive(true);
                if (GameManager.instance.ComboNum <= 50)
                {
                    comboLight.GetComponent<ParticleSystem>().startColor = Color.yellow;
                    comboLight.transform.position = new Vector3(-1.6f + 0.064f * (GameManager.instance.ComboNum), 3.12f, -2);

                }
                else if (GameManager.instance.ComboNum <= 100)
                {
                    comboLight.GetComponent<ParticleSystem>().startColor = Color.green;
                    comboLight.transform.position = new Vector3(-1.6f + 0.064f * (GameManager.instance.ComboNum - 50), 3.12f, -2);
                }
                else if (GameManager.instance.ComboNum <= 150)
                {
                    comboLight.GetComponent<ParticleSystem>().startColor = Color.red;
                    comboLight.transform.position = new Vector3(-1.6f + 0.064f * (GameManager.instance.ComboNum - 100), 3.12f, -2);
                }
            }
            else
            {
                comboLight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Empties all three gauges and sends further filling back to the x2 gauge.
    /// </summary>
    public void OnComboBreak()
    {
        comboGaugex2.fillAmount = 0;
        comboGaugex3.fillAmount = 0;
        comboGaugex4.fillAmount = 0;
        currentComboGauge = comboGaugex2;

        comboLight.SetActive(false);
    }

    public void OnUp()
    {
        OnSwipe(-1);
    }

    public void OnDown()
    {
        OnSwipe(1);
    }

    /// <summary>
    /// dir of -1 or 1 moves through bgmList with wrapping. With 3 titles, -1 from 0 gives 2, and +1
    /// from 2 gives 0.
    /// </summary>
    public void OnSwipe(int dir)
    {
        int changeNum = currentBgmListNum + dir;
        if (changeNum < 0)
        {
            mainBGMLabel.text = bgmList[bgmList.Length - 1];
            currentBgmListNum = bgmList.Length - 1;
        }
        else if (changeNum > bgmList.Length - 1)
        {
            mainBGMLabel.text = bgmList[0];
            currentBgmListNum = 0;
        }
        else
        {
            mainBGMLabel.text = bgmList[changeNum];
            currentBgmListNum = changeNum;
        }
        // The top score must be set for the new index before the label reads it.
        GameManager.instance.SetTopScore(currentBgmListNum);
        scoreLabel.text = GameManager.instance.topScore.ToString();
    }

    /// <summary>
    /// Toggles the curtain and flips the RGB of each listed UI colour while keeping alpha, so a
    /// second call restores the originals. Each call also reports the swish achievement.
    /// </summary>
    public void Invert()
    {
        GameManager.instance.social.ReportSwipe();

        if (invertCurton.activeInHierarchy)
            invertCurton.SetActive(false);
        else
            invertCurton.SetActive(true);

        foreach (UILabel label in labels)
        {
            label.color = InvertColor(label.color);
            label.effectColor = InvertColor(label.effectColor);
        }
        UIButton btn = setting.transform.parent.GetComponent<UIButton>();
        btn.defaultColor = InvertColor(btn.defaultColor);
        UISprite sprite = guideLine.transform.GetComponent<UISprite>();
        sprite.color = InvertColor(sprite.color);
        up.color = InvertColor(up.color);
        down.color = InvertColor(down.color);
        UIButton pauseBtn = pauseButton.GetComponent<UIButton>();
        pauseBtn.defaultColor = InvertColor(pauseBtn.defaultColor);
        // Both loops start at child 2, so the first two children of the popup and of setting keep
        // their colours; setting's child 0 is a sprite recoloured on its own.
        for (int i = 2; i < gameOverPopBack.transform.childCount; i++)
        {
            btn = gameOverPopBack.transform.GetChild(i).GetComponent<UIButton>();
            btn.defaultColor = InvertColor(btn.defaultColor);
        }
       
        sprite = setting.transform.GetChild(0).GetComponent<UISprite>();
        sprite.color = InvertColor(sprite.color);
        for (int i = 2; i < setting.transform.childCount; i++)
        {
            btn = setting.transform.GetChild(i).GetComponent<UIButton>();
            btn.defaultColor = InvertColor(btn.defaultColor);
        }
        
    }
    /// <summary>
    /// Shows the curtain and then runs the colour mix for 1.5 seconds.
    /// </summary>
    public void StartColorMix()
    {
        invertCurton.SetActive(true);
        float mixTime = 1.5f;
        StartCoroutine(ColorMix(mixTime));
    }
    IEnumerator ColorMix(float mixTime)
    {
        float fTime = 0;
        Color mixColor = Color.clear;
        
        // fTime grows by scaled Time.deltaTime, which is 0 while OnPause has stopped time, so the
        // loop waits out any pause.
        while (fTime <= mixTime)
        {
            // Colour channels range from 0 to 1, so after 5 steps of 0.2 the colour stays
            // opaque white.
            if (mixColor.r < 1)
            {
                mixColor.r += 0.2f;
                mixColor.g += 0.2f;
                mixColor.b += 0.2f;
                mixColor.a += 0.2f;

            }
            invertCurtonShader.material.color = mixColor;
            fTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }


        yield return null;
    }

    /// <summary>
    /// Flips RGB and keeps alpha; for example, (0.2, 0.4, 1, a) becomes (0.8, 0.6, 0, a).
    /// </summary>
    Color InvertColor(Color _color)
    {
        Color color = _color;

        color.r = (1.0f - _color.r);
        color.g = (1.0f - _color.g);
        color.b = (1.0f - _color.b);
        return color;
    }

    /// <summary>
    /// Spawns a copy of comboLabel where world point pos appears on screen. The main camera's
    /// viewport coordinates, with z set to 0, are mapped back through camera2D. The copy shows the
    /// next combo count, ComboNum + 1.
    /// </summary>
    public void RendComboLabel(Vector3 pos)
    {
        UILabel comboL = Instantiate(comboLabel);
        comboL.transform.parent = transform;
        comboL.transform.localScale = new Vector3(1, 1, 1);
        comboL.text = "x" + (GameManager.instance.ComboNum + 1);
        Vector3 screenPos = Camera.main.WorldToViewportPoint(pos);
        screenPos.z = 0;
        comboL.transform.position = camera2D.ViewportToWorldPoint(screenPos);
        // localPosition is read after position is set, so the tween rises 600 units in the
        // parent's space from the spawn point.
        comboL.GetComponent<TweenPosition>().from = comboL.transform.localPosition;
        comboL.GetComponent<TweenPosition>().to = comboL.transform.localPosition + Vector3.up * 600;

        // Matches Invert's colours when the curtain is showing.
        if (invertCurton.activeInHierarchy)
        {
            comboL.color = InvertColor(comboL.color);
        }
    }

    /// <summary>
    /// A click stops the game's time and pauses the music; the next click resumes both.
    /// </summary>
    public void OnPause()
    {
        // Any positive timeScale counts as running; resuming always sets it back to 1.
        if (Time.timeScale > 0)
        {
            Time.timeScale = 0;
            SoundManager.instance.controlBGM(2);
        }
        else
        {
            Time.timeScale = 1;
            SoundManager.instance.controlBGM(3);
        }
    }

    public void OnShareButton()
    {
        // Pauses the music before sharing. The message carries GameManager's topScore.
        SoundManager.instance.controlBGM(2);

        DataManager.Instance.GetData();

        generalShare.shareText("Sakura", "Can U Do This??\nTop Score : " + GameManager.instance.topScore);


    }

    /// <summary>
    /// Shows either the settings panel or the game-over popup, never both. Opening replays the
    /// scale tween of every settings child from the start; closing replays the popup's. Each child
    /// of both must have a TweenScale.
    /// </summary>
    public void OnSettingButton()
    {
        settingOnOff = !settingOnOff;
        setting.SetActive(settingOnOff);

        gameOverPopBack.SetActive(!settingOnOff);
        if (settingOnOff)
        {
            for (int i = 0; i < setting.transform.childCount; i++)
            {
                setting.transform.GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
                setting.transform.GetChild(i).GetComponent<TweenScale>().PlayForward();
            }
        }
        else
        {
            gameOverPopBackReset();
        }
    }
    /// <summary>
    /// Flips SOUNDONOFF (1 off, 0 on) and dims the toggle to 0.5 when turning sound off; the hover
    /// alpha matches so hovering shows the same state. PlayEffectSound checks the setting on each
    /// call, so the change applies at once.
    /// </summary>
    public void OnSoundOnOff()
    {
        if (SoundManager.instance.isSoundOn())
        {
            sound.gameObject.GetComponent<UIButton>().hover.a = 0.5f;
            sound.from = sound.to = 0.5f;
            SoundManager.instance.SOUNDONOFF = 1;
        }
        else
        {
            sound.gameObject.GetComponent<UIButton>().hover.a = 1f;
            sound.from = sound.to = 1f;
            SoundManager.instance.SOUNDONOFF = 0;
        }
    }
    /// <summary>
    /// The music setting is read by OnGameStart, so the new volume applies from the next game
    /// start.
    /// </summary>
    public void OnBGMOnOff()
    {
        if (SoundManager.instance.isBGMOn())
        {
            bgm.gameObject.GetComponent<UIButton>().hover.a = 0.5f;

            bgm.from = bgm.to = 0.5f;
            SoundManager.instance.BGMONOFF = 1;
        }
        else
        {
            bgm.gameObject.GetComponent<UIButton>().hover.a = 1f;

            bgm.from = bgm.to = 1f;
            SoundManager.instance.BGMONOFF = 0;
        }
    }
    /// <summary>
    /// Hides the combo notice and rewinds its tweens so the next OnComboPlus plays from the start.
    /// </summary>
    public void OnTweenPositionEnd()
    {
        comboNoti.SetActive(false);
        comboNoti.GetComponent<TweenAlpha>().ResetToBeginning();
        comboNoti.GetComponent<TweenPosition>().ResetToBeginning();
    }
    /// <summary>
    /// "x2" moves filling to the x3 gauge and "x3" to the x4 gauge; any other text only shows the
    /// notice.
    /// </summary>
    public void OnComboPlus(string combo)
    {
        if(combo == "x2")
        {
            currentComboGauge = comboGaugex3;
        }
        else if(combo == "x3")
        {
            currentComboGauge = comboGaugex4;
        }
        comboNoti.GetComponent<UILabel>().text = combo;
        comboNoti.SetActive(true);
        comboNoti.GetComponent<TweenAlpha>().PlayForward();
        comboNoti.GetComponent<TweenPosition>().PlayForward();
    }
    /// <summary>
    /// Fades in the popup, pops in its children, hides the notice and gauges, and restarts the
    /// tutorial label's fade. The label is deactivated here and is shown again by OnTutorialEnd.
    /// </summary>
    public void OnGameOver()
    {
        gameOverPopBack.GetComponent<TweenAlpha>().ResetToBeginning();
        gameOverPopBack.GetComponent<TweenAlpha>().PlayForward();

        gameOverPopBackReset();
        comboNoti.SetActive(false);
        comboGaugex2.gameObject.SetActive(false);
        comboGaugex3.gameObject.SetActive(false);
        comboGaugex4.gameObject.SetActive(false);

        tutorialLabel.SetActive(false);

        tutorialLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        tutorialLabel.GetComponent<TweenAlpha>().PlayForward();

        isTutorialOn = true;
    }
    /// <summary>
    /// Every tween is rewound before any plays, so all children start together.
    /// </summary>
    void gameOverPopBackReset()
    {
        for (int i = 0; i < gameOverPopBack.transform.childCount; i++)
        {
            gameOverPopBack.transform.GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
        }
        for (int i = 0; i < gameOverPopBack.transform.childCount; i++)
        {
            gameOverPopBack.transform.GetChild(i).GetComponent<TweenScale>().PlayForward();
        }
    }

    /// <summary>
    /// Shows the tutorial label and marks the tutorial as finished.
    /// </summary>
    public void OnTutorialEnd()
    {
        tutorialLabel.gameObject.SetActive(true);
        isTutorialOn = false;
    }
}
