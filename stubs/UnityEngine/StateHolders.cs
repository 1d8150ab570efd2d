// Stand-in for the Unity engine (UnityEngine): the parts that render, sound, animate, collide and
// navigate, as plain state holders. Nothing is drawn or heard; a clip plays for its length and raises
// its events on the way, a particle system plays for its duration, an agent walks to its destination on the frame loop, and a raycast against
// physics or the navigation mesh hits nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    #region Assets

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        public float length = 1;

        public AnimationEvent[] events
        {
            get { return clipEvents.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            clipEvents.Add(evt);
        }
    }

    /// <summary>A clip's event: when the clip passes its time, the function is called with the parameter.</summary>
    public class AnimationEvent
    {
        public string functionName;
        public string stringParameter;
        public float time;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>A text file of the Resources folder, as Resources.Load gives it.</summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Shader : Object
    {
        /// <summary>Any shader name is found: the shader is a named blank.</summary>
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it does not know; here a name never
            // fails, so code that checks for a missing shader never sees one.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// This is true only for a name that SetColor, SetFloat or SetTexture has stored. Unity
        /// asks the material's shader instead. So a new material answers false for "_Color" here,
        /// while color still reads as white.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return properties.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            object value;
            return properties.TryGetValue(propertyName, out value) ? (Color)value : new Color(1, 1, 1, 1);
        }

        public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    /// <summary>A grid of colours; LoadImage keeps the bytes and does not decode them.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge here, whatever wrapMode
        /// says; Unity clamps or repeats them according to the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public void Apply() { }

        /// <summary>
        /// The width, height and pixels stay as they were; Unity's LoadImage replaces the texture's
        /// contents and resizes it to the decoded image.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }
    }

    public class Font : Object
    {
    }

    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    #endregion

    #region Rendering

    public class Renderer : Behaviour
    {
        Material instanceMaterial;

        public Material material
        {
            get { return instanceMaterial ?? (instanceMaterial = new Material()); }
            set { instanceMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    /// <summary>A perspective camera of 60 degrees looking along its transform's forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.Objects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 direction = new Vector3((2 * position.x - 1) * HalfHeight * Aspect, (2 * position.y - 1) * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
            {
                return new Vector3(0.5f, 0.5f, 0);
            }
            return new Vector3(local.x / (local.z * HalfHeight * Aspect) / 2 + 0.5f, local.y / (local.z * HalfHeight) / 2 + 0.5f, local.z);
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }

    #endregion

    #region Animation and sound

    public class AnimationState
    {
        internal float playing = -1;

        public string name;
        public AnimationClip clip;
        public float speed = 1;
        public float time;

        public float length
        {
            get { return clip.length; }
        }
    }

    /// <summary>
    /// Clips are found by any name: the one added under that name (AddClip), else a blank one-second clip, as
    /// missing art is. A played clip is playing until its length has passed at its speed, and as it passes the
    /// time of each of its events it calls the event's function, with its parameter, on this object's scripts.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // The clips added by name, saved with the object (a copy plays the same clips).
        [SerializeField]
        List<AnimationClip> addedClips = new List<AnimationClip>();
        [SerializeField]
        List<string> addedNames = new List<string>();

        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    int added = addedNames.LastIndexOf(name);
                    AnimationClip named = added >= 0 ? addedClips[added] : new AnimationClip { name = name };
                    state = states[name] = new AnimationState { name = name, clip = named };
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            addedClips.Add(clip);
            addedNames.Add(newName);
            states.Remove(newName);
        }

        public bool Play()
        {
            return Play(clip != null ? clip.name : "Default Take");
        }

        public bool Play(string animation)
        {
            foreach (AnimationState state in states.Values)
            {
                state.playing = -1;
            }
            this[animation].playing = 0;
            this[animation].time = 0;
            return true;
        }

        /// <summary>
        /// The clip starts at once and every other state stops, and fadeLength is ignored. Unity
        /// waits for the playing clips to finish and then fades the queued clip in.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            Play(animation);
            return this[animation];
        }

        public bool IsPlaying(string name)
        {
            return states.ContainsKey(name) && states[name].playing >= 0;
        }

        public void Stop()
        {
            foreach (AnimationState state in states.Values)
            {
                state.playing = -1;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(states.Values).GetEnumerator();
        }

        internal override void Tick(float deltaTime)
        {
            // A state that an event plays or stops is left as the event leaves it.
            foreach (AnimationState state in new List<AnimationState>(states.Values))
            {
                if (state.playing >= 0)
                {
                    float from = state.time;
                    state.time += deltaTime * state.speed;
                    bool ended = state.time >= state.length;
                    if (ended)
                    {
                        state.playing = -1;
                    }
                    float to = state.time;
                    foreach (AnimationEvent clipEvent in state.clip.events)
                    {
                        if (clipEvent.time >= from && (clipEvent.time < to || ended && clipEvent.time <= state.length))
                        {
                            gameObject.SendMessage(clipEvent.functionName, clipEvent.stringParameter);
                        }
                    }
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        float playedFor = -1;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public float panLevel = 1;
        public bool loop;
        public bool mute;

        public bool isPlaying
        {
            get { return playedFor >= 0; }
        }

        public void Play() { playedFor = clip != null ? 0 : -1; }
        public void Stop() { playedFor = -1; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        internal override void Tick(float deltaTime)
        {
            if (playedFor >= 0 && !loop && (playedFor += deltaTime * pitch) >= clip.length)
            {
                playedFor = -1;
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>Plays for its duration (forever when it loops); it holds no particles.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public float lifetime;
            public float startLifetime;
        }

        float playedAt = -1;

        public float duration = 5;
        public float startDelay;
        public float startLifetime = 5;
        public float startSpeed = 5;
        public float startRotation;
        public Color startColor = new Color(1, 1, 1, 1);
        public float emissionRate = 10;
        public bool enableEmission = true;
        public bool loop = true;
        public int maxParticles = 1000;

        public bool isPlaying
        {
            get { return playedAt >= 0 && (loop || Time.time - playedAt < startDelay + duration); }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.playedAt = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.playedAt = -1;
            }
        }

        public void Clear() { }
        public void Emit(int count) { }
        public int GetParticles(Particle[] particles) { return 0; }
    }

    #endregion

    #region Physics and navigation

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    /// <summary>There is no physics scene: a ray hits only what the host touches (EngineHost.Touch), while it is touched.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, -1);
        }

        /// <summary>
        /// The distance is ignored: only the touched object can be hit, and only during the frame
        /// of the touch and the frame after. A layerMask of -1 lets every layer through.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            GameObject touched = Input.touched;
            if (touched == null || Time.frameCount < Input.touchFrame || Time.frameCount > Input.touchFrame + 1 || (layerMask & (1 << touched.layer)) == 0)
            {
                return false;
            }
            hitInfo.collider = touched.GetComponent<Collider>();
            hitInfo.point = touched.transform.position;
            return hitInfo.collider != null;
        }
    }

    /// <summary>Unity's built-in layers; any other name gets the next user layer (8 and up) on first use.</summary>
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>
        /// Unity returns -1 for a layer name the project does not define. Here an unknown name is
        /// added to the list and gets the next index, so the same name always gives the same
        /// number.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public int mask;
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>The whole world is walkable: a navigation ray is never blocked and every position lies on the mesh.</summary>
    public static class NavMesh
    {
        static readonly List<string> layers = new List<string> { "Default", "Not Walkable", "Jump" };

        public static int GetNavMeshLayerFromName(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
        {
            hit = new NavMeshHit { position = targetPosition, mask = passableMask };
            return false;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit { position = sourcePosition, mask = 1 };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public float height = 2;
    }

    /// <summary>Walks its object straight to the destination at its speed, on the frame loop.</summary>
    public class NavMeshAgent : Behaviour
    {
        bool hasPath;
        Vector3 target;

        public float speed = 3.5f;
        public float height = 2;
        public int avoidancePriority = 50;
        public int walkableMask = -1;

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, target) : 0; }
        }

        public bool SetDestination(Vector3 position)
        {
            target = position;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// The target is ignored and the path always comes out complete, since the whole world
        /// counts as walkable.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            return NavMesh.Raycast(transform.position, targetPosition, out hit, walkableMask);
        }

        public void Stop() { hasPath = false; }
        public void ResetPath() { hasPath = false; }

        internal override void Tick(float deltaTime)
        {
            if (hasPath)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, speed * deltaTime);
                hasPath = transform.position != target;
            }
        }
    }

    #endregion

    #region Other engine objects

    public class ScriptableObject : Object
    {
    }

    /// <summary>There is no network here: a download ends at once with its error set and a blank texture.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            error = "Couldn't resolve host: the engine stand-in has no network (" + url + ")";
            texture = new Texture2D(1, 1);
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public Texture2D texture { get; private set; }

        public void Dispose()
        {
        }
    }

    /// <summary>There is no Android runtime here: a static Java call gives the type's default value.</summary>
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }

    #endregion
}
