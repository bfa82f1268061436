/*
 * Runs the UI layer. It loads panels and stacked forms from Resources under fixed canvases, shows
 * a queue of message boxes one at a time through a coroutine, and releases floating texts from a
 * queue every 0.2 seconds in Update. Every loaded prefab goes through LoadTakeCare, which wires
 * click sounds and translates texts down its hierarchy. Most members are static and act through
 * the instance set in Awake, so that component must be awake first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMain : MonoBehaviour
{
public static UIMain instance;
    /// <summary>
    /// Open forms, newest at index 0. Only the front form is meant to be active.
    /// </summary>
    static List<GameObject> forms = new List<GameObject>();
    /// <summary>
    /// Pending message-box coroutines, which LookingBox runs in order.
    /// </summary>
    List<IEnumerator> boxList = new List<IEnumerator>();
    /// <summary>
    /// Floating-text actions waiting to run, oldest first.
    /// </summary>
    static List<UnityAction> flyQueue = new List<UnityAction>();
    public Canvas panelCanvas;
    public Canvas formCanvas;
    public Canvas hintCanvas;
    public GameObject boxGo;
    public GameObject messageGo;
    public GameObject flyText;
    public Spine.Unity.SkeletonGraphic cutEffect;

    /// <summary>
    /// Countdown to the next floating text. CheckFlys releases one when it falls below zero, then
    /// sets it to 0.2.
    /// </summary>
    float flyTime = 0;

    public static void ShowMessage(string msg)
    {
        var go = instance.messageGo;
        // Turning the object off and on again fires its disable and enable events even when it is
        // already shown.
        go.SetActive(false);

        go.SetActive(true);
        go.GetComponentInChildren<UnityEngine.UI.Text>().text = msg;
    }

    public static void CloudIn()
    {
        // Shows the cut effect if it is hidden, then plays "in" once on track 0. CloudOut does the
        // same with "out".
        if (!instance.cutEffect.gameObject.activeSelf) {
            instance.cutEffect.gameObject.SetActive(true);
        }
        instance.cutEffect.AnimationState.SetAnimation(0, "in", false);
    }

    public static void CloudOut()
    {
        if (!instance.cutEffect.gameObject.activeSelf)
        {
            instance.cutEffect.gameObject.SetActive(true);
        }
        instance.cutEffect.AnimationState.SetAnimation(0, "out", false);
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(LookingBox());
    }

    public void LoadTranslate()
    {
        LoadTakeCare(hintCanvas.transform);
    }

    void Update()
    {
        CheckFlys();
    }

    void CheckForms()
    {
        // A destroyed object compares false, so dead forms are pruned from the front before the
        // new front is shown.
        while (forms.Count > 0 && !forms[0])
        {
            forms.RemoveAt(0);
        }
        if (forms.Count > 0)
        {
            forms[0].SetActive(true);
        }
    }

    public static GameObject ShowPanel(string name, bool clearBrother = false)
    {
        // Opening a panel first closes every form.
        CloseAllForms();
        // Resources.Load returns null for a missing path, and the as cast passes that null on to
        // Copy.
        var target = (Resources.Load("UI/Panels/" + name) as GameObject).Copy(instance.panelCanvas.transform);
        if (clearBrother)
        {
            target.transform.ClearBrother();
        }
        LoadTakeCare(target.transform);
        return target;
    }

    public static void CloseAllForms()
    {
        foreach (var f in forms)
        {
            // Destroy is deferred to the end of the frame, but the list is cleared at once.
            Destroy(f);
        }
        forms.Clear();
    }

    public static void ClosePanel(GameObject go)
    {
        CloseAllForms();
        Destroy(go);
        // Destroy is deferred to frame end, so go still counts as a child here: the last panel leaves 1.
        if (go.transform.parent.childCount == 1)
        {
            OriginalUtil.MainMenuPanelShow();
        }
    }

    public static GameObject ShowForm(string name)
    {
        var target = (Resources.Load("UI/Forms/" + name) as GameObject).Copy(instance.formCanvas.transform);
        // Only the front form stays visible. The previous front is hidden before the new form goes
        // to index 0.
        if (forms.Count > 0)
        {
            forms[0].SetActive(false);
        }
        forms.Insert(0, target);

        LoadTakeCare(target.transform);

        return target;
    }

    /// <summary>
    /// Reads forms[0] first, so at least one form must be open. A form deeper in the stack is only
    /// removed, and no other form changes visibility.
    /// </summary>
    public static void CloseForm(GameObject go)
    {
        // Closing the newest form (index 0) shows the one below it again.
        if (forms[0] == go && forms.Count > 1)
        {
            forms[1].SetActive(true);
        }
        forms.Remove(go);
        Destroy(go);
    }

    public static GameObject AddSubUI(string name, Transform parent, int index = -1)
    {
        var go = (Resources.Load("UI/SubUI/" + name) as GameObject).Copy(parent);
        // With the default -1 the copy stays wherever Copy put it. Zero or more sets its sibling
        // position.
        if (index >= 0)
        {
            go.transform.SetSiblingIndex(index);
        }
        return go;
    }

    public static void ShowBox(string msg, UnityAction okCall = null, UnityAction finishCall = null)
    {
        LogManager.DebugLogError("msg:" + msg + "   okCall:" + okCall + "     finishCall:" + finishCall);
        // The box is queued, not shown at once; LookingBox starts it after every earlier box has
        // finished.
        instance.boxList.Add(instance.IShowBox(msg, okCall, finishCall));
    }

    private IEnumerator LookingBox()
    {
        while (true)
        {
            if (boxList.Count > 0)
            {
                // Yielding an IEnumerator runs it as a nested coroutine and resumes here when it
                // ends. yield 0 waits one frame.
                yield return boxList[0];
                boxList.RemoveAt(0);
            }
            else
            {
                yield return 0;
            }
        }
    }

    private IEnumerator IShowBox(string msg, UnityAction okCall, UnityAction finishCall)
    {
        // One box object is reused, and its buttons and text are set for each message.
        boxGo.SetActive(true);
        var cancelGo = boxGo.transform.Find("Box/Buttons/CancelBtn").gameObject;
        // The cancel button shows only when finishCall is given. finishCall runs after the box
        // closes, whichever way it closed.
        cancelGo.SetActive(finishCall != null);
        var ok = boxGo.transform.Find("Box/Buttons/OkBtn").GetComponent<UnityEngine.UI.Button>();
        if (okCall != null)
        {
            // okCall is attached only for this box and removed after it closes, so it does not
            // fire for later boxes.
            ok.onClick.AddListener(okCall);
        }
        var text = boxGo.transform.Find("Box/Text").GetComponent<Text>();
        text.text = msg;

        // Checks once per frame until boxGo is inactive in the hierarchy.
        while (boxGo.activeInHierarchy)
        {
            yield return 0;
        }

        if (okCall != null)
        {
            ok.onClick.RemoveListener(okCall);
        }
        if (finishCall != null)
        {
            finishCall();
        }
    }


    void CheckFlys()
    {

        // flyTime keeps falling while the queue is empty, so the first text after a pause shows at
        // once. With three queued, they appear at about 0, 0.2 and 0.4 seconds.
        if ((flyTime -= Time.deltaTime) < 0 && flyQueue.Count > 0)
        {
            flyQueue[0]();
            flyQueue.RemoveAt(0);
            flyTime = 0.2f;
        }
    }

    public static void FlyText(Color color, string msg, int size = 40)
    {
        flyQueue.Add(() =>
        {
            var go = GameObjectExtern.Copy(instance.flyText, null);
            var text = go.GetComponentInChildren<Text>();
            text.text = msg;
            text.color = color;
            text.fontSize = size;
            // Each text object is destroyed one second after it appears.
            Destroy(go, 1);
        });
    }

    public static void FlyShowTips(string words)
    {
        // words is used as a format string, with 40 as argument {0}.
        FlyText(Color.white, string.Format(words, 40), 40);
    }

    public static void FlyStar(int num)
    {
        FlyText(Color.white, string.Format(TranslateNMain.T("UIMAIN_02"), num), 40);
    }

    /// <summary>
    /// 处理UI自身和递归处理子UI
    /// </summary>
    public static void LoadTakeCare(Transform target)
    {
        //强制打开对象
        bool wasActive = target.gameObject.activeSelf;
        // The object is activated while it is processed, then set back to its earlier state at the
        // end.
        if (!wasActive && target != null)
        {
            target.gameObject.SetActive(true);
        }
        var button = target.GetComponent<Button>();
        if (button)
        {
            // A button whose name contains "CancelBtn" gets the cancel sound; every other button
            // gets the click sound.
            if (target.name.Contains("CancelBtn"))
            {
                button.onClick.AddListener(SoundMain.instance.Cancel);
            }
            else
            {
                button.onClick.AddListener(SoundMain.instance.Click);
            }
        }

        var toggle = target.GetComponent<Toggle>();
        if (toggle)
        {
            // Toggles play the click sound only when switched on.
            toggle.onValueChanged.AddListener((m) =>
            {
                if (m)
                {
                    SoundMain.instance.Click();
                }
            });
        }
        //翻译
        if (target.tag != "Do not Translate")
        {
            var text = target.GetComponent<Text>();
            if (text)
            {
                // The text's current content is the lookup key, and TranslateMain returns it
                // unchanged when there is no entry.
                text.text = TranslateMain.T(text.text);

            }
        }

        //其他
        foreach (Transform child in target)
        {
            // Recurses into each child, so the whole hierarchy below target is handled.
            LoadTakeCare(child);
        }
        //强制复原
        target.gameObject.SetActive(wasActive);
    }

    public static void FlyCoin(CoinType type, int num)
    {
        // A CoinType not listed here shows no text.
        switch (type)
        {
            case CoinType.Strength:
                FlyText(Color.cyan, string.Format(TranslateNMain.T("UIMAIN_03"), num), 40);
                break;
            case CoinType.Gold:
                FlyText(Color.yellow, string.Format(TranslateNMain.T("UIMAIN_04"), num), 40);
                break;
            case CoinType.Star:
                FlyText(Color.magenta, string.Format(TranslateNMain.T("UIMAIN_05"), num), 40);
                break;
            case CoinType.Key:
                FlyText(Color.red, string.Format(TranslateNMain.T("UIMAIN_06"), num), 40);
                break;
        }
    }

    public static void FlyItem(int id, int num)
    {
        // ConfigMain.Item must hold id. The item name and the count fill the format's first two
        // arguments.
        FlyText(Color.white, string.Format(TranslateNMain.T("UIMAIN_07"), ConfigMain.Item[id].name, num), 40);
    }
}
