// Stand-in for the game engine's value types and small services (not this project's code).
using System;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    /// <summary>
    /// Record equality here is exact, field by field; Unity's Vector3 == treats nearly equal
    /// vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z = 0f)
    {
        public static Vector3 zero => new Vector3(0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Rect(Vector2 position, Vector2 size)
    {
        public bool Contains(Vector2 p) => p.x >= position.x && p.y >= position.y && p.x < position.x + size.x && p.y < position.y + size.y;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color clear => new Color(0f, 0f, 0f, 0f);
    }

    public class Material : Object
    {
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public float planeDistance = 100f;
    }

    /// <summary>The host has no camera; a point on the screen is the same point in the world.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed camera here, while Unity returns the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Application
    {
        /// <summary>
        /// A fixed relative folder here, while Unity gives a writable folder chosen per platform.
        /// </summary>
        public static string persistentDataPath = ".";
    }

    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
