using UnityEngine;

/// <summary>
/// Reads the touch: a side swipe of 100 pixels or more changes the track on the main screen, any
/// other release fires the lane of its screen quarter.
/// </summary>
public class ButtonManager : MonoBehaviour
{
	// 싱글톤 패턴
	public static ButtonManager instance;

	// 좌우 스와이프: +1 오른쪽, -1 왼쪽
	public static event System.Action<int> onSwipeSide;

	public bool isButtonLocked;

	private Vector3 pressPos;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressPos = Input.mousePosition;
		}

		if (Input.GetMouseButtonUp(0))
		{
			float dx = Input.mousePosition.x - pressPos.x;

			if (Mathf.Abs(dx) >= 100)
			{
				if (GameManager.instance.curGameState == GameState.main && onSwipeSide != null)
				{
					onSwipeSide(dx > 0 ? 1 : -1);
				}
			}
			else if (!isButtonLocked)
			{
				BoxManager.instance.activateFireBox((int)(Input.mousePosition.x * 4 / Screen.width) + 1);
			}
		}
	}
}
