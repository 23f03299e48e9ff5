// Stand-in for the NGUI interface kit (not rebuilt): widgets hold their values, tweens advance
// their factor over their duration and call onFinished at the end, without moving anything.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.white;
}

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
}

public class UITweener : MonoBehaviour
{
	public float tweenFactor;
	public float duration = 1f;
	public System.Action onFinished;
	private bool playing;

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
	}

	public void PlayForward()
	{
		playing = true;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		tweenFactor = System.Math.Min(1f, tweenFactor + Time.deltaTime / duration);
		if (tweenFactor >= 1f)
		{
			playing = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public class TweenScale : UITweener
{
}
