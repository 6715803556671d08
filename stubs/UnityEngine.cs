// Stand-in for the Unity engine: only the members the plug-in calls. The keyboard is a plain
// set of held keys that the host side fills, and ends each frame with NextFrame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Gives min to max, both inclusive.</summary>
        public static float Range(float min, float max)
        {
            double t = random.Next() / (double)(int.MaxValue - 1);
            return (float)(min + t * (max - min));
        }

        /// <summary>Gives min up to max - 1, or min when both are equal.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }

    public static class Input
    {
        public static readonly HashSet<string> HeldKeys = new HashSet<string>();
        private static readonly HashSet<string> heldLastFrame = new HashSet<string>();

        /// <summary>True only on the frame the key goes down.</summary>
        public static bool GetKeyDown(string name)
        {
            return HeldKeys.Contains(name) && !heldLastFrame.Contains(name);
        }

        public static void NextFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(HeldKeys);
        }
    }
}
