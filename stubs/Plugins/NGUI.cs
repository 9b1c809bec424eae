// Stand-in for NGUI (3.x): the widgets keep their state and draw nothing; the tweens and the spring
// move their object on game time. A button press is the host sending the button's message
// (UIButtonMessage) to its target.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {

	[SerializeField] Color mColor = Color.white;

	public Color color {
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha {
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	/// <summary>
	/// The alpha it is drawn with: its own times that of the nearest widget above it.
	/// </summary>
	public float finalAlpha {
		get {
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null) return alpha * w.finalAlpha;
			}
			return alpha;
		}
	}

	/// <summary>
	/// Snaps the widget to whole pixels, as NGUI's base widget does; the art that would give a
	/// sprite its pixel size is not here.
	/// </summary>
	public virtual void MakePixelPerfect () {
		Vector3 pos = transform.localPosition;
		pos.x = (float)Math.Round(pos.x);
		pos.y = (float)Math.Round(pos.y);
		pos.z = (float)Math.Round(pos.z);
		transform.localPosition = pos;
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
	}
}

public class UIFont : MonoBehaviour {
}

public class UILabel : UIWidget {

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;

	public string text {
		get { return mText; }
		set { mText = value == null ? "" : value; }
	}

	public UIFont bitmapFont {
		get { return mFont; }
		set { mFont = value; }
	}
}

public class UISprite : UIWidget {

	[SerializeField] string mSpriteName;

	public string spriteName {
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UITexture : UIWidget {

	[SerializeField] Texture mTexture;

	public Texture mainTexture {
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UIButton : MonoBehaviour {

	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	/// <summary>
	/// A disabled button turns its collider off, so no touch reaches it; without a collider the
	/// component itself is switched.
	/// </summary>
	public bool isEnabled {
		get {
			if (!enabled) return false;
			Collider col = collider;
			return col == null || col.enabled;
		}
		set {
			Collider col = collider;
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}

/// <summary>
/// On a click, sends functionName to target (this object when none) with the clicked object.
/// </summary>
public class UIButtonMessage : MonoBehaviour {

	public GameObject target;
	public string functionName;

	void OnClick () {
		if (enabled) Send();
	}

	void Send () {
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour {

	[SerializeField] float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

/// <summary>
/// Moves a factor between 0 (from) and 1 (to) over duration seconds of game time, forward or back,
/// and disables itself at the end it was sent to.
/// </summary>
public abstract class UITweener : MonoBehaviour {

	public float duration = 1f;

	float mFactor = 0f;
	float mAmountPerDelta = 1000f;

	float amountPerDelta {
		get {
			float amount = duration > 0f ? 1f / duration : 1000f;
			return mAmountPerDelta < 0f ? -amount : amount;
		}
	}

	public void Play (bool forward) {
		mAmountPerDelta = Math.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	protected void Update () {
		mFactor += amountPerDelta * Time.deltaTime;
		if (duration == 0f || mFactor > 1f || mFactor < 0f) {
			mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
			OnUpdate(mFactor);
			if (duration == 0f || (mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) {
				enabled = false;
			}
		} else {
			OnUpdate(mFactor);
		}
	}

	protected abstract void OnUpdate (float factor);
}

public class TweenAlpha : UITweener {

	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;

	/// <summary>
	/// The alpha of the widget on this object, or the tween's own value when there is none.
	/// </summary>
	public float value {
		get {
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.alpha : mAlpha;
		}
		set {
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			else mAlpha = value;
		}
	}

	protected override void OnUpdate (float factor) {
		value = from * (1f - factor) + to * factor;
	}
}

public class TweenPosition : UITweener {

	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor) {
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener {

	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor) {
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Springs its object's local position to target on game time, then disables itself.
/// </summary>
public class SpringPosition : MonoBehaviour {

	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	float mThreshold = 0f;

	protected void Update () {
		float delta = Time.deltaTime;
		Vector3 pos = transform.localPosition;
		if (mThreshold == 0f) mThreshold = SqrDistance(target, pos) * 0.00001f;
		// NGUI's spring: lerp towards the target once per millisecond of the frame.
		if (delta > 1f) delta = 1f;
		int ms = (int)Math.Round(delta * 1000f);
		float step = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = cumulative + (1f - cumulative) * step;
		if (cumulative > 1f) cumulative = 1f;
		pos = pos + (target - pos) * cumulative;
		transform.localPosition = pos;
		if (mThreshold >= SqrDistance(target, pos)) {
			transform.localPosition = target;
			enabled = false;
		}
	}

	static float SqrDistance (Vector3 a, Vector3 b) {
		Vector3 d = a - b;
		return d.x * d.x + d.y * d.y + d.z * d.z;
	}

	public static SpringPosition Begin (GameObject go, Vector3 pos, float strength) {
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled) {
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}
