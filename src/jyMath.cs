/*
 * Static 2D geometry helpers for direction angles, offsetting a point by angle and distance, and
 * segment intersection.
 */
using UnityEngine;

public class JYMath{
	
	public static float angleOfDirection(Vector2 direction)
	{
		return angleOfDirection(direction.x, direction.y);
	}
	
	/// <summary>
	/// Returns degrees from -180 to 180; for example, (0,1) gives 90.
	/// </summary>
	public static float angleOfDirection(float x, float y)
	{
		return Mathf.Atan2(y, x) * 180 / Mathf.PI;
	}
	
	public static Vector2 dotOfDistance(Vector2 baseDot, float angle, float distance)
	{
		return dotOfDistance(baseDot.x, baseDot.y, angle, distance);
	}
	
	/// <summary>
	/// angle is in radians, unlike angleOfDirection's degrees; for example, (0,0) with angle PI/2
	/// and distance 2 gives about (0,2).
	/// </summary>
	public static Vector2 dotOfDistance(float dotX, float dotY, float angle, float distance)
	{
		return new Vector2(dotX + distance * Mathf.Cos(angle), dotY + distance * Mathf.Sin(angle));
	}
	
	public static bool getIntersectPoint(Vector2 line1Start, Vector2 line1End, Vector2 line2Start, Vector2 line2End, out Vector2 intersectPos)
	{
		intersectPos = Vector2.zero;
		
		// Zero when the segments are parallel or collinear, so those cases return false.
		float denominator = (line2End.y - line2Start.y) * (line1End.x - line1Start.x) - (line2End.x - line2Start.x) * (line1End.y - line1Start.y);
		if (denominator == 0) {
			return false;
		}
		
		// A and B are fractional positions along segments 1 and 2, and both must be in [0,1] for
		// the segments to cross. Meeting exactly at both start points (A and B both 0) is
		// rejected.
		float A = ((line2End.x - line2Start.x) * (line1Start.y - line2Start.y) - (line2End.y - line2Start.y) * (line1Start.x - line2Start.x)) / denominator;
		float B = ((line1End.x - line1Start.x) * (line1Start.y - line2Start.y) - (line1End.y - line1Start.y) * (line1Start.x - line2Start.x)) / denominator;
		
		if (A < 0 || A > 1 || B < 0 || B > 1) {
			return false;
		}
		
		if ((A == 0) && (B == 0)) {
			return false;
		}
		
		intersectPos.x = line1Start.x + A * (line1End.x - line1Start.x);
		intersectPos.y = line1Start.y + A * (line1End.y - line1Start.y);
		
		return true;
	}
}
