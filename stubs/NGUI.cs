// Stand-in for NGUI's widgets: a label's text, a sprite's name, a slider's value and a button that
// calls what the scene gave it, with UIButton.current set to itself while that runs.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public Action onClick;

	public void Click()
	{
		current = this;
		try {
			onClick();
		} finally {
			current = null;
		}
	}
}
