/*
 * Keeps a pool of box objects, spawns rows of falling boxes across four lanes, and sets falling
 * speed and play mode from the background music's playback time. Start fills the pool. Each
 * FixedUpdate during the game state spawns rows until the stack reaches 15 rows above the current
 * top row, then runs one of three timing schedules chosen by SoundManager.instance.currentBgm.
 * Each spawned row becomes a BoxLine stored under its row number, which GetBoxLineInKey and the
 * top-row tracking read. The schedules share curMode, boxDownSpeed, boxAccelSpeed, modeTime,
 * playCount and isGameClear, and InitBoxState resets most of that state for a new run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scene component; other code reaches it through the static instance.
/// </summary>
public class BoxManager : MonoBehaviour
{
	#region variables
	// 싱글톤 패턴
	public static BoxManager instance;

	// 현재 모드
	public Mode curMode;

	// 상자 및 충돌용 렉트
	public GameObject boxPrefab;
	/// <summary>
	/// Ice blocks are instantiated from this prefab on each use and are not pooled.
	/// </summary>
	public GameObject icePrefab;

	// 기믹용 가림막
	public GameObject hideCurtain;

	// 블럭 생산 위치
	public Transform makeBoxLine;

	// 블럭 생산 조건
	public GameObject[] boxSector = new GameObject[4];
	/// <summary>
	/// The most recently placed pooled box, set by ListBoxMake. FixedUpdate reads its position as
	/// the spawn height for the next row, so it must already reference an object when the first row
	/// is made.
	/// </summary>
	public GameObject tempBox;

	// 블럭 발사 속도
	public float boxFireSpeed;

	// 블럭 자유락 속도
	public float boxDownSpeed;
	/// <summary>
	/// Upper bound for boxDownSpeed, used only in the 15-second mode rotation spans; the other
	/// branches use their own limits.
	/// </summary>
	public float boxMaxDownSpeed;
	/// <summary>
	/// Per-second growth that the schedules add to boxDownSpeed, usually scaled again by the
	/// difficulty factor.
	/// </summary>
	public float boxAccelSpeed;
	/// <summary>
	/// Copied from tempBox before each spawn and passed to DropBox as the row height.
	/// </summary>
	public Vector3 lastPos;

	/// <summary>
	/// Pool size. When all 70 boxes are active, GetBox returns null and no new box is placed.
	/// </summary>
	private int maxNum = 70;

	/// <summary>
	/// The pool built by BoxMake. Boxes are reused by toggling their active state and are never
	/// destroyed here.
	/// </summary>
	public List<GameObject> boxList = new List<GameObject>();
	public List<GameObject> activeBoxList = new List<GameObject>();
	/// <summary>
	/// Ice blocks made by IceMake, kept so that InitBoxState can destroy them.
	/// </summary>
	public List<GameObject> iceList = new List<GameObject>();

	/// <summary>
	/// Row number that the next DropBox call assigns. It starts at 1 and only grows until
	/// InitBoxState resets it.
	/// </summary>
	public int makingRow = 1;
	/// <summary>
	/// Until makingRow reaches this value, FixedUpdate spawns an extra row per step to fill the
	/// field quickly.
	/// </summary>
	public int firstMakeBox = 15;
	/// <summary>
	/// Rows keyed by row number. Keys stay unique because makingRow advances after each Add.
	/// </summary>
	public Dictionary<int, BoxLine> boxlines = new Dictionary<int, BoxLine>();

	public float makeTimeLimit;

	/// <summary>
	/// Seconds spent in the game state since the last mode change; drives the 15-second rotation.
	/// </summary>
	private float modeTime;

	/// <summary>
	/// Completed runs. It raises the difficulty factor 1 + playCount * playDifficult; with
	/// playCount 2 and playDifficult 0.2 the factor is 1.4.
	/// </summary>
	public int playCount;

	/// <summary>
	/// Lowest row still in play, as set by SetCurrentTopBoxLine. FixedUpdate compares makingRow
	/// against it.
	/// </summary>
	public int currentTopRow = 1;
	public float playDifficult = 0.2f;
	public Box currentTopBoxLine;

	public Animator maincameraAni;
	/// <summary>
	/// Guards the end-of-song branch so that playCount rises once per song. It is cleared again
	/// when a schedule passes its tutorial-end time.
	/// </summary>
	private bool isGameClear;
	/// <summary>
	/// Base falling speed; InitBoxState and the end-of-song branches restart from it.
	/// </summary>
	private float boxDownSpeedConst = 0.8f;
	/// <summary>
	/// Records whether UIManager.Invert has been applied, so that the toggle fires once per window
	/// in ControlModeNBoxSpeed2.
	/// </summary>
	private bool invert;
	#endregion

	#region Unity Functions

	void Awake()
	{
		// Only the first instance registers; a later one leaves the existing reference in place.
		if (instance == null)
		{
			instance = this;
		}
	}

	// Use this for initialization
	void Start()
	{
		// The pool must exist before FixedUpdate spawns rows, since ListBoxMake draws from it.
		BoxMake();
		lastPos = new Vector3(0f, 3f, 0f);
	}

	void FixedUpdate()
	{
		if (GameManager.instance.curGameState == GameState.game)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts game
			// seconds at the physics rate.
			modeTime += Time.deltaTime;

			// Both checks below can pass in the same step and make two rows; for example,
			// makingRow 5 and currentTopRow 1 satisfy both.
			if (instance.makingRow < firstMakeBox)
			{
				lastPos = tempBox.transform.position;
				DropBox(lastPos.y);
			}

			// Keeps at most 15 rows between the top row and the newest one. With currentTopRow 10,
			// spawning stops once makingRow reaches 25.
			if (makingRow - currentTopRow < 15)
			{
				lastPos = tempBox.transform.position;
				DropBox(lastPos.y);
			}

			// Each song index has its own time-keyed schedule; any other index leaves speed and
			// mode unchanged.
			if (SoundManager.instance.currentBgm == 0)
			{
				ControlModeNBoxSpeed();
			}
			else if (SoundManager.instance.currentBgm == 1)
			{
				ControlModeNBoxSpeed2();
			}
			else if (SoundManager.instance.currentBgm == 2)
			{
				ControlModeNBoxSpeed3();
			}
		}
	}
	#endregion

	#region self used functions

	/// <summary>
	/// Runs every fixed step for song 0. The else-if chain is checked from the latest time down, so
	/// each branch covers the span from its threshold up to the one above it. Short spans such as
	/// 89.7 to 90 seconds act as resets over a few steps, and branches using += grow the speed on
	/// every step while the music is in that span.
	/// </summary>
	private void ControlModeNBoxSpeed()
	{

		// After 210 seconds the song counts as cleared: speed and acceleration restart at base
		// times the difficulty factor, and then playCount rises.
		if (SoundManager.instance.bgm.time >= 210f) //도입
		{
			if (!isGameClear)
			{
				curMode = Mode.idle;
				// Uses the old playCount, so the first clear keeps factor 1: 0.8 * (1 + 0 * 0.2) =
				// 0.8.
				boxDownSpeed = boxDownSpeedConst * (1 + playCount * playDifficult);
				boxAccelSpeed = 0.03f * (1 + playCount * playDifficult);
				playCount++;
				GameManager.instance.OnPlayCount();
				isGameClear = true;
			}

		}
		else if (SoundManager.instance.bgm.time >= 135f) //본 게임
		{
			// Every 15 seconds of modeTime the mode advances to the next enum value, and after mix
			// it wraps to idle.
			if (modeTime >= 15)
			{
				if (curMode == Mode.mix)
				{
					curMode = Mode.idle;
				}
				else
				{
					curMode = curMode + 1;
				}
				modeTime = 0f;
			}

			if (curMode == Mode.idle)
			{
				// Only idle accelerates here, at a fixed 0.04 per second times the difficulty
				// factor, until boxMaxDownSpeed is reached.
				if (boxDownSpeed <= boxMaxDownSpeed)
				{
					boxDownSpeed += Time.smoothDeltaTime * 0.04f * (1 + playCount * playDifficult);
				}
			}
			else
			{
			}
		}
		else if (SoundManager.instance.bgm.time >= 120f)//기믹 게임
		{
			curMode = Mode.hide;
			// A fixed speed, set again on every step: (0.8 + 0.7) * 1 = 1.5 on the first run.
			boxDownSpeed = (boxDownSpeedConst + 0.7f) * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 105f)
		{
			curMode = Mode.ice;

			// Capped near 0.8 + 0.9 + playCount * playDifficult. The check comes before the add,
			// so the speed can pass the cap by one step's increment.
			if (boxDownSpeed <= boxDownSpeedConst + 0.9f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed;
			}
		}
		else if (SoundManager.instance.bgm.time >= 104.7f)
		{

		}
		else if (SoundManager.instance.bgm.time >= 90) //이하 튜토리얼
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 89.7f)
		{
			// Reset window before the idle span at 90 seconds; both values return to base times
			// the difficulty factor.
			boxAccelSpeed = 0.033f * (1 + playCount * playDifficult);
			boxDownSpeed = boxDownSpeedConst * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 75f)
		{
			curMode = Mode.hide;
			boxAccelSpeed = 0.03f * (1 + playCount * playDifficult);

			if (boxDownSpeed <= boxDownSpeedConst + 0.7f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
			}
		}
		else if (SoundManager.instance.bgm.time >= 74.8f)
		{
			boxDownSpeed = (boxDownSpeedConst + 0.2f) * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 60f)
		{
			curMode = Mode.ice;
			boxAccelSpeed = 0.008f  * (1 + playCount * playDifficult);

			if (boxDownSpeed <= boxDownSpeedConst + 0.8f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
			}
		}
		else if (SoundManager.instance.bgm.time >= 45f)
		{
			curMode = Mode.idle;

			if (boxDownSpeed <= boxDownSpeedConst + 0.7f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
			}
		}
		else if (SoundManager.instance.bgm.time >= 30f)
		{
			curMode = Mode.ice;
			if (boxDownSpeed <= boxDownSpeedConst + 0.7f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
			}
		}
		else if (SoundManager.instance.bgm.time >= 29.7f)
		{
			// These two values are not scaled by the difficulty factor.
			boxDownSpeed = 1.3f;
			boxAccelSpeed = 0.03f;
		}
		else if (SoundManager.instance.bgm.time >= 15f) //난이도2 시작
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 14.5f)
		{

			// Called on every step in this half-second window. isGameClear is cleared so that the
			// next song end counts again.
			UIManager.instance.OnTutorialEnd();
			isGameClear = false;
			boxAccelSpeed = 0.1f;
		}
		else if (SoundManager.instance.bgm.time >= 0.1f)
		{
		}

		// The curtain is on in hide, mix and Move and off in any other mode, and it is reapplied
		// on every step.
		if (curMode == Mode.hide || curMode == Mode.mix || curMode == Mode.Move)
		{
			hideCurtain.SetActive(true);
		}
		else
		{
			hideCurtain.SetActive(false);
		}

	}

	/// <summary>
	/// Schedule for song 1. It uses the same chain layout as ControlModeNBoxSpeed with its own
	/// times, and around 58 and 88 seconds it also locks the buttons and flips the UI.
	/// </summary>
	private void ControlModeNBoxSpeed2()
	{
		// Song 1 ends at 198 seconds with the same one-time clear as the first schedule.
		if (SoundManager.instance.bgm.time >= 198f)
		{
			if (!isGameClear)
			{
				curMode = Mode.idle;
				boxDownSpeed = boxDownSpeedConst * (1 + playCount * playDifficult);
				boxAccelSpeed = 0.03f * (1 + playCount * playDifficult);
				playCount++;
				GameManager.instance.OnPlayCount();
				isGameClear = true;
			}
		}
		else if (SoundManager.instance.bgm.time >= 180f)
		{
			curMode = Mode.idle;
			// From 180 seconds the speed holds at 1.5 on every step, regardless of difficulty.
			boxDownSpeed = 1.5f;
		}
		else if (SoundManager.instance.bgm.time >= 150.2f)
		{
			// The same 15-second mode rotation as in the first schedule, here between 150.2 and
			// 180 seconds.
			if (modeTime >= 15)
			{
				if (curMode == Mode.mix)
				{
					curMode = Mode.idle;
				}
				else
				{
					curMode = curMode + 1;
				}
				modeTime = 0f;
			}

			if (curMode == Mode.idle)
			{
				if (boxDownSpeed <= boxMaxDownSpeed)
				{
					boxDownSpeed += Time.smoothDeltaTime * 0.04f * (1 + playCount * playDifficult);
				}
			}
			else
			{
			}
		}
		else if (SoundManager.instance.bgm.time >= 150f)
		{

		}
		else if (SoundManager.instance.bgm.time >= 148.2f)
		{
			boxDownSpeed = 1.5f;
		}
		else if (SoundManager.instance.bgm.time >= 142.5f)
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 142f)
		{
			// Half-second window that sets speed and acceleration before the growing span that
			// starts at 142.5 seconds.
			boxDownSpeed = 1.7f;
			boxAccelSpeed = 0.17f;
			curMode = Mode.idle;
		}
		else if (SoundManager.instance.bgm.time >= 120f)
		{
			if (boxDownSpeed <= boxDownSpeedConst + 0.9f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed;
			}
		}
		else if (SoundManager.instance.bgm.time >= 119.5f)
		{
			boxAccelSpeed = 0.07f;
		}
		else if (SoundManager.instance.bgm.time >= 105.5f)
		{
			if (boxDownSpeed <= boxDownSpeedConst + 0.5f + playCount * playDifficult)
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed;
			}
		}
		else if (SoundManager.instance.bgm.time >= 105.2f)
		{
			curMode = Mode.idle;
			boxAccelSpeed = 0.01f * (1 + playCount * playDifficult);
			boxDownSpeed = 0.5f * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 100f)
		{
			curMode = Mode.hide;
		}
		else if (SoundManager.instance.bgm.time >= 90f)
		{
			curMode = Mode.mix;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 89.4f)
		{
			// Leaving the locked window, the buttons unlock. If the UI is flipped, Invert runs
			// once more and invert is cleared.
			ButtonManager.instance.isButtonLocked = false;
			boxDownSpeed = 1.5f;
			boxAccelSpeed = 0.1f;

			if (invert)
			{
				UIManager.instance.Invert();
				invert = false;
			}
		}
		else if (SoundManager.instance.bgm.time >= 88.2f)
		{
			// Between 88.2 and 89.4 seconds the buttons lock and speed drops to 0.1. Invert runs
			// only on the first step, because that step sets invert.
			curMode = Mode.idle;
			ButtonManager.instance.isButtonLocked = true;
			boxDownSpeed = 0.1f;

			if (!invert)
			{
				UIManager.instance.Invert();
				invert = true;
			}
		}
		else if (SoundManager.instance.bgm.time >= 75f)
		{
			curMode = Mode.hide;
		}
		else if (SoundManager.instance.bgm.time >= 73f)
		{
			curMode = Mode.Move;
		}
		else if (SoundManager.instance.bgm.time >= 60f)
		{
			if (boxDownSpeed <= (boxDownSpeedConst + 1.2f) * (1 + playCount * playDifficult))
			{
				boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
			}
		}
		else if (SoundManager.instance.bgm.time >= 59.8f)
		{
			ButtonManager.instance.isButtonLocked = false;
			curMode = Mode.ice;
			boxDownSpeed = 1.5f;
			boxAccelSpeed = 0.05f;

			if (invert)
			{
				UIManager.instance.Invert();
				invert = false;
			}
		}
		else if (SoundManager.instance.bgm.time >= 58f)
		{
			ButtonManager.instance.isButtonLocked = true;
			// A negative speed is written for the 58 to 59.8 second window while the buttons are
			// locked.
			boxDownSpeed = -0.2f;

			if (!invert)
			{
				UIManager.instance.Invert();
				invert = true;
			}
		}
		else if (SoundManager.instance.bgm.time >= 52.5f)
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 52f)
		{
			boxAccelSpeed = 0.2f;
			curMode = Mode.idle;
		}
		else if (SoundManager.instance.bgm.time >= 45f)
		{
			boxDownSpeed = 1.3f;
			curMode = Mode.mix;
		}
		else if (SoundManager.instance.bgm.time >= 40f)
		{
			curMode = Mode.ice;
		}
		else if (SoundManager.instance.bgm.time >= 15f) //난이도2 시작
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 14.5f)
		{
			// Tutorial end for song 1; isGameClear is cleared here too.
			boxDownSpeed = 1.3f;
			boxAccelSpeed = 0.015f;
			UIManager.instance.OnTutorialEnd();
			isGameClear = false;
		}
		else if (SoundManager.instance.bgm.time >= 0.1f)
		{
			// Before 14.5 seconds the speed is held at 0.7 on every step.
			boxDownSpeed = 0.7f;
		}

		if (curMode == Mode.hide || curMode == Mode.mix || curMode == Mode.Move)
		{
			hideCurtain.SetActive(true);
		}
		else
		{
			hideCurtain.SetActive(false);
		}
	}


	/// <summary>
	/// Schedule for song 2. Besides speed, it toggles the camera animator. Across 71.6 to 98.5
	/// seconds and 143.4 to 173 seconds, curMode alternates between idle and either hide or Move
	/// every few tenths of a second, so hideCurtain blinks with it.
	/// </summary>
	private void ControlModeNBoxSpeed3()
	{
		// Song 2 ends at 220 seconds with the same one-time clear.
		if (SoundManager.instance.bgm.time >= 220f)
		{
			if (!isGameClear)
			{
				curMode = Mode.idle;
				boxDownSpeed = boxDownSpeedConst * (1 + playCount * playDifficult);
				boxAccelSpeed = 0.03f * (1 + playCount * playDifficult);
				playCount++;
				GameManager.instance.OnPlayCount();
				isGameClear = true;
			}
		}
		else if (SoundManager.instance.bgm.time >= 200.5f)
		{
			boxDownSpeed = 1.3f;
		}
		else if (SoundManager.instance.bgm.time >= 182f)
		{
			// After 182 seconds the animator is off and the camera is put back at (0, 0, -10); the
			// animator was turned on at 180.5 seconds.
			maincameraAni.enabled = false;
			maincameraAni.transform.position = Vector3.zero + Vector3.back * 10;
		}
		else if (SoundManager.instance.bgm.time >= 180.5f)
		{
			maincameraAni.enabled = true;
		}
		else if (SoundManager.instance.bgm.time >= 173f)
		{
			curMode = Mode.idle;
		}
		else if (SoundManager.instance.bgm.time >= 172.4f)
		{
			curMode = Mode.Move;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 172f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 168.8f)
		{
			curMode = Mode.Move;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 168.4f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 167f)
		{
			curMode = Mode.Move;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 166.6f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 165.2f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 164.8f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 154.4f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 154f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 152.6f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 152.2f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 150.8f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 150.4f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 147.3f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 146.9f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 145.6f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 145.2f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 143.8f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 143.4f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 142.5f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 142.2f)
		{
			boxDownSpeed = 1.7f;
			boxAccelSpeed = 0.05f;
		}
		else if (SoundManager.instance.bgm.time >= 141.6f)
		{
			// Negative speed for 141.6 to 142.2 seconds, then 1.7 with acceleration 0.05 until
			// 142.5 seconds.
			boxDownSpeed = -0.3f;
		}
		else if (SoundManager.instance.bgm.time >= 115f)
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 114.7f)
		{
			// Reset before the growing span that starts at 115 seconds.
			boxDownSpeed = 0.8f;
			boxAccelSpeed = 0.03f;
		}
		else if (SoundManager.instance.bgm.time >= 107.5f)
		{
			maincameraAni.enabled = false;
			// The same camera reset as at 182 seconds, done here through Camera.main.
			Camera.main.transform.position = Vector3.zero + Vector3.back * 10;
		}
		else if (SoundManager.instance.bgm.time >= 106f)
		{
			maincameraAni.enabled = true;
		}
		else if (SoundManager.instance.bgm.time >= 100f)
		{
			curMode = Mode.ice;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 99.9f)
		{
			boxDownSpeed = 1.5f;
			boxAccelSpeed = 0.05f;
		}
		else if (SoundManager.instance.bgm.time >= 98.5f)
		{

		}
		else if (SoundManager.instance.bgm.time >= 97.1f)
		{
			curMode = Mode.Move;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 96.7f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 95.4f)
		{
			curMode = Mode.Move;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 95f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 93.6f)
		{
			curMode = Mode.Move;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 93.2f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 91.5f)
		{
			curMode = Mode.Move;
		}
		else if (SoundManager.instance.bgm.time >= 90.1f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 89.7f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 88.2f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 87.8f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 86.4f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 86f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 85.5f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 84.2f)
		{

		}
		else if (SoundManager.instance.bgm.time >= 82.9f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 82.5f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 81.1f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 80.7f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 79.2f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 78.8f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 77f)
		{

		}
		else if (SoundManager.instance.bgm.time >= 75.8f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 75.3f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 74f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 73.5f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 72f)
		{
			curMode = Mode.idle;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 71.6f)
		{
			curMode = Mode.hide;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 71f)
		{
			boxDownSpeed = 1.7f;
			boxAccelSpeed = 0.02f;
		}
		else if (SoundManager.instance.bgm.time >= 70f)
		{
			boxDownSpeed = -0.3f;
		}
		else if (SoundManager.instance.bgm.time >= 58.5f)
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 57.3f)
		{
			curMode = Mode.idle;
			boxDownSpeed = 0.5f;
			boxAccelSpeed = 0.2f;
		}
		else if (SoundManager.instance.bgm.time >= 25f) //사용기호0 느리게
		{
			// Ice mode from 25 to 57.3 seconds, with speed growing on every step.
			curMode = Mode.ice;
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 14f)
		{
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}
		else if (SoundManager.instance.bgm.time >= 13.5f)
		{
			// Tutorial end for song 2, one second earlier than in the other schedules.
			boxDownSpeed = 1.3f;
			boxAccelSpeed = 0.017f;
			UIManager.instance.OnTutorialEnd();
			isGameClear = false;
		}
		else if (SoundManager.instance.bgm.time >= 0.1f)
		{
			// Unlike the other schedules, the speed already grows during the opening span,
			// starting from whatever value it last held.
			boxDownSpeed += Time.smoothDeltaTime * boxAccelSpeed * (1 + playCount * playDifficult);
		}

		if (curMode == Mode.hide || curMode == Mode.mix || curMode == Mode.Move)
		{
			hideCurtain.SetActive(true);
		}
		else
		{
			hideCurtain.SetActive(false);
		}
	}

	/// <summary>
	/// Stores the box that represents the top row and copies its row number, which FixedUpdate uses
	/// to limit spawning.
	/// </summary>
	public static void SetCurrentTopBoxLine(Box newLine)
	{
		instance.currentTopBoxLine = newLine;
		instance.currentTopRow = newLine.row;
	}

	// 상자 떨구기(기본형)
	public void DropBox(float num)
	{
		// iceSecNum (0 to 3) picks the lane that gets no regular box. iceRoll (0 to 2) makes
		// that lane an ice block only when it is 1, about one row in three; otherwise the lane
		// stays empty.
		int iceSecNum = Random.Range(0, 4);
		int iceRoll = Random.Range(0, 3);

		// Starts empty; AddingSecTrans fills the lanes as boxes are placed.
		BoxLine boxes = new BoxLine(0, 0, 0);

		for (int i = 0; i < 4; ++i)
		{
			// In idle, hide and Move, the chosen lane is always left empty and recorded in
			// nullSec, and the other three lanes get pooled boxes.
			if ((curMode == Mode.idle) || (curMode == Mode.hide) || curMode == Mode.Move)
			{


				if (iceSecNum == i)
				{
					boxes.nullSec = iceSecNum;
					continue;
				}

				// ListBoxMake returns null when the pool is used up, and that null is what gets
				// added for the lane.
				boxes.AddingSecTrans(i, ListBoxMake(i, num));


			}

			// In ice and mix, the chosen lane holds an ice block when iceRoll is 1. Otherwise it
			// is skipped without setting nullSec or iceSec.
			if ((curMode == Mode.ice) || curMode == Mode.mix)
			{
				if (iceSecNum == i)
				{
					if (iceRoll == 1)
					{
						boxes.iceSec = iceSecNum;
						boxes.AddingSecTrans(i, IceMake(i, num));
					}
					continue;
				}

				boxes.AddingSecTrans(i, ListBoxMake(i, num));
			}

		}

		// Every box in the row already got this makingRow from ListBoxMake or IceMake, and the
		// BoxLine takes it too.
		boxes.row = makingRow;

		// True for the first row after a start or after InitBoxState, when both counters are 1, or
		// whenever the top row points at a row not yet built.
		if (boxes.row == instance.currentTopRow)
		{
			SetCurrentTopBoxLine(boxes.GetSomeBox());
		}

		// Dictionary.Add throws on a repeated key, so makingRow must advance after each row and
		// must be reset together with boxlines.
		instance.boxlines.Add(makingRow, boxes);
		++makingRow;
	}

	// 상자의 현재 상태에 따른 상자 생성
	private Box ListBoxMake(int i, float num)
	{
		// Takes the first inactive pooled box; if none is left, this lane stays without a box.
		GameObject boxObject = GetBox();

		if (boxObject == null)
		{
			return null;
		}

		var box = boxObject.GetComponent<Box>();

		if (box == null)
		{
			return null;
		}

		// num is the previous spawn's current height, so each row appears 0.5 above it; a last box
		// at y 3.0 puts the new row at y 3.5.
		box.transform.position = new Vector3(boxSector[i].transform.position.x, num + 0.5f, 0);
		box.boxState = Box.BoxState.down;
		box.row = makingRow;
		box.gameObject.SetActive(true);
		// The last box placed in a row becomes the height reference for the next row.
		tempBox = box.gameObject;

		return box;
	}

	// 상자 생성
	public void BoxMake()
	{
		// Called from Start. Each call adds another maxNum inactive boxes to the pool, all
		// parented under this manager.
		for (int i = 0; i < this.maxNum; ++i)
		{
			GameObject box = Instantiate(boxPrefab);
			box.transform.parent = transform;
			box.SetActive(false);
			boxList.Add(box);
		}
	}

	// 얼음(아이템 상자) 생성
	private Box IceMake(int i, float num)
	{
		// A new instance on each call, positioned like a pooled box and tracked in iceList for
		// later destruction.
		var box = Instantiate(icePrefab);
		box.transform.parent = transform;
		box.transform.position = new Vector3(boxSector[i].transform.position.x, num + 0.5f, 0);
		box.GetComponent<Box>().boxState = Box.BoxState.down;
		box.GetComponent<Box>().row = makingRow;
		box.SetActive(true);
		this.iceList.Add(box);

		return box.GetComponent<Box>();
	}

	// 리스트에서 비활성화 된 상자를 찾아서 반환
	// 없으면 null 리턴
	private GameObject GetBox()
	{
		// Returns the first inactive box in list order, or null when all are in use.
		foreach (GameObject box in boxList)
		{
			if (!box.activeInHierarchy)
			{
				return box;
			}
		}

		return null;
	}

	// 상자 발사 큐브 소환
	public void activateFireBox(int _secNum)
	{
		// _secNum is 1-based, so 1 maps to boxSector[0]. Values outside 1 to 4 are ignored.
		if ((_secNum == 0) || (_secNum > 4))
		{
			return;
		}

		// Fire boxes spawn only during the game state.
		if (GameManager.instance.curGameState != GameState.game)
		{
			return;
		}

		GameObject box = GetBox();

		if (box == null)
		{
			return;
		}

		// Placed at the lane's own position rather than at a row height.
		box.transform.position = boxSector[_secNum - 1].transform.position;
		SoundManager.instance.PlayEffectSound(0);
		box.GetComponent<Box>().boxState = Box.BoxState.fire;
		box.GetComponent<Box>().SetFireTranslateAble(true);
		// Activated last, after its state and fire flag are set.
		box.SetActive(true);
	}

	// 상자의 위치에 따른 섹션 판정
	public int GetBoxSector(Vector3 pos)
	{
		// Defaults to lane 0, so a position far from every lane also reports 0.
		int sectorNum = 0;

		for (int i = 0; i < 4; ++i)
		{
			// A lane matches within 0.1 units on x, and if several match, the last one wins. For
			// example, lane x values -1.5, -0.5, 0.5 and 1.5 with pos.x 0.55 give 2.
			if (Mathf.Abs(boxSector[i].transform.position.x - pos.x) <= 0.1f)
			{
				sectorNum = i;
			}
		}

		return sectorNum;
	}

	// 생산된 상자들의 상태 변수 초기화 함수
	public void InitBoxState()
	{
		// Pooled boxes are reset and hidden but kept for reuse.
		foreach (GameObject box in boxList)
		{
			box.GetComponent<Box>().row = 0;
			box.GetComponent<Box>().boxState = Box.BoxState.idle;
			box.GetComponent<Box>().downSpeed = 0.3f;
			box.SetActive(false);
		}

		foreach (GameObject ice in iceList)
		{
			ice.SetActive(false);
			// Ice blocks are destroyed rather than pooled, and the list is emptied after the loop.
			Destroy(ice);
		}

		this.iceList.Clear();

		// Rows and both row counters restart together, which keeps the boxlines keys free for the
		// next DropBox.
		instance.boxlines.Clear();
		this.makingRow = 1;
		this.currentTopRow = 1;
		// Speed returns to base with no difficulty factor, because playCount is also reset to 0;
		// isGameClear is left as it is.
		boxDownSpeed = boxDownSpeedConst;
		boxAccelSpeed = 0.03f;

		modeTime = 0f;
		playCount = 0;

		curMode = Mode.idle;

		invert = false;
	}

	public static BoxLine GetBoxLineInKey(int i)
	{
		BoxLine ret = null;

		// Returns null for any row not stored, such as one before the first row or any row after a
		// reset.
		if (instance.boxlines.ContainsKey(i))
		{
			ret = instance.boxlines[i];
		}

		return ret;
	}
	#endregion
}
