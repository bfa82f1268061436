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
        public int ListenerCount => calls.Count;
        public void RemoveAllListeners() => calls.Clear();
        public int GetPersistentEventCount() => persistent.Count;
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
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
        public float planeDistance { get; set; } = 100f;
        public string sortingLayerName { get; set; } = "Default";
        public Canvas rootCanvas => GetComponentsInParent<Canvas>().LastOrDefault() ?? this;
        public static void ForceUpdateCanvases() { }
    }
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public sealed class CanvasRenderer : Component
    {
        public Color GetColor() => Color.white;
        public void SetColor(Color c) { }
        public void SetAlpha(float a) { }
        public float GetAlpha() => 1f;
        public bool cull { get; set; }
    }
    public struct UIVertex
    {
        public Vector3 position; public Vector3 normal; public Vector4 tangent; public Color32 color;
        public Vector2 uv0, uv1, uv2, uv3;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back };
    }
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector2 local)
        {
            var world = cam == null ? (Vector3)screen : cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, rect.position.z));
            local = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector3 world)
        {
            world = cam == null ? new Vector3(screen.x, screen.y, rect.position.z) : cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, rect.position.z));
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
        public AnimationState this[string n] => new AnimationState { name = n };
    }
    public sealed class AnimationState { public string name; public float speed = 1f; public float time; public float length = 1f; }
    public class AnimationClip : Object { public float length { get; set; } = 1f; public bool legacy { get; set; } }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public struct AnimatorStateInfo
    {
        internal int hash; internal float time; internal float len;
        public bool IsName(string n) => Animator.StringToHash(n) == hash || n.EndsWith("." + hash);
        public float normalizedTime => len > 0 ? time / len : 1f;
        public float length => len;
        public int shortNameHash => hash;
        public int fullPathHash => hash;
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
        public bool applyRootMotion { get; set; }
        public static int StringToHash(string n) => n.GetHashCode();
        public void Play(string state) { CurrentState = state; stateStart = Time.time; }
        public void Play(string state, int layer) => Play(state);
        public void Play(string state, int layer, float t) => Play(state);
        public void CrossFade(string state, float t) => Play(state);
        public void SetTrigger(string n) { parameters[n] = true; CurrentState = n; stateStart = Time.time; }
        public void ResetTrigger(string n) => parameters.Remove(n);
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { hash = StringToHash(CurrentState), time = (Time.time - stateStart) * speed, len = 1f };
        public void Rebind() { }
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
        public Material materialForRendering => material;
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = c; }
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
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float preferredWidth => text.Length * fontSize * 0.6f;
        public float preferredHeight => (text.Count(c => c == '\n') + 1) * fontSize * 1.2f;
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public override Texture mainTexture => sprite?.texture;
        public override void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => texture;
        public override void SetNativeSize() { if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }
    public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => true; public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial; }
    public class RectMask2D : UIBehaviour { }
    public class Outline : Shadow { }
    public class Shadow : BaseMeshEffect { public override void ModifyMesh(VertexHelper vh) { } public Color effectColor { get; set; } = Color.black; public Vector2 effectDistance { get; set; } = new Vector2(1, -1); }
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
        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void PopulateUIVertex(ref UIVertex v, int i) => v = verts[i];
        public void SetUIVertex(UIVertex v, int i) => verts[i] = v;
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddVert(Vector3 p, Color32 c, Vector2 uv) => verts.Add(new UIVertex { position = p, color = c, uv0 = uv });
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(indices.Select(i => verts[i])); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) { foreach (var v in stream) { indices.Add(verts.Count); verts.Add(v); } }
        public void Dispose() { }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public Transition transition { get; set; }
        public bool IsInteractable() => m_Interactable && isActiveAndEnabled && (GetComponentsInParent<CanvasGroup>().All(g => g.interactable));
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
        public bool AnyTogglesOn() => ActiveCount() > 0;
        public IEnumerable<Toggle> ActiveToggles() => FindToggles().Where(t => t.isOn);
        public void SetAllTogglesOff() { foreach (var t in FindToggles()) { t.SetIsOnWithoutNotify(false); t.onValueChanged.Invoke(false); } }
    }
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public bool isFocused { get; set; }
        public bool readOnly { get; set; }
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
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        /// <summary>What typing into the field does: set the text, then end the edit.</summary>
        public void Type(string s) { text = s; onEndEdit.Invoke(text); }
    }
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public RectTransform fillRect { get; set; }
        public float value { get => m_Value; set { var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
        public float normalizedValue { get => maxValue > minValue ? (m_Value - minValue) / (maxValue - minValue) : 0; set => this.value = minValue + value * (maxValue - minValue); }
    }
    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public float value { get; set; }
        public float size { get; set; }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
    }
    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string t) { text = t; } }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText;
        [SerializeField] int m_Value;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get => m_Value; set { if (m_Value == value) return; m_Value = value; RefreshShownValue(); onValueChanged.Invoke(value); } }
        public void AddOptions(List<string> o) => options.AddRange(o.Select(s => new OptionData(s)));
        public void ClearOptions() => options.Clear();
        public void RefreshShownValue() { if (captionText != null && m_Value < options.Count) captionText.text = options[m_Value].text; }
    }
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;
        public MovementType movementType { get; set; }
        public float elasticity { get; set; } = 0.1f;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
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
        public void StopMovement() { velocity = Vector2.zero; }
        public void OnBeginDrag(PointerEventData e) { }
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
        public void OnScroll(PointerEventData e) => OnDrag(e);
    }
    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childControlWidth, childControlHeight, childForceExpandWidth, childForceExpandHeight;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount;
    }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1f;
    }
    public class LayoutElement : UIBehaviour
    {
        public float minWidth, minHeight, preferredWidth = -1, preferredHeight = -1, flexibleWidth, flexibleHeight;
        public bool ignoreLayout;
    }
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(1080, 1920);
        public float matchWidthOrHeight;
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
        public static Material Add(Material baseMat, int stencilID, UnityEngine.Rendering.StencilOp op, UnityEngine.Rendering.CompareFunction compare, UnityEngine.Rendering.ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if (baseMat == null) return null;
            var m = new Material(baseMat);
            m.SetInt("_Stencil", stencilID); m.SetInt("_StencilOp", (int)op); m.SetInt("_StencilComp", (int)compare);
            m.SetInt("_StencilReadMask", readMask); m.SetInt("_StencilWriteMask", writeMask); m.SetInt("_ColorMask", (int)colorWriteMask);
            return m;
        }
        public static void Remove(Material m) { }
    }
    public class GraphicRaycaster : UIBehaviour { }
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform r) { }
        public static void MarkLayoutForRebuild(RectTransform r) { }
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
