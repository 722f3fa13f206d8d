// Stand-in for NGUI: the widgets, tweens and effects that the game's scripts call. Tweens really move
// their value over time; UICamera.touch is where a touch, named by the host, becomes NGUI's OnClick.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISpriteAnimation : MonoBehaviour {
	public int framesPerSecond = 30;
}

public class TypewriterEffect : MonoBehaviour {
	public bool mActive;
	public void ResetToBeginning() { mActive = true; }
}

/// <summary>Moves its value from "from" to "to" over duration seconds, after delay; then disables itself.</summary>
public abstract class UITweener : MonoBehaviour {
	public float delay;
	public float duration = 1f;
	float fElapsed;

	public void ResetToBeginning() {
		fElapsed = 0f;
		sample(0f);
	}
	public void Play() { enabled = true; }
	public void PlayForward() { Play(); }

	void Update() {
		fElapsed += Time.deltaTime;
		if (fElapsed < delay) return;
		float fFactor = duration > 0f ? System.Math.Min(1f, (fElapsed - delay) / duration) : 1f;
		sample(fFactor);
		if (fFactor >= 1f) enabled = false;
	}
	protected abstract void sample(float fFactor);
}

public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;
	protected override void sample(float fFactor) { GetComponent<UIWidget>().alpha = from + (to - from) * fFactor; }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void sample(float fFactor) { transform.localPosition = Vector3.Lerp(from, to, fFactor); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void sample(float fFactor) { transform.localScale = Vector3.Lerp(from, to, fFactor); }
}

public static class UICamera {
	/// <summary>A touch reaches the object as OnClick only when it is active and its collider is enabled.</summary>
	public static bool touch(GameObject go) {
		BoxCollider bc = go.GetComponent<BoxCollider>();
		if (!go.activeInHierarchy || !bc || !bc.enabled) return false;
		go.SendMessage("OnClick");
		return true;
	}
}
