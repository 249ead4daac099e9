/*
 * Adds Direction helpers that find the opposite value and turn a value into a unit vector on a
 * 60-degree grid, plus a struct pairing a hit character with its point.
 */
using System;
using UnityEngine;

public struct RaycastResult
{
    public CharacterData character;
    public Vector2 point;

    public RaycastResult(CharacterData character, Vector2 point)
    {
        this.character = character;
        this.point = point;
    }
}

public static class DirectionExtensions
{
    public static Direction Opposite(this Direction dir)
    {
        // Assumes enum values run consecutively from zero; with six values, 1 becomes (1+3)%6 = 4.
        int numDirections = Enum.GetValues(typeof(Direction)).Length;
        return (Direction)(((int)dir + numDirections / 2) % numDirections);
    }

    public static Vector2 EulerDirection(this Direction dir)
    {
        Vector2 vector = Vector2.up;
        // Rotates up by 30 minus 60 degrees per step, so 0 gives (-0.5, 0.866) and 1 gives (0.5,
        // 0.866).
        float radianAngle = (30 - 60 * (int)dir) * Mathf.Deg2Rad;
        float sin = Mathf.Sin(radianAngle);
        float cos = Mathf.Cos(radianAngle);

        float tx = vector.x;
        float ty = vector.y;
        vector.x = cos * tx - sin * ty;
        vector.y = sin * tx + cos * ty;
        
        return vector;
    }
}
