// Stand-in for the Unity engine (not Unity's code): input and devices. They keep what is set and
// give what a setting supplies: a GPS fix (GAME_GPS="lat,lng"), gyro/acceleration (GAME_GYRO,
// GAME_ACCEL as "x,y,z") and a camera frame from an image file (GAME_CAMERA_IMAGE); the touches
// and keys the player sets. AndroidJavaClass hands static calls to the app's MainActivity stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
        public float horizontalAccuracy { get; internal set; }
        public double timestamp { get; internal set; }
    }
    public class LocationService
    {
        bool started;
        /// <summary>Once started: Running while the setting gives a fix, Failed while it gives none.</summary>
        public LocationServiceStatus status => !started ? LocationServiceStatus.Stopped : isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        public bool isEnabledByUser => Environment.GetEnvironmentVariable("GAME_GPS") != null || Input.GpsFix != null;
        public void Start() => Start(10f, 10f);
        public void Start(float accuracy, float distance) { started = true; }
        public void Stop() { started = false; }
        public LocationInfo lastData
        {
            get
            {
                var fix = Input.GpsFix ?? Parse(Environment.GetEnvironmentVariable("GAME_GPS"));
                return fix == null ? new LocationInfo() : new LocationInfo { latitude = fix[0], longitude = fix[1], horizontalAccuracy = 5, timestamp = Time.time };
            }
        }
        internal static float[] Parse(string s) => string.IsNullOrEmpty(s) ? null : s.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
    }
    public class Gyroscope
    {
        public bool enabled { get; set; }
        Vector3 G => (LocationService.Parse(Environment.GetEnvironmentVariable("GAME_GYRO")) is float[] f ? new Vector3(f[0], f[1], f[2]) : new Vector3(0, -1, 0));
        public Vector3 gravity => G;
        public Quaternion attitude => Quaternion.FromToRotation(new Vector3(0, 0, -1), G);
    }

    public static class Input
    {
        /// <summary>The fix the GPS reports, [lat, lng]; the GAME_GPS setting when null.</summary>
        public static float[] GpsFix;
        public static LocationService location { get; } = new LocationService();
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 acceleration => (LocationService.Parse(Environment.GetEnvironmentVariable("GAME_ACCEL")) is float[] f ? new Vector3(f[0], f[1], f[2]) : new Vector3(0, 0, -1));
        /// <summary>The fingers on the screen, as the player's pinch sets them.</summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>The keys held, each with the frame it went down on, as the player's key command sets them.</summary>
        public static readonly Dictionary<KeyCode, int> Keys = new Dictionary<KeyCode, int>();
        public static bool GetKey(KeyCode k) => Keys.ContainsKey(k);
        public static bool GetKeyDown(KeyCode k) => Keys.TryGetValue(k, out var frame) && frame == Time.frameCount;
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }
    /// <summary>Its frame is the image file GAME_CAMERA_IMAGE names (or the one the player sets), else black.</summary>
    public sealed class WebCamTexture : Texture
    {
        public static string ImageFile;
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "back" }, new WebCamDevice { name = "front", isFrontFacing = true } };
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        Texture2D frame;
        public WebCamTexture() { width = 640; height = 480; }
        public WebCamTexture(string device) : this() { deviceName = device; }
        public WebCamTexture(string device, int w, int h) : this(device) { requestedWidth = w; requestedHeight = h; }
        public WebCamTexture(string device, int w, int h, int fps) : this(device, w, h) { }
        Texture2D Frame()
        {
            var file = ImageFile ?? Environment.GetEnvironmentVariable("GAME_CAMERA_IMAGE");
            var t = new Texture2D(640, 480);
            if (file != null && File.Exists(file)) t.LoadImage(File.ReadAllBytes(file));
            return t;
        }
        /// <summary>The camera that played last: what the screen shows.</summary>
        internal static WebCamTexture Playing;
        /// <summary>As on a device, the texture is 16x16 until the first frame arrives, a game frame later.</summary>
        public void Play() { isPlaying = true; width = height = 16; Playing = this; Runtime.Post(() => { frame = Frame(); width = frame.width; height = frame.height; }); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        int frameRead = -1;
        /// <summary>The current frame: read again from the setting once per game frame while playing.</summary>
        internal Texture2D Image
        {
            get
            {
                if (frame == null || isPlaying && frameRead != Time.frameCount) { frame = Frame(); frameRead = Time.frameCount; }
                return frame;
            }
        }
        public Color32[] GetPixels32() => Image.GetPixels32();
        public Color32[] GetPixels32(Color32[] buffer) => GetPixels32();
        public Color[] GetPixels() => Image.GetPixels();
        public Color[] GetPixels(int x, int y, int w, int h) => Image.GetPixels(x, y, w, h);
        public Color GetPixel(int x, int y) => Image.GetPixel(x, y);
    }


    /// <summary>Stands in for the Android Java side: the app's MainActivity answers its static calls.</summary>
    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string m, params object[] args)
        {
            Debug.Log("[android] " + className + "." + m);
            if (className.EndsWith(".MainActivity")) MainActivity.Call(m, args);
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public sealed class VideoClip : Object { public double length { get; set; } = 10; }
    /// <summary>Plays nothing: time runs while it plays (from enable when playOnAwake) and
    /// loopPointReached fires at the clip's end.</summary>
    public sealed class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public VideoSource source { get; set; }
        public VideoClip clip { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Texture texture => targetTexture;
        public double length => clip?.length ?? 10;
        public void Play() { isPlaying = true; }
        void OnEnable() { if (playOnAwake) Play(); }
        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time >= length) { isPlaying = isLooping; if (isLooping) time = 0; loopPointReached?.Invoke(this); }
        }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }
    }
}

namespace UnityEngine.Playables
{
    public struct PlayableGraph { }
    public struct Playable { public static Playable Null => new Playable(); }
    public interface IPlayableBehaviour { }
    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
    }
    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T behaviour;
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) => new ScriptPlayable<T> { behaviour = template ?? new T() };
        public static ScriptPlayable<T> Create(PlayableGraph graph) => new ScriptPlayable<T> { behaviour = new T() };
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable();
    }
    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration => 1;
    }
}

namespace UnityEngine.Timeline
{
    [Flags] public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = 31 }
    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum StencilOp { Keep, Zero, Replace, IncrementSaturate, DecrementSaturate, Invert, IncrementWrap, DecrementWrap }
    [Flags] public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string old) { } }
}

namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown, iPhoneX = 37 }
    public static class Device { public static DeviceGeneration generation => DeviceGeneration.Unknown; }
}
