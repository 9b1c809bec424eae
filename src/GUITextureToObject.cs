/*
 * Keeps a GUITexture sized and placed relative to a screen edge or corner, also in the editor.
 * Awake caches the camera that renders this object's layer, the GUITexture and the parent
 * transform. Invalidate then runs InvalidateScale, which sizes the pixel inset from the texture
 * size and screen height, and InvalidatePosition, which turns the offset in position into a
 * viewport point. Start runs it once, LateUpdate runs it every frame while onInvalidate is set,
 * and the setters rerun it after a change; nothing happens until a texture is assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUITextureToObject : MonoBehaviour {
	public enum BasePosition {	
		CENTER,
		TOP_LEFT,
		TOP_RIGHT,
		CENTER_LEFT,
		CENTER_RIGHT,
		BOTTOM_RIGHT,
		BOTTOM_LEFT
	};

	public enum AnchorH {
		LEFT,
		MIDDLE,
		RIGHT
	};

	public enum AnchorV {
		TOP,
		CENTER,
		BOTTOM
	};

	private Camera mcamera;
	private Transform thisTransform;
	private Transform parentTransform;
	private GUITexture texture;
	public BasePosition basePosition;
	public AnchorH anchorH;
	public AnchorV anchorV = AnchorV.BOTTOM;
	public bool onInvalidate;
	public bool onPosition = true;
	public bool onScale = true;
	public Vector3 position = Vector3.zero;
	public float scale = 1.0f;
	
	void Awake() {
		foreach (Camera camera in Camera.allCameras) {
			// The first camera whose culling mask includes this object's layer is chosen; for
			// layer 8 the tested bit is 1 << 8 = 256. The main camera is used only when none
			// matches.
			if ((camera.cullingMask & (1 << this.gameObject.layer)) > 0) {
				this.mcamera = camera;
				break;
			}
		}

		if (this.mcamera == null) {
			this.mcamera = Camera.main;
		}

		this.texture = this.gameObject.GetComponent<GUITexture>();
		this.thisTransform = this.transform;
		this.parentTransform = this.transform.parent;
	}
	
	void Start () {
		if (this.texture.texture != null) {
			this.Invalidate();
		}
	}

	void LateUpdate () {
		if (this.onInvalidate && this.texture.texture != null) {
			this.Invalidate();
		}
	}

	void SetInvalidate(bool onInvalidate) {
		this.onInvalidate = onInvalidate;
	}

	void Invalidate () {
		if (this.texture != null && this.texture.texture != null) {
			if (this.onScale) {
				this.InvalidateScale();
			}

			if (this.onPosition) {
				this.InvalidatePosition();
			}
		}
	}

	void InvalidateScale () {
		// The parent's local x and y scale multiply the user scale, so a parent at 0.5 halves the
		// inset.
		Vector2 scale = new Vector2(this.scale, this.scale);

		if (this.parentTransform != null) {
			scale.x *= this.parentTransform.localScale.x;
			scale.y *= this.parentTransform.localScale.y;
		}

		this.Resize(scale);
	}

	void SetTexturePosition(Vector3 pos) {
		this.position.x = pos.x;
		this.position.y = pos.y;
		this.position.z = pos.z;
		this.Invalidate();
	}

	public void TranslatePositionZ(float z) {
		this.position.z += z;
		this.Invalidate();
	}

	void InvalidatePosition() {
		Vector3 pos = new Vector3(this.position.x, this.position.y, this.position.z);
		Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);

		if (this.parentTransform != null) {
			scale.x *= this.parentTransform.localScale.x;
			scale.y *= this.parentTransform.localScale.y;
		}

		// CENTER, and any value not matched below, leaves the base at the world origin rather than
		// at a viewport point.
		Vector3 basePos = Vector3.zero;

		if (this.basePosition == BasePosition.TOP_LEFT) {
			basePos = this.mcamera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f));
		} else if (this.basePosition == BasePosition.TOP_RIGHT) {
			basePos = this.mcamera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
		} else if (this.basePosition == BasePosition.CENTER_LEFT) {
			basePos = this.mcamera.ViewportToWorldPoint(new Vector3(0.0f, 0.5f, 0.0f));
		} else if (this.basePosition == BasePosition.CENTER_RIGHT) {
			basePos = this.mcamera.ViewportToWorldPoint(new Vector3(1.0f, 0.5f, 0.0f));
		} else if (this.basePosition == BasePosition.BOTTOM_RIGHT) {
			basePos = this.mcamera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));
		} else if (this.basePosition == BasePosition.BOTTOM_LEFT) {
			basePos = this.mcamera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
		}

		// Zeroing z drops the camera's depth from the base, so z comes only from position and the
		// parent.
		basePos.z = 0.0f;

		// Only the x and y offsets follow the parent scale; z passes through unscaled.
		pos.x *= scale.x;
		pos.y *= scale.y;
		
		pos += basePos;
		
		if (this.parentTransform != null) {
			pos += this.parentTransform.position;
		}

		// A GUITexture is drawn from its transform position in viewport units, so the summed world
		// point is converted back here.
		this.thisTransform.position = this.mcamera.WorldToViewportPoint(pos);
	}

	void Resize(Vector2 scale) {
		// Example: a 100 by 50 texture on a 1280 pixel high screen with scale 1 gives 1280 / 640 =
		// 2, so a 200 by 100 inset.
		float resizeScale = Screen.height / 640f;
		int width;
		int height;

		if (this.texture != null && this.texture.texture != null) {
			width = (int)(this.texture.texture.width * resizeScale * scale.x);
			height = (int)(this.texture.texture.height * resizeScale * scale.y);
		} else {
			width = 0;
			height = 0;
		}

		int hPos = 0;

		// The inset offset moves the texture relative to its position: RIGHT with width 200 gives
		// x -200, MIDDLE gives -100 and LEFT stays 0. TOP, CENTER and BOTTOM do the same
		// vertically.
		if (this.anchorH == AnchorH.RIGHT) {
			hPos = -width;
		} else if (this.anchorH == AnchorH.MIDDLE) {
			hPos = -width / 2;
		}

		int vPos = 0;

		if (this.anchorV == AnchorV.TOP) {
			vPos = -height;
		} else if (this.anchorV == AnchorV.CENTER) {
			vPos = -height / 2;
		}

		this.guiTexture.pixelInset = new Rect(hPos, vPos, width, height);
	}

	void SetScale(float scale) {
		this.scale = scale;
		// Only the size is recomputed here; the position is not refreshed.
		this.InvalidateScale();
	}
}
