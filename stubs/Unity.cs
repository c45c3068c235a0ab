// Stand-in for the Unity engine (UnityEngine): only the members the mod calls, logging to the console.
namespace UnityEngine;

public record struct Color(float r, float g, float b, float a = 1f)
{
    public static Color white => new(1f, 1f, 1f);

    public static Color Lerp(Color a, Color b, float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => new(0f, 0f);
}

public record struct Vector3(float x, float y, float z);

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Max(float a, float b) => a > b ? a : b;
}

public static class Random
{
    private static System.Random random = new();
    public static void InitState(int seed) => random = new System.Random(seed);
    /// <summary>
    /// This draws from System.Random, so it is always below 1; Unity's Random.value can also return
    /// 1, and it gives a different sequence for the same seed.
    /// </summary>
    public static float value => (float)random.NextDouble();
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
    public static void LogException(System.Exception exception) => System.Console.WriteLine(exception);
}
