using UnityEngine;

/// <summary>
/// A falling box of a row, or a box fired up a lane. A fired box that reaches the lowest row clears
/// it through an open lane (empty or ice) and breaks the combo on a box.
/// </summary>
public class Box : MonoBehaviour
{
	public enum BoxState
	{
		idle,
		down,
		fire
	}

	public BoxState boxState;
	public int row;
	public float downSpeed;

	private bool fireTranslateAble;

	void Update()
	{
		if (GameManager.instance.curGameState != GameState.game)
		{
			return;
		}

		if (boxState == BoxState.down)
		{
			// 음수 속도면 위로 올라간다
			transform.position -= Vector3.up * (BoxManager.instance.boxDownSpeed * Time.deltaTime);

			if (row == BoxManager.instance.currentTopRow && transform.position.y <= BoxManager.instance.boxSector[0].transform.position.y)
			{
				GameManager.instance.OnGameOver();
			}
		}
		else if (boxState == BoxState.fire && fireTranslateAble)
		{
			transform.position += Vector3.up * (BoxManager.instance.boxFireSpeed * Time.deltaTime);

			// The lowest row may not be dropped yet; the box keeps rising until it is.
			BoxLine line = BoxManager.GetBoxLineInKey(BoxManager.instance.currentTopRow);
			if (line == null || transform.position.y < BoxManager.instance.currentTopBoxLine.transform.position.y - 0.5f)
			{
				return;
			}

			Box target = line.secBoxes[BoxManager.instance.GetBoxSector(transform.position)];

			if (target == null || BoxManager.instance.iceList.Contains(target.gameObject))
			{
				ClearLine(line);
			}
			else
			{
				Idle(this);
				GameManager.instance.OnComboBreak();
			}
		}
	}

	public void SetFireTranslateAble(bool able)
	{
		fireTranslateAble = able;
	}

	// 줄 제거 후 다음 줄을 최하단 줄로
	private void ClearLine(BoxLine line)
	{
		foreach (Box box in line.secBoxes)
		{
			Idle(box);
		}
		Idle(this);

		BoxLine next = BoxManager.GetBoxLineInKey(line.row + 1);
		if (next != null)
		{
			BoxManager.SetCurrentTopBoxLine(next.GetSomeBox());
		}
		else
		{
			BoxManager.instance.currentTopRow = line.row + 1;
		}

		GameManager.instance.OnCombo(transform.position);
	}

	private static void Idle(Box box)
	{
		if (box != null)
		{
			box.boxState = BoxState.idle;
			box.gameObject.SetActive(false);
		}
	}
}
