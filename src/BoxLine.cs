/// <summary>
/// One row of four lanes: the box in each lane (null for an empty lane), the gap lane, the ice lane
/// and the row number.
/// </summary>
public class BoxLine
{
	public int nullSec;
	public int iceSec;
	public int row;
	public Box[] secBoxes = new Box[4];

	public BoxLine(int _nullSec, int _iceSec, int _row)
	{
		nullSec = _nullSec;
		iceSec = _iceSec;
		row = _row;
	}

	public void AddingSecTrans(int sec, Box box)
	{
		secBoxes[sec] = box;
	}

	// 줄의 아무 상자나 반환, 없으면 null
	public Box GetSomeBox()
	{
		foreach (Box box in secBoxes)
		{
			if (box != null)
			{
				return box;
			}
		}

		return null;
	}
}
