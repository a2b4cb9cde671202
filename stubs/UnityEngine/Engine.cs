// Stand-in for the Unity engine's services: Time, Screen, Camera, Input (the host's finger),
// PlayerPrefs (in memory), sound (AudioSource plays nothing: no sound device), Handheld (no
// device to vibrate), Social (nobody is signed in: no leaderboard to show), CanvasGroup and the
// inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;

        public static float timeScale = 1;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    // Set by the host.
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => (Camera)FindObjectOfType(typeof(Camera));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel);
        }
    }

    // Mouse button 0 is the host's finger; down and up last one frame.
    public static class Input
    {
        private static bool down;
        private static bool held;
        private static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => up;

        public static void Touch(bool isHeld, Vector3 position)
        {
            down |= isHeld && !held;
            up |= held && !isHeld;
            held = isHeld;
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            down = up = false;
        }

        internal static void Reset()
        {
            down = held = up = false;
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip)
        {
            // no sound device
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // no device to vibrate
        }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI()
        {
            // nobody is signed in to the game service: nothing to show
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
