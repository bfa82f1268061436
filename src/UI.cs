/*
 * Provides UI helpers: two pooled scroll lists that build only the items near the viewport, a
 * paged horizontal swipe, a countdown text, and a follower that pins a UI element over a 3D
 * object. Both scroll lists keep built items in workingDic, keyed by item index, and park hidden
 * ones in freePool for reuse. Both rebuild on every ScrollRect value change. ScrollPool lays out a
 * fixed-size grid along one axis, while ScrollPoolUnsize stacks vertical items whose lengths come
 * from its setCall callback.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 无限滚动 Layout Group组件
/// 功能：
/// 1.支持无限滚动
/// 2.支持自动布局
/// 3.只实例化可见范围内的物体
/// </summary>
[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(Mask))]
public class ScrollPool : MonoBehaviour
{
    public Vector2 size;
    public Vector2 spacing;
    /// <summary>
    /// Items per row across the scroll axis; rowMin keeps at least that many rows of content even
    /// when there are few items.
    /// </summary>
    public int colNum;
    public int rowMin;
    public enum Axis
    {
        Vertical,
        Horizontal,
    }
    public Axis axis;
    private Dictionary<int, GameObject> workingDic = new Dictionary<int, GameObject>();
    private List<GameObject> freePool = new List<GameObject>();
    private ScrollRect sr;
    private float contentHeight;
    private float viewHeight;
    private float unitWidth;
    private float unitHeight;
    private int rowNum;
    private GameObject template;
    private UnityEngine.Events.UnityAction<GameObject, int> setCall;
    private Action<int> ReleaseKey;
    private Func<int, GameObject> AddKey;
    private int resetTimes;
    /// <summary>
    /// Component indexes into Vector2 and Vector3. For a vertical list h is 1 (y) and w is 0 (x);
    /// for a horizontal list they swap, so one set of arithmetic serves both axes.
    /// </summary>
    public int w { get { return axis == Axis.Horizontal ? 1 : 0; } }
    public int h { get { return axis == Axis.Horizontal ? 0 : 1; } }

    void Awake()
    {
        sr = GetComponent<ScrollRect>();
        var rectTransform = GetComponent<RectTransform>();
        //计算中间显示的高度
        var canvas = UIMain.instance.panelCanvas;
        var width = axis == Axis.Horizontal ? canvas.pixelRect.width : canvas.pixelRect.height;
        var sHeight = width / canvas.scaleFactor;
        // Visible length along the scroll axis in canvas units: the anchor span times the canvas
        // size, plus sizeDelta. For example, anchors 0 to 1 on a 1920-pixel height at scale factor
        // 1.5 with sizeDelta -200 give 1280 - 200 = 1080. UIMain.instance must exist before this
        // runs.
        viewHeight = (rectTransform.anchorMax[h] - rectTransform.anchorMin[h]) * sHeight + rectTransform.sizeDelta[h];

        sr.onValueChanged.AddListener(Refresh);

        // Pitch per row along the axis and per column across it, e.g. a vertical list with size
        // (200, 100) and spacing (10, 20) gives unitHeight 120 and unitWidth 210.
        unitHeight = size[h] + spacing[h];
        unitWidth = size[w] + spacing[w];
    }

    /// <summary>
    /// Unlike Init, destroys every built and pooled item instead of hiding it, then rebuilds the
    /// visible ones. num 0 keeps the current size, and the incremented resetTimes appears in new
    /// item names.
    /// </summary>
    public void Reset(int num = 0)
    {
        resetTimes ++;
        if (num != 0)
        {
            SetSize(num);
        }
        freePool.AddRange(workingDic.Values);
        foreach (var item in freePool)
        {
            Destroy(item);
        }
        workingDic.Clear();
        freePool.Clear();
        Refresh(sr.normalizedPosition);
    }

    /// <summary>
    /// Refresh calls the ReleaseKey and AddKey delegates set here, so Init must run before the
    /// first scroll event or Reset.
    /// </summary>
    public void Init(int num, GameObject template, UnityEngine.Events.UnityAction<GameObject, int> setCall, bool autoRefresh = true)
    {
        freePool.AddRange(workingDic.Values);
        foreach (var item in freePool)
        {
            if (item) item.SetActive(false);
        }
        workingDic.Clear();
        this.template = template;
        this.setCall = setCall;

        SetSize(num);

        ReleaseKey = (key) =>
        {
            if (workingDic.TryGetValue(key, out var obj))
            {
                workingDic.Remove(key);
                obj.SetActive(false);
                freePool.Add(obj);
            }
        };

        AddKey = (key) =>
         {
             GameObject obj;
             if (freePool.Count > 0)
             {
                 // Reuses a hidden item before copying the template.
                 obj = freePool[0];
                 freePool.RemoveAt(0);
                 obj.SetActive(true);
             }
             else
             {
                 obj = GameObjectExtern.Copy(template, sr.content);
             }
             workingDic.Add(key, obj);
             return obj;
         };

        if (autoRefresh)
            Refresh(sr.normalizedPosition);
    }

    public void Locate(int idx)
    {
        // Uses size rather than unitHeight, e.g. idx 3, size 100, content 2000, view 1000 gives 1
        // - 300/1000 = 0.7 vertically (1 is the top) and 0.3 horizontally (0 is the left); the
        // cross component becomes 0.
        float t = idx * size[h] / (contentHeight - viewHeight);
        sr.normalizedPosition = new Vector2
        {
            [h] = axis == Axis.Vertical ? 1 - t : t
        };
    }

    void SetSize(int num)
    {
        // Rows needed, at least rowMin, e.g. 7 items in 3 columns need ceil(2.33) = 3 rows, which
        // becomes 5 if rowMin is 5.
        rowNum = Mathf.Max(rowMin, Mathf.CeilToInt((float)num / colNum));
        // Each row plus a gap before the first row and after every row, e.g. 3 rows of 100 with
        // spacing 20 give 300 + 80 = 380. The content's cross size is set to 0.
        contentHeight = rowNum * size[h] + (rowNum + 1) * spacing[h];
        sr.content.sizeDelta = new Vector2
        {
            [h] = contentHeight
        };
    }

    void Refresh(Vector2 f)
    {
        // Distance scrolled from the start, with vertical position 1 at the top. For example,
        // content 2000, view 1000 and f.y 0.7 give s = 300, which is row 2 with unitHeight 120.
        var s = (contentHeight - viewHeight) * (axis == Axis.Vertical ? (1 - f.y) : f.x);
        var firstRow = Mathf.FloorToInt(s / unitHeight);
        // Visible row range; rows equal to lastRow are kept too, so one row past the edge stays
        // built.
        var lastRow = Mathf.Min(rowNum, Mathf.CeilToInt((s + viewHeight) / unitHeight));
        // Every index is visited, so rows that left the view go back to the pool and rows entering
        // it are built and filled.
        for (int i = 0; i < rowNum * colNum; i++)
        {
            var row = i / colNum;
            var col = i % colNum;
            if (row < firstRow || row > lastRow)
            {
                ReleaseKey(i);
            }
            else if (!workingDic.ContainsKey(i))
            {
                var obj = AddKey(i);
                obj.name = $"{resetTimes}/{i}";
                var rt = obj.GetComponent<RectTransform>();
                // Centre of the cell: the column centre across the axis, and the row centre plus
                // the leading gap along it.
                var pos = new Vector3
                {
                    [w] = col * unitWidth + size[w] / 2,
                    [h] = row * unitHeight + size[h] / 2 + spacing[h],
                };
                pos.y = -pos.y;
                rt.anchoredPosition = pos;
                rt.sizeDelta = size;
                // Called only when an index is newly built, not on each scroll.
                setCall(obj, i);
            }
        }
    }

    void OnDestroy()
    {
        // Keys are copied first because ReleaseKey removes entries from workingDic.
        var list = new List<int>(workingDic.Keys);
        foreach (var key in list)
        {
            ReleaseKey(key);
        }
    }
}

/// <summary>
/// 无限滚动 Layout Group组件
/// 功能：
/// 1.支持无限滚动
/// 2.支持不定length之间布局
/// 3.只实例化可见范围内的物体
/// </summary>
[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(Mask))]
public class ScrollPoolUnsize : MonoBehaviour
{
    public float space;
    private Dictionary<int, GameObject> workingDic = new Dictionary<int, GameObject>();
    private List<GameObject> freePool = new List<GameObject>();
    private List<float> lengths = new List<float>();
    private ScrollRect sr;
    private float contentHeight;
    private float viewHeight;
    private GameObject template;
    /// <summary>
    /// Takes an object, an item index and a flag, and returns the item's length. AddItem calls it
    /// with the template and false to measure; Refresh calls it with the built object and true to
    /// fill it.
    /// </summary>
    private Func<GameObject, int, bool, float> setCall;

    void Awake()
    {
        sr = GetComponent<ScrollRect>();
        sr.onValueChanged.AddListener(Refresh);
    }

    private void Start()
    {
        // Read in Start so the RectTransform has its size; until then viewHeight is 0.
        viewHeight = GetComponent<RectTransform>().rect.height;
        TryRefresh();
    }

    public void Init(int num, GameObject template, Func<GameObject, int, bool, float> setCall)
    {
        foreach (var item in workingDic.Values) { item.SetActive(false); }
        freePool.AddRange(workingDic.Values);
        workingDic.Clear();
        lengths.Clear();
        // The first space is the top margin; each item then adds its own length plus space.
        contentHeight = space;
        this.template = template;
        this.setCall = setCall;
        for (int i = 0; i < num; i++)
        {
            AddItem();
        }
        // 0 is the bottom, so the list opens at its last items.
        sr.verticalNormalizedPosition = 0;
    }

    public void AddItem()
    {
        // For example, a measured 80 with space 10 adds 90 to contentHeight.
        var height = setCall(template, lengths.Count, false) + space;
        lengths.Add(height);
        contentHeight += height;
        sr.content.sizeDelta = new Vector2(0, contentHeight);
        TryRefresh();
    }

    void TryRefresh()
    {
        // When content is shorter than the view, items are built directly from the top.
        if (contentHeight < viewHeight)
            Refresh(Vector2.zero);
        // (contentHeight - viewHeight) times the position is the distance from the bottom. Within
        // 300 units, e.g. 0.1 of a 2000 range, the list snaps to the bottom so new items stay in
        // view.
        if ((contentHeight - viewHeight) * sr.verticalNormalizedPosition < 300)
        {
            sr.verticalNormalizedPosition = 0;
        }
    }

    void Refresh(Vector2 f)
    {
        var s = (contentHeight - viewHeight) * (1 - f.y);
        var h = space;

        for (int i = 0; i < lengths.Count; i++)
        {
            // h is item i's top. The item is kept if its bottom reaches s and its top is at most s
            // + viewHeight, e.g. s 500 and view 400 keep items starting between 500 minus their
            // length and 900.
            if (h < s - lengths[i] || h > s + viewHeight)
            {
                ReleaseKey(i);
            }
            else if (!workingDic.ContainsKey(i))
            {
                var obj = AddKey(i);
                obj.GetComponent<RectTransform>().localPosition = new Vector3(0, -h);
                setCall(obj, i, true);
            }
            h += lengths[i];
        }
    }

    void ReleaseKey(int key)
    {
        if (workingDic.TryGetValue(key, out var obj))
        {
            workingDic.Remove(key);
            obj.SetActive(false);
            freePool.Add(obj);
        }
    }

    GameObject AddKey(int key)
    {
        GameObject obj;
        if (freePool.Count > 0)
        {
            obj = freePool[0];
            freePool.RemoveAt(0);
            obj.SetActive(true);
        }
        else
        {
            obj = GameObjectExtern.Copy(template, sr.content);
        }
        workingDic.Add(key, obj);
        return obj;
    }
}

/// <summary>
/// 横滑，超过滑动距离的1/6则滑动
/// </summary>
public class ScrollUnit : MonoBehaviour, IDragHandler
{
    public class ScrollUnitEvent : UnityEngine.Events.UnityEvent<int> { }
    /// <summary>
    /// Invoked with the page index on start and on each page change.
    /// </summary>
    public ScrollUnitEvent OnSelect = new ScrollUnitEvent();
    public Transform target;
    /// <summary>
    /// Page width: page i rests with target at x = -i * distance.
    /// </summary>
    public float distance;
    public int defaultIndex;
    private Vector2 lastPosition;
    private bool canTurn;
    private int index;

    public void Start()
    {
        index = defaultIndex;
        OnSelect.Invoke(defaultIndex);
        target.localPosition = new Vector3(-defaultIndex * distance, target.localPosition.y);
    }

    public void OnDrag(PointerEventData e)
    {
        // A changed pressPosition marks a new gesture, and canTurn lets each gesture turn at most
        // one page.
        if (e.pressPosition != lastPosition)
        {
            canTurn = true;
            lastPosition = e.pressPosition;
        }
        var v = e.position - e.pressPosition;
        // Drag threshold of a sixth of a page, e.g. 100 for distance 600; dragging right goes back
        // a page and dragging left goes forward.
        var f = distance / 6;
        if (canTurn)
        {
            if (v.x > f)
            {
                TurnRight();
                canTurn = false;
            }
            if (v.x < -f)
            {
                TurnLeft();
                canTurn = false;
            }
        }
    }

    void Update()
    {
        var x = -index * distance;
        // Moves five page widths per second toward the resting x and snaps when closer than one
        // step, e.g. distance 600 at 60 fps steps 50.
        var n = Time.deltaTime * distance * 5;
        if (target.localPosition.x > x)
        {
            if (target.localPosition.x - x > n)
            {
                target.localPosition -= Vector3.right * n;
            }
            else
            {
                target.localPosition = new Vector3(x, target.localPosition.y);
            }
        }
        if (target.localPosition.x < x)
        {
            if (x - target.localPosition.x > n)
            {
                target.localPosition += Vector3.right * n;
            }
            else
            {
                target.localPosition = new Vector3(x, target.localPosition.y);
            }
        }
    }

    public void TurnRight()
    {
        if (index > 0)
        {
            index--;
            OnSelect.Invoke(index);
        }
    }

    public void TurnLeft()
    {
        if (index < target.childCount - 1)
        {
            index++;
            OnSelect.Invoke(index);
        }
    }
}

[RequireComponent(typeof(Text))]
public class TextTimer : MonoBehaviour
{
    private Text text;
    private DateTime time;
    private Action callback;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    /// <summary>
    /// Set checks at once, so a time already past runs the callback immediately.
    /// </summary>
    public void Set(DateTime t, Action callback)
    {
        time = t;
        this.callback = callback;
        Check();
    }

    void Update()
    {
        if (time > DateTime.Now)
        {
            var m = time - DateTime.Now;
            // Over an hour shows hh:mm:ss, otherwise mm:ss.
            text.text = m.ToString(m > TimeSpan.FromHours(1) ? @"hh\:mm\:ss" : @"mm\:ss");
        }
        Check();
    }

    void Check()
    {
        // The callback is cleared after running so it fires once per Set; the text keeps its last
        // shown value.
        if (time < DateTime.Now)
        {
            callback?.Invoke();
            callback = null;
        }
    }
}

/// <summary>
/// 绑定3D物体到3DUI上
/// </summary>
public class UIBind3D : MonoBehaviour
{
    public GameObject target;
    private Canvas canvas;

    private void Start()
    {
        canvas = GetComponentInParent<Canvas>();
    }

    private void Update()
    {
        Vector2 pos = new Vector2();
        // Projects the target's world position to the screen through the canvas's camera, then
        // into the canvas rectangle's local space. The canvas needs a worldCamera, and the result
        // matches localPosition when this object's parent is the canvas itself.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform
            , canvas.worldCamera.WorldToScreenPoint(target.transform.position), canvas.worldCamera, out pos);
        transform.localPosition = pos;
    }
}
