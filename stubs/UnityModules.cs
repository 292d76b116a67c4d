// Stand-in for the rest of Unity that the game's scripts call (time, input, screen, application,
// saved preferences, log, physics bodies and colliders, audio, animator, UI, scenes): no Unity here.
// There is no physics solver, no renderer and no sound: these components hold their state, and
// Host moves bodies by their velocity and tells colliders when they touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A plain settable field here, where Unity's deltaTime is a read-only property.
        /// </summary>
        public static float deltaTime = Host.frameTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        internal static Touch[] current = new Touch[0];

        public static bool GetButton(string buttonName) => held.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        public static int touchCount => current.Length;

        public static Touch[] touches => (Touch[])current.Clone();

        public static Touch GetTouch(int index) => current[index];
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum SystemLanguage { English, French, German, Portuguese, Spanish }

    public static class Application
    {
        public static int targetFrameRate;
        public static SystemLanguage systemLanguage { get; internal set; }

        /// <summary>
        /// Quit and OpenURL only record the request for Host; in Unity, Quit ends the player and
        /// OpenURL opens the link.
        /// </summary>
        public static void Quit() => Host.quitAsked = true;

        public static void OpenURL(string url) => Host.openedUrl = url;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void Save() { }
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns void here, while Unity's version starts unloading and returns
        /// an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class GUI
    {
        /// <summary>True once, in the OnGUI after the host clicked the button with this text.</summary>
        public static bool Button(Rect position, string text)
        {
            if (Host.clicked != text) return false;
            Host.clicked = null;
            return true;
        }
    }

    public class HideInInspector : Attribute { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Host.Live().FirstOrDefault(g => g.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Moved by its velocity at each fixed step while simulated; no gravity and no solver.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public float gravityScale = 1f;

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            // There is no mass, so the force goes straight into velocity. The position is ignored,
            // so an off-centre push adds no spin as it would in Unity.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, new Vector3(0f, 0f));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Size is taken as it stands, so transform scale and rotation leave these bounds
        /// unchanged, unlike Unity.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing: it remembers its clip, its state and the one-shots it was given.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip clipValue;
        public bool loop, isPlaying, isPaused;
        public float time, volume = 1f;
        public List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip { get => clipValue; set { clipValue = value; time = 0f; } }

        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPaused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= isPaused; isPaused = false; }
        public void Stop() { isPlaying = isPaused = false; time = 0f; }

        public void PlayOneShot(AudioClip oneShot)
        {
            oneShots.Add(oneShot);
            isPlaying = true;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        /// <summary>
        /// Only the exact state name matches, whereas Unity's IsName also accepts the
        /// layer-qualified name.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    /// <summary>Holds the state last played.</summary>
    public class Animator : Behaviour
    {
        string state;

        public void Play(string stateName) => state = stateName;

        /// <summary>
        /// Switches at once and ignores the transition duration, unlike Unity, which blends over
        /// it.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    public class Renderer : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A scene loading in the background: progress rises 0.3 a frame up to 0.9, then the scene loads.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadAsync(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
