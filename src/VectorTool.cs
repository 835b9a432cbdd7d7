/*
 * Drops the z component of a 3D vector, either zeroing it or converting to Vector2.
 */
using UnityEngine;

public static class VectorTool
{
    public static Vector3 ZeroZAxis(Vector3 _vector3)
    {
        return new Vector3(_vector3.x, _vector3.y, 0);
    }

    public static Vector2 ToVector2(this Vector3 _vector3)
    {
        return new Vector2(_vector3.x, _vector3.y);
    }
}
