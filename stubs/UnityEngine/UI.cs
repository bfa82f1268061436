// Stand-in for the Unity engine (not Unity's code): UnityEvents and the UI components, which keep
// their state (texts, sprites, toggles, input, scroll positions) and fire their events; nothing draws.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    /// <summary>A listener set in the layout (the inspector's list): a method on an object of the same tree.</summary>
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
        internal void Invoke(object[] eventArgs)
        {
            if (target == null) return;
            foreach (var m in target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where(m => m.Name == method))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { m.Invoke(target, null); return; }
                if (ps.Length == 1 && argument != null) { m.Invoke(target, new[] { Convert.ChangeType(argument, ps[0].ParameterType) }); return; }
                if (ps.Length == eventArgs.Length) { m.Invoke(target, eventArgs); return; }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }
    }
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        public void RemoveAllListeners() => calls.Clear();
        protected void InvokePersistent(params object[] args) { foreach (var p in persistent.ToArray()) p.Invoke(args); }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveListener(UnityAction a) { var i = calls.LastIndexOf(a); if (i >= 0) calls.RemoveAt(i); }
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in calls.ToArray()) a(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0> a) { var i = calls.LastIndexOf(a); if (i >= 0) calls.RemoveAt(i); }
        public void Invoke(T0 v) { InvokePersistent(v); foreach (UnityAction<T0> a in calls.ToArray()) a(v); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0, T1> a) { var i = calls.LastIndexOf(a); if (i >= 0) calls.RemoveAt(i); }
        public void Invoke(T0 v, T1 w) { InvokePersistent(v, w); foreach (UnityAction<T0, T1> a in calls.ToArray()) a(v, w); }
    }
}

namespace UnityEngine
{

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
        public string sortingLayerName { get; set; } = "Default";
        public Canvas rootCanvas => GetComponentsInParent<Canvas>().LastOrDefault() ?? this;
    }
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
    public struct UIVertex
    {
        public Vector3 position; public Color32 color; public Vector2 uv0;
    }
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector2 local)
        {
            bool hit = ScreenPointToWorldPointInRectangle(rect, screen, cam, out var world);
            local = hit ? (Vector2)rect.InverseTransformPoint(world) : Vector2.zero;
            return hit;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector3 world)
        {
            world = new Vector3(screen.x, screen.y, rect.position.z);
            if (cam == null) return true;
            // The camera's ray through the point meets the rect's plane, as in Unity.
            var ray = cam.ScreenPointToRay(screen);
            if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out var enter)) { world = Vector3.zero; return false; }
            world = ray.GetPoint(enter);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screen) => RectangleContainsScreenPoint(rect, screen, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screen, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screen, cam, out var local);
            return rect.rect.Contains(local);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 world) => cam == null ? (Vector2)world : (Vector2)cam.WorldToScreenPoint(world);
    }
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string n) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Each lookup builds a new state, so a speed or time written to it is not kept. Unity
        /// instead returns the one state that the Animation holds for that name.
        /// </summary>
        public AnimationState this[string n] => new AnimationState { name = n };
    }
    public sealed class AnimationState { public string name; public float speed = 1f; public float time; public float length = 1f; }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public struct AnimatorStateInfo
    {
        internal int hash; internal float time; internal float len;
        public bool IsName(string n) => Animator.StringToHash(n) == hash || n.EndsWith("." + hash);
        public float length => len;
    }
    /// <summary>Plain: keeps its current state, parameters and speed. It moves through the states
    /// the layout names (stateSeconds each, the last one stays) from the first, again on each enable.</summary>
    public class Animator : MonoBehaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string[] states = new string[0];
        public float stateSeconds = 1f;
        public string CurrentState { get; private set; } = "";
        float stateStart;
        void OnEnable() { if (states.Length > 0) Play(states[0]); }
        void Update()
        {
            int i = System.Array.IndexOf(states, CurrentState);
            if (i >= 0 && i < states.Length - 1 && (Time.time - stateStart) * speed >= stateSeconds) Play(states[i + 1]);
        }
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// string.GetHashCode may give different values in different runs on .NET, so a hash stored
        /// from one run may not match in the next. Unity gives the same number for a name every
        /// time.
        /// </summary>
        public static int StringToHash(string n) => n.GetHashCode();
        public void Play(string state) { CurrentState = state; stateStart = Time.time; }
        public void Play(string state, int layer) => Play(state);
        /// <summary>
        /// The layer and the normalized start time are ignored, so the state always starts from its
        /// beginning. Unity starts playback at the given normalized time.
        /// </summary>
        public void Play(string state, int layer, float t) => Play(state);
        /// <summary>
        /// The switch happens at once and the fade time is ignored, unlike Unity, which blends into
        /// the new state over that time.
        /// </summary>
        public void CrossFade(string state, float t) => Play(state);
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0f;
        /// <summary>
        /// The length is always 1 second here, whatever the state; in Unity it comes from the
        /// state's clip.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { hash = StringToHash(CurrentState), time = (Time.time - stateStart) * speed, len = 1f };
        /// <summary>
        /// The body is empty, so calling this moves nothing. In Unity this call advances the
        /// animator by the given time.
        /// </summary>
        public void Update(float dt) { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual void SetNativeSize() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }
    public class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected Material m_MaskMaterial;
        protected int m_StencilValue;
        public bool maskable { get; set; } = true;
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1f;
        public override Texture mainTexture => sprite?.texture;
        public override void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture => texture;
        public override void SetNativeSize() { if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }
    /// <summary>
    /// Raycasts always pass here, unlike Unity's Mask, which passes only points that fall inside
    /// its rect while it is active.
    /// </summary>
    public class Mask : UIBehaviour { public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => true; public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial; }
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        protected Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
        public virtual void ModifyMesh(Mesh mesh) { }
    }
    public interface IMeshModifier { void ModifyMesh(VertexHelper vh); }
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddVert(Vector3 p, Color32 c, Vector2 uv) => verts.Add(new UIVertex { position = p, color = c, uv0 = uv });
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(indices.Select(i => verts[i])); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) { foreach (var v in stream) { indices.Add(verts.Count); verts.Add(v); } }
        public void Dispose() { }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public bool IsInteractable() => m_Interactable && isActiveAndEnabled && (GetComponentsInParent<CanvasGroup>().All(g => g.interactable));
        /// <summary>
        /// The body is empty, so nothing becomes selected. In Unity this makes the object the
        /// EventSystem's current selection.
        /// </summary>
        public virtual void Select() { }
    }
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData e) { if (IsInteractable()) onClick.Invoke(); }
    }
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        [SerializeField] ToggleGroup m_Group;
        public ToggleGroup group { get => m_Group; set { m_Group = value; if (value != null && m_IsOn) value.NotifyOn(this); } }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.ActiveCount() <= 1) return;
                m_IsOn = value;
                if (value) m_Group?.NotifyOn(this);
                onValueChanged.Invoke(value);
            }
        }
        public void SetIsOnWithoutNotify(bool v) => m_IsOn = v;
        public void OnPointerClick(PointerEventData e) { if (IsInteractable()) isOn = !isOn; }
    }
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal int ActiveCount() => FindToggles().Count(t => t.isOn);
        IEnumerable<Toggle> FindToggles() => (transform.root.gameObject.GetComponentsInChildren<Toggle>(true)).Where(t => t.group == this);
        internal void NotifyOn(Toggle on) { foreach (var t in FindToggles()) if (t != on && t.isOn) { t.SetIsOnWithoutNotify(false); t.onValueChanged.Invoke(false); } }
    }
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>What typing into the field does: set the text, then end the edit.</summary>
        public void Type(string s) { text = s; onEndEdit.Invoke(text); }
    }
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 velocity { get; set; }
        RectTransform View => viewport != null ? viewport : transform as RectTransform;
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(0, value); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(1, value); }
        float Hidden(int axis) => content == null ? 0 : content.rect.size[axis] - View.rect.size[axis];
        float GetNormalized(int axis)
        {
            float hidden = Hidden(axis);
            if (hidden <= 0) return 0;
            float p = content.anchoredPosition[axis];
            return axis == 0 ? -p / hidden : 1f - p / hidden;
        }
        void SetNormalized(int axis, float v)
        {
            if (content == null) return;
            float hidden = Mathf.Max(0, Hidden(axis));
            var pos = content.anchoredPosition;
            float np = axis == 0 ? -v * hidden : (1f - v) * hidden;
            if (pos[axis] == np) return;
            pos[axis] = np;
            content.anchoredPosition = pos;
            onValueChanged.Invoke(normalizedPosition);
        }
        public void OnBeginDrag(PointerEventData e) { }
        /// <summary>
        /// The content moves by the raw pointer delta with no bounds and no elasticity, and
        /// velocity is never updated. In Unity the position is clamped or pulled back according to
        /// the movement type, and velocity is tracked for inertia.
        /// </summary>
        public void OnDrag(PointerEventData e)
        {
            if (content == null) return;
            var d = e.delta;
            var pos = content.anchoredPosition;
            if (horizontal) pos.x += d.x;
            if (vertical) pos.y += d.y;
            content.anchoredPosition = pos;
            onValueChanged.Invoke(normalizedPosition);
        }
        public void OnEndDrag(PointerEventData e) { }
        /// <summary>
        /// Scrolling reuses the drag path, so it reads the pointer's delta. Unity's ScrollRect
        /// instead reads scrollDelta, scaled by its scroll sensitivity.
        /// </summary>
        public void OnScroll(PointerEventData e) => OnDrag(e);
    }
    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1f;
    }
    public static class MaskUtilities
    {
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Transform found = null;
            for (var t = start; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) { found = t; if (c.overrideSorting) break; } }
            return found;
        }
        /// <summary>How many enabled masks sit above the object, up to the given root.</summary>
        public static int GetStencilDepth(Transform t, Transform stopAfter)
        {
            int depth = 0;
            for (var p = t.parent; p != null; p = p.parent)
            {
                var m = p.GetComponent<Mask>();
                if (m != null && m.isActiveAndEnabled) depth++;
                if (p == stopAfter) break;
            }
            return depth;
        }
    }
    /// <summary>Keeps the stencil settings on a copy of the material; nothing draws with them.</summary>
    public static class StencilMaterial
    {
        /// <summary>
        /// Every call makes a new copy of the material. Unity's StencilMaterial reuses a shared
        /// material for matching settings and counts the references to it.
        /// </summary>
        public static Material Add(Material baseMat, int stencilID, UnityEngine.Rendering.StencilOp op, UnityEngine.Rendering.CompareFunction compare, UnityEngine.Rendering.ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if (baseMat == null) return null;
            var m = new Material(baseMat);
            m.SetInt("_Stencil", stencilID); m.SetInt("_StencilOp", (int)op); m.SetInt("_StencilComp", (int)compare);
            m.SetInt("_StencilReadMask", readMask); m.SetInt("_StencilWriteMask", writeMask); m.SetInt("_ColorMask", (int)colorWriteMask);
            return m;
        }
        /// <summary>
        /// The body is empty, since nothing is cached here. In Unity this releases one reference
        /// and destroys the shared material when none remain.
        /// </summary>
        public static void Remove(Material m) { }
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}
