using UnityEngine;

/// <summary>
/// A segment from pos1 to pos2 on the board plane. A struct, so each copy of Line2.zero is its own
/// line.
/// </summary>
public struct Line2 {
	public Vector2 pos1;
	public Vector2 pos2;
	
	public static Line2 zero {
		get { return new Line2(Vector2.zero, Vector2.zero); }
	}
	
	public Line2(Vector2 pos1, Vector2 pos2) {
		this.pos1 = pos1;
		this.pos2 = pos2;
	}
	
	public float Distance() {
		return Vector2.Distance(pos1, pos2);
	}
	
	/// <summary>
	/// Degrees from the +x axis, -180 to 180, as JYMath.angleOfDirection gives them.
	/// </summary>
	public float Angle() {
		return JYMath.angleOfDirection(pos2 - pos1);
	}
	
	public float Cos() {
		return Mathf.Cos(Angle() * Mathf.PI / 180);
	}
	
	public float Sin() {
		return Mathf.Sin(Angle() * Mathf.PI / 180);
	}
	
	/// <summary>
	/// The point at distance from pos1 in the direction of angle, in degrees.
	/// </summary>
	public Vector2 PositionWithAngle(float distance, float angle) {
		float rad = angle * Mathf.PI / 180;
		return PositionWithAngle(distance, Mathf.Cos(rad), Mathf.Sin(rad));
	}
	
	/// <summary>
	/// The same with the cosine and sine of the angle already worked out.
	/// </summary>
	public Vector2 PositionWithAngle(float distance, float cos, float sin) {
		return new Vector2(pos1.x + distance * cos, pos1.y + distance * sin);
	}
}
