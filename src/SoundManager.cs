/*
 * Plays background music and sound effects, and holds the on/off settings that UIManager toggles.
 * The first instance becomes the static instance. On the main screen, swipes from ButtonManager
 * cycle the music track and wrap at both ends. On game over, Update lowers the music pitch from 1
 * to 0 and then stops playback; OnGameStart restores the pitch, sets the volume from the music
 * setting and plays.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource bgm;
    public AudioClip[] bgmList;
    public AudioClip[] effectSound;

    private AudioSource myAudio;

    /// <summary>
    /// 1 means off and any other value means on, as isBGMOn and isSoundOn read them.
    /// </summary>
    public int BGMONOFF;
    public int SOUNDONOFF;

    public bool gameover = false;

    /// <summary>
    /// Progress of the game-over fade: 0 is full pitch and 1 is pitch 0. It rises by pitchLerpSpeed
    /// per second.
    /// </summary>
    public float pitchLerpTime = 0f;
    public float pitchLerpSpeed;
    
    [HideInInspector]
    public int currentBgm;
	private void Awake()
	{
		if(instance == null)
        {
            instance = this;
        }
        if (bgm)
        {
            bgm.Stop();
        }
        myAudio = GetComponent<AudioSource>();
        // Subscribed in Awake and removed in OnDestroy, so a destroyed instance leaves the static
        // event.
        ButtonManager.onSwipeSide += OnSwipe;
	}

    private void OnDestroy()
    {
        ButtonManager.onSwipeSide -= OnSwipe;
    }
    
    void Start()
    {
        foreach(AudioClip ac in effectSound)
        {
        }
    }

    private void Update()
    {
        if(gameover)
        {
            pitchLerpTime += Time.deltaTime * pitchLerpSpeed;
            bgm.pitch = Mathf.Lerp(1, 0, pitchLerpTime);
            // Mathf.Lerp clamps t to 1, so the pitch reaches exactly 0 and this branch ends the
            // fade. With pitchLerpSpeed 0.5, that takes about 2 seconds.
            if(bgm.pitch == 0)
            {
                gameover = false;
                controlBGM(1);
                pitchLerpTime = 0;
            }
        }
        
    }

    public void OnUp()
    {
        // currentBgm is changed before the call, and changeBGM then wraps it; for example, -1
        // becomes the last clip.
        changeBGM(--currentBgm);
    }
    public void OnDown()
    {
        changeBGM(++currentBgm);
    }

    public void OnSwipe(int dir)
    {
        if(GameManager.instance.curGameState == GameState.main)
        changeBGM(currentBgm + dir);
    }

    public void changeBGM(int bgmNumber)
    {
        // Out-of-range numbers wrap to the other end. With 3 clips, 3 becomes 0 and -1 becomes 2.
        if(bgmNumber > bgmList.Length - 1)
        {
            bgm.clip = bgmList[0];
            currentBgm = 0;
        }
        else if(bgmNumber < 0)
        {
            bgm.clip = bgmList[bgmList.Length - 1];
            currentBgm = bgmList.Length - 1;
        }
        else
        {
            bgm.clip = bgmList[bgmNumber];
            currentBgm = bgmNumber;
        }
    }

    public void controlBGM(int state)
    {
        // 0 plays, 1 stops, 2 pauses and 3 resumes; any other value does nothing.
        switch(state)
        {
            case 0:
                bgm.Play();
                break;
            case 1:
                bgm.Stop();
               break;
            case 2:
                bgm.Pause();
                break;
            case 3:
                bgm.UnPause();
                break;
        }
        
    }

    public void PlayEffectSound(int num)
    {
        if (isSoundOn())
        {
            // num indexes effectSound and must be within its length.
            myAudio.PlayOneShot(effectSound[num]);
        }
    }

    public bool isBGMOn()
    {
        if(BGMONOFF == 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public bool isSoundOn()
    {
        if(SOUNDONOFF == 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void OnGameOver()
    {
        gameover = true;
    }

    IEnumerator GameOverEffect()
    {
        if (gameover)
        {
            pitchLerpTime += Time.deltaTime * pitchLerpSpeed;
            bgm.pitch = Mathf.Lerp(1, 0, pitchLerpTime);
            
            if (bgm.pitch == 0)
            {
                gameover = false;
                controlBGM(1);
                pitchLerpTime = 0;
            }
        }
        yield return null;
    }

    public void OnGameStart()
    {
        
        gameover = false;
        if (isBGMOn())
        {
           bgm.pitch = 1;
           // When the music setting is off, the clip still plays, but at volume 0.
           bgm.volume = 0.4f;
        }
        else
        {
            bgm.pitch = 1;
            bgm.volume = 0f;
        }
        controlBGM(0);
    }
}
