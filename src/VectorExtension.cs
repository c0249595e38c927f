/*
 * Vector helpers for 2D/3D conversion, an inclusive range test on a Vector2 pair, and 2D rotation
 * by an angle or by a direction.
 */
using UnityEngine;

public static class VectorExtension
{
    public static Vector2 ToVector2 (this Vector3 self)
    {
        return new Vector2 (self.x, self.y);
    }

    public static Vector3 ToVector3 (this Vector2 self)
    {
        return new Vector3 (self.x, self.y);
    }

    public static bool ContainsPoint(this Vector2 self, float position){
        // x is the lower and y the upper bound, both inclusive: (2,5) contains 2 and 5.
        return self.x <= position && position <= self.y;
    }

    public static Vector2 RotateWithRadians (this Vector2 self, float radians)
    {
        float sin = Mathf.Sin(radians);
        float cos = Mathf.Cos(radians);

        float tx = self.x;
        float ty = self.y;

        // Counterclockwise: 90 degrees turns (1,0) into about (0,1).
        return new Vector2(cos * tx - sin * ty, sin * tx + cos * ty);
    }

    public static Vector2 RotateWithDegree (this Vector2 self, float degrees)
    {
        float radians = degrees * Mathf.Deg2Rad;
        return RotateWithRadians (self, radians);
    }

    public static Vector2 Rotate (this Vector2 self, Vector2 target){
        target = target.normalized;
        float cos = -target.y;
        float sin = target.x;

        float tx = self.x;
        float ty = self.y;

        // Rotates by minus target's angle: target (0,1) turns (1,0) into (0,-1).
        return new Vector2(sin * tx - cos * ty, cos * tx + sin * ty);
    }

}
