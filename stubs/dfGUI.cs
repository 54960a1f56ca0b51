// A small replacement for the dfGUI controls, which can't be had here: only the members that
// src/HandMovement.cs and the example call. A control keeps what a player would see of it; nothing
// is drawn, and a tween only keeps whether it is playing.
using UnityEngine;

public class dfControl : MonoBehaviour
{
	public bool IsVisible { get; set; } = true;
}

public class dfLabel : dfControl
{
	public string Text { get; set; } = "";
	public Color Color { get; set; } = Color.white;
	public float TextScale { get; set; } = 1;
}

public class dfButton : dfControl
{
	public string Text { get; set; } = "";
	public Color TextColor { get; set; } = Color.white;
	public Color FocusTextColor { get; set; } = Color.white;
}

public class dfPanel : dfControl
{
}

public class dfTween : MonoBehaviour
{
	public bool IsPlaying { get; private set; }

	public void Play()
	{
		IsPlaying = true;
	}

	public void Stop()
	{
		IsPlaying = false;
	}
}

public class dfTweenVector3 : dfTween
{
}

public class dfTweenColor32 : dfTween
{
}

public class dfTweenFloat : dfTween
{
}
