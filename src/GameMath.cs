using System;
using UnityEngine;

/// <summary>
/// Shared maths: rotations, mapping and wrapping, angles, the ballistic aim used by launchers,
/// the byte packing of the recording and statistics formats, and a few physics and gizmo helpers.
/// </summary>
public static class GameMath
{
    #region rotation and angles
    /// <summary>
    /// Rotates the vector anticlockwise by angle degrees, e.g. up by 90 gives left.
    /// </summary>
    public static Vector2 AClockWiseRotate(Vector2 vector, float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(rad);
        float sin = Mathf.Sin(rad);
        return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
    }

    /// <summary>
    /// Rotates point about pivot by rotation.
    /// </summary>
    public static Vector3 RotateAround(Vector3 point, Vector3 pivot, Quaternion rotation)
    {
        return rotation * (point - pivot) + pivot;
    }

    /// <summary>
    /// The clockwise angle in degrees that turns from onto to, in 0..360. For example down to
    /// right is 270, down to left is 90.
    /// </summary>
    public static float SignedAngleBetween(Vector2 from, Vector2 to)
    {
        float angle = (Mathf.Atan2(from.y, from.x) - Mathf.Atan2(to.y, to.x)) * Mathf.Rad2Deg;
        return Mathf.Repeat(angle, 360f);
    }

    /// <summary>
    /// Wraps an angle into 0..360, e.g. -90 gives 270.
    /// </summary>
    public static float AngleWrap(float angle)
    {
        return Mathf.Repeat(angle, 360f);
    }

    /// <summary>
    /// Moves current towards target by at most maxDelta degrees, going the short way round.
    /// </summary>
    public static float MoveTowardsAngle(float current, float target, float maxDelta)
    {
        float delta = Mathf.DeltaAngle(current, target);
        if (-maxDelta < delta && delta < maxDelta)
            return target;
        return Mathf.MoveTowards(current, current + delta, maxDelta);
    }
    #endregion

    #region mapping
    /// <summary>
    /// Linear map of value from inMin..inMax onto outMin..outMax, not clamped.
    /// </summary>
    public static float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        return outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
    }

    /// <summary>
    /// Wraps value into 0..max, e.g. 25 with max 24 gives 1.
    /// </summary>
    public static float Wrap(float value, float max)
    {
        return Mathf.Repeat(value, max);
    }

    /// <summary>
    /// Wraps an index into 0..count-1, so -1 gives the last index.
    /// </summary>
    public static int WrapIndex(int index, int count)
    {
        return ((index % count) + count) % count;
    }

    public static float Factorial(int n)
    {
        float result = 1;
        for (int i = 2; i <= n; i++)
            result *= i;
        return result;
    }

    /// <summary>
    /// bits with every bit of the masks in toSubtract cleared.
    /// </summary>
    public static int SubtractFromBits(int bits, params int[] toSubtract)
    {
        for (int i = 0; i < toSubtract.Length; i++)
            bits &= ~toSubtract[i];
        return bits;
    }

    /// <summary>
    /// The indexes 0..count-1 in random order.
    /// </summary>
    public static int[] RandomArrayIndexes(int count)
    {
        int[] indexes = new int[count];
        for (int i = 0; i < count; i++)
            indexes[i] = i;
        for (int i = count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            int temp = indexes[i];
            indexes[i] = indexes[j];
            indexes[j] = temp;
        }
        return indexes;
    }

    /// <summary>
    /// A point on the edge of rect: offset 0 is the bottom left corner, going anticlockwise, one
    /// full lap per 1 of offset.
    /// </summary>
    public static Vector2 NormalizedPositionAround(Rect rect, float offset)
    {
        float perimeter = 2 * (rect.width + rect.height);
        float along = Mathf.Repeat(offset, 1f) * perimeter;
        if (along < rect.width)
            return new Vector2(rect.xMin + along, rect.yMin);
        along -= rect.width;
        if (along < rect.height)
            return new Vector2(rect.xMax, rect.yMin + along);
        along -= rect.height;
        if (along < rect.width)
            return new Vector2(rect.xMax - along, rect.yMax);
        along -= rect.width;
        return new Vector2(rect.xMin, rect.yMax - along);
    }
    #endregion

    #region ballistics
    /// <summary>
    /// Launch velocity that lands on target (relative to the launch point) under gravity (0 means
    /// Physics2D.gravity.y). fireAngle is the elevation in radians; its size is used and its sign
    /// kept, and the target may lie on either side. If the target cannot be reached at that
    /// angle, the angle is raised to the one needing the least speed and written back.
    /// </summary>
    public static Vector2 FireVectorToHitTargetAtMinAngle(ref float fireAngle, Vector2 target, float gravity = 0)
    {
        if (gravity == 0)
            gravity = Physics2D.gravity.y;
        float g = -gravity;

        float x = Mathf.Abs(target.x);
        float y = target.y;
        float angle = Mathf.Abs(fireAngle);

        if (x * Mathf.Tan(angle) <= y)
        {
            angle = (Mathf.Atan2(y, x) + Mathf.PI / 2f) / 2f;
            fireAngle = fireAngle < 0 ? -angle : angle;
        }

        float cos = Mathf.Cos(angle);
        float speed = Mathf.Sqrt(g * x * x / (2f * cos * cos * (x * Mathf.Tan(angle) - y)));

        Vector2 velocity = new Vector2(cos, Mathf.Sin(angle)) * speed;
        if (target.x < 0)
            velocity.x = -velocity.x;
        return velocity;
    }

    /// <summary>
    /// Time until a body launched with vertical speed yVelocity has moved deltaY under
    /// Physics2D.gravity, on its way down. If it never gets that far, the time of its highest point.
    /// </summary>
    public static float TimeToReachY(float deltaY, float yVelocity)
    {
        float gravity = Physics2D.gravity.y;
        float discriminant = Mathf.Max(0, yVelocity * yVelocity + 2f * gravity * deltaY);
        return (-yVelocity - Mathf.Sqrt(discriminant)) / gravity;
    }
    #endregion

    #region bytes
    /// <summary>
    /// Two bytes, low byte first; FromBytes reads them back.
    /// </summary>
    public static byte[] GetBytes(UInt16 value)
    {
        return new byte[] { (byte)value, (byte)(value >> 8) };
    }

    /// <summary>
    /// Four bytes, low byte first.
    /// </summary>
    public static byte[] GetBytes(UInt32 value)
    {
        return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
    }

    public static UInt16 FromBytes(byte low, byte high)
    {
        return (UInt16)(low | (high << 8));
    }

    /// <summary>
    /// value's place between min and max as 0..65535, clamped.
    /// </summary>
    public static UInt16 UInt16Normalize(float value, float min, float max)
    {
        return (UInt16)Mathf.RoundToInt(Mathf.InverseLerp(min, max, value) * UInt16.MaxValue);
    }

    public static float UInt16UnNormalize(UInt16 value, float min, float max)
    {
        return Mathf.Lerp(min, max, value / (float)UInt16.MaxValue);
    }

    /// <summary>
    /// value's place between min and max as 0..255, clamped.
    /// </summary>
    public static byte ByteNormalize(float value, float min, float max)
    {
        return (byte)Mathf.RoundToInt(Mathf.InverseLerp(min, max, value) * byte.MaxValue);
    }

    public static float ByteUnNormalize(byte value, float min, float max)
    {
        return Mathf.Lerp(min, max, value / (float)byte.MaxValue);
    }
    #endregion

    #region physics, gizmos and clipboard
    /// <summary>
    /// Every collider on the mask overlapping rect.
    /// </summary>
    public static Collider2D[] CheckForObjects(Rect rect, int layerMask)
    {
        return Physics2D.OverlapAreaAll(rect.min, rect.max, layerMask);
    }

    /// <summary>
    /// A line from start to end with a two-stroke head at end.
    /// </summary>
    public static void DrawArrowGizmos(Vector3 start, Vector3 end)
    {
        Gizmos.DrawLine(start, end);
        Vector2 back = ((Vector2)(start - end)).normalized * 0.5f;
        Gizmos.DrawLine(end, end + (Vector3)AClockWiseRotate(back, 30));
        Gizmos.DrawLine(end, end + (Vector3)AClockWiseRotate(back, -30));
    }

    public static void CopyToClipboard(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }
    #endregion
}
