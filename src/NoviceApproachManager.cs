/*
 * Runs a scripted tutorial as a queue of step coroutines played one at a time. Each step runs an
 * action that either shows a dialogue or cuts a highlight hole over a UI element with arrow,
 * finger or focus animations, then waits until some caller reports the step done. SetGuide builds
 * the step list and queues every step from the given one onward into the static Process queue.
 * ProcessLoop, started in Start, drains that queue in order, opening the hole image before each
 * step and closing it after. Complete and skip end the waiting step by matching its number against
 * GuideIndex, and SaveNovice reports progress to the server, where a save of 10000 ends novice
 * mode.
 */
using DG.Tweening;
using LuaFramework;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoviceApproachManager : MonoBehaviour
{
    /// <summary>
    /// Gates Complete and HideGuide, which return at once while it is false; the shown code only
    /// ever sets it to false, on refusing the tour in step 2 and when the 10000 save is answered.
    /// </summary>
    public static bool IsNovice = false;
    /// <summary>
    /// Set in Awake; Complete, skip and the step actions all go through it, so they need that Awake
    /// has already run.
    /// </summary>
    public static NoviceApproachManager instance;
    /// <summary>
    /// Step actions in play order, step k (counting from 1) being Guides[k-1]; InitGuide appends to
    /// it without clearing.
    /// </summary>
    List<System.Action> Guides = new List<System.Action>();
    public IEnumerator WaitingComplete;

    public HoleImage HoleImage;
    public HoleImage BackGround;
    public Camera ApproachCamera;
    public RenderTexture ApproachTosprite;
    public SkeletonGraphic arrowV;
    public SkeletonGraphic arrowH;
    public SkeletonGraphic finger;
    public SkeletonGraphic focus;


    /// <summary>
    /// Number of the step being waited on. SetGuide sets it one below the first queued step and
    /// Waiting adds one after each step's action has run, so while step k waits it equals k, the
    /// value Complete and skip compare against.
    /// </summary>
    public int GuideIndex;
    /// <summary>
    /// Set by Complete and cleared by Waiting at the start of every wait.
    /// </summary>
    bool complete;
    /// <summary>
    /// Static queue of pending step coroutines: Guide appends, ProcessLoop plays and removes the
    /// head, and refusing the tour in step 2 empties it.
    /// </summary>
    public static List<IEnumerator> Process = new List<IEnumerator>();
    /// <summary>
    /// Kept so step 2 can stop the loop when the player declines the tour.
    /// </summary>
    IEnumerator Loop;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// An index of -1 ends whatever step is waiting; any other value ends it only when equal to
    /// GuideIndex. For example, while step 5 waits, Complete() or Complete(5) ends it and
    /// Complete(4) does nothing. HideGuide runs at once, and the next step begins when ProcessLoop
    /// resumes on a later frame.
    /// </summary>
    public static void Complete(int index = -1)
    {
        if (IsNovice == false) return;
        if (index == -1 || instance.GuideIndex == index)
        {
            instance.complete = true;
            instance.HideGuide();
            PersonalLog.Eric("GuideIndex:" + instance.GuideIndex + "   index: " + index, null);
        }
    }
    /// <summary>
    /// Lets a caller complete a step that may not have started yet: the coroutine polls once per
    /// frame until GuideIndex reaches index, then calls Complete with it.
    /// </summary>
    public static void skip(int index)
    {
        instance.StartCoroutine(instance._Complete(index));
    }
    private IEnumerator _Complete(int index)
    {
        PersonalLog.Eric("skip1:" + index , null);
        // yield return 0 resumes on the next frame, so this checks once per frame.
        while (instance.GuideIndex != index) { yield return 0; }
        PersonalLog.Eric("skip2:" + instance.GuideIndex + "      " + index, null);
        Complete(index);
    }

    /// <summary>
    /// The flag is cleared before the index advances, so only a Complete arriving after the step's
    /// action has returned can end the step.
    /// </summary>
    IEnumerator Waiting()
    {
        complete = false;
        instance.GuideIndex++;
        while (complete == false) { yield return 0; }
    }

    public class users_noviceResponse : BaseResponse
    {
    }
    /// <summary>
    /// Request sent by SaveNovice; novice_conf carries the saved value.
    /// </summary>
    public class users_noviceRequest : SignBaseRequest
    {
        public int novice_conf;
    }

    private void Start()
    {
        Loop = ProcessLoop();
        StartCoroutine(Loop);
    }
    /// <summary>
    /// Each pass either plays the queue head as a nested coroutine, opening the hole first and
    /// removing the entry only afterwards, or waits one frame when the queue is empty. CloseGuide
    /// runs at the end of every pass, so the hole image stays hidden while nothing is queued.
    /// </summary>
    IEnumerator ProcessLoop()
    {
        while (true)
        {
            if (Process.Count > 0)
            {
                OpenGuide();
                // Yielding the enumerator runs the whole step (action, then Waiting) inside this
                // coroutine before the loop continues; steps added meanwhile wait behind it.
                yield return Process[0];
                Process.RemoveAt(0);
            }
            else
            {
                yield return 0;
            }
            CloseGuide();
        }
    }
    /// <summary>
    /// The action runs synchronously on the frame the step starts; the step then waits for
    /// Complete.
    /// </summary>
    private IEnumerator _Guide(System.Action begin)
    {
        begin();
        yield return Waiting();

    }

    /// <summary>
    /// Only queues the step; nothing runs until ProcessLoop reaches it.
    /// </summary>
    public void Guide(System.Action begin)
    {
        Process.Add(_Guide(begin));
    }

    public void OpenGuide()
    {
        // Cancels a delayed deactivation left by the previous step's HideGuide, so that timer
        // cannot switch off a helper the new step shows.
        StopDelaySetActiveFalse();
        HoleImage.gameObject.SetActive(true);
    }

    public void CloseGuide()
    {
        HoleImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes a step's visuals. It clears the hole sprite and plays a disappear animation on
    /// looping arrows, or a touch on a long-pressing finger, before hiding them a second later. A
    /// dragging finger or looping focus is hidden at once, the background becomes transparent, and
    /// a helper in any other animation is left as it is.
    /// </summary>
    public void HideGuide()
    {
        PersonalLog.Eric("HideGuideHideGuideHideGuideHideGuideHideGuideHideGuideHideGuideHideGuide", null);
        if (IsNovice == false) return;
        HoleImage.sprite = null;
        // The animation state's string form is compared with the loop's name, so the disappear
        // animation plays only while that loop is showing.
        if (arrowV.IsActive() && arrowV.AnimationState.ToString() == "v_loop") {
            arrowV.AnimationState.SetAnimation(0, "v_disappear", false);
            DelaySetActiveFalse(arrowV.gameObject, 1);
        }
        if (arrowH.IsActive() && arrowH.AnimationState.ToString() == "h_loop")
        {
            arrowH.AnimationState.SetAnimation(0, "h_disappear", false);
            DelaySetActiveFalse(arrowH.gameObject, 1);
        }
        if (finger.IsActive() )
        {
            if (finger.AnimationState.ToString() == "longpress")
            {
                finger.AnimationState.SetAnimation(0, "touch", false);
                DelaySetActiveFalse(finger.gameObject, 1);
            }
            if (finger.AnimationState.ToString() == "drag")
            {
                finger.gameObject.SetActive(false);
            }
        }
        if (focus.IsActive() && focus.AnimationState.ToString() == "loop") {
            focus.gameObject.SetActive(false);
        }
        BackGround.color = new Color32(255, 255, 255,0);
    }

    /// <summary>
    /// Holds at most one pending timer: a new call stops the earlier one before it fires, and that
    /// earlier object is not deactivated by it.
    /// </summary>
    public void DelaySetActiveFalse(GameObject gameObject, float time)
    {
        if (delaySetActiveFalse != null)
        {
            StopCoroutine(delaySetActiveFalse);
        }
        delaySetActiveFalse = _delaySetActiveFalse(gameObject, time);
        StartCoroutine(delaySetActiveFalse);
    }

    public void StopDelaySetActiveFalse()
    {
        if (delaySetActiveFalse != null)
        {
            StopCoroutine(delaySetActiveFalse);
        }
    }
    IEnumerator delaySetActiveFalse;
    IEnumerator _delaySetActiveFalse(GameObject gameObject, float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Dims the screen around the hole with alpha 68 of 255, about 27% opacity; HideGuide sets it
    /// back to 0.
    /// </summary>
    public void DisPlayGuide()
    {
        BackGround.color = new Color32(255, 255, 255, 68);
    }

    /// <summary>
    /// Sends the value to the server. Only when the value is 10000 does the response end novice
    /// mode and broadcast CHECK_SIGNIN through the Lua EventManager. The other values used (12, 21,
    /// 30, 37) are only saved, and nothing changes locally before the response arrives.
    /// </summary>
    void SaveNovice(int index)
    {
        ServerMain.Send<users_noviceResponse>(new users_noviceRequest() { novice_conf = index }, (response) =>
        {
            if (index == 10000)
            {
                IsNovice = false;
                LogManager.DebugLogError("SaveNoviceindex              :         " + index);
                Util.CallMethod("EventManager", "Brocast", "CHECK_SIGNIN");
            }
        }, true, null, null);
    }
    void Update()
    {
    }

    /// <summary>
    /// Cached so every capture reuses one instance.
    /// </summary>
    WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();


    /// <summary>
    /// GuideId counts from 1. For example, SetGuide(3) sets GuideIndex to 2 and queues Guides[2]
    /// onward, and step 3's wait raises GuideIndex to 3. A GuideId of 0 makes the first index -1
    /// and throws, and one above the step count queues nothing.
    /// </summary>
    public void SetGuide(int GuideId)
    {
        instance.GuideIndex = GuideId - 1;
        PersonalLog.Eric("GuideId:" + GuideId, null);
        InitGuide();
        for (int i = GuideId-1; i < Guides.Count; i++)
        {
            PersonalLog.Eric("SetGuide  i=" + i , null);
            Guide(Guides[i]);
        }
        PersonalLog.Eric("SetGuide:" + GuideId, null);
    }
    /// <summary>
    /// Shows the view of ApproachCamera inside the hole. The hole is shrunk to zero so nothing
    /// appears before the capture, and the camera is enabled with the main camera's field of view;
    /// the capture itself happens at the end of the frame.
    /// </summary>
    public void Set3DHoleImage(HoleImage image)
    {
        PersonalLog.Eric("       --       Get3DHoleImage       --      ", null);
        image.rectTransform.sizeDelta = Vector2.zero;
        ApproachCamera.gameObject.SetActive(true);
        ApproachCamera.fieldOfView = Camera.main.fieldOfView;
        StartCoroutine(_ToSprite(image));
    }
    /// <summary>
    /// Last capture, kept so the next capture can destroy its texture and sprite.
    /// </summary>
    Sprite captured;
    IEnumerator _ToSprite(HoleImage image)
    {
        // Reading waits for the end of the frame, after rendering.
        yield return EndOfFrame;
        Rect rect = new Rect();
        rect.x = 0;
        rect.y = 0;
        rect.width = ApproachTosprite.width;
        rect.height = ApproachTosprite.height;
        // ReadPixels copies from RenderTexture.active, so it must be set first; once targetTexture
        // is set, the camera renders into the texture on later frames.
        RenderTexture.active = ApproachTosprite;
        ApproachCamera.targetTexture = ApproachTosprite;
        Texture2D tex = new Texture2D(ApproachTosprite.width, ApproachTosprite.height, TextureFormat.ARGB32, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        // Pivot at the bottom-left corner, 100 pixels per unit, full-rect mesh.
        Sprite sprite = Sprite.Create(tex, rect , Vector2.zero, 100, 0, SpriteMeshType.FullRect);
        // The previous capture is no longer shown; its texture and sprite are released.
        if (captured != null) { Destroy(captured.texture); Destroy(captured); }
        captured = sprite;
        image.sprite = sprite;
        image.SetNativeSize();
        // Screen aspect (height over width) divided by the texture's aspect. For a 1080x2160
        // screen and a 1024x1024 texture, (2160/1024)/(1080/1024) = 2.0, so the native-sized
        // sprite is doubled.
        float a = (float)Screen.height / (float)ApproachTosprite.height / ((float)Screen.width / (float)ApproachTosprite.width);
        // The scale never drops below 1: a 1920x1080 screen with a square texture gives 0.5625,
        // which is raised to 1.
        a = a < 1 ? 1 : a;
        LogManager.DebugLogError("scale:                                                                 " + a + "       " + Screen.height + "     " + Screen.width + "     " + (float)Screen.height / (float)ApproachTosprite.height + "        " + (float)Screen.width / (float)ApproachTosprite.width);
        image.rectTransform.localScale = Vector3.one * a;
    }
    void SetNativeSize(HoleImage image)
    {
        StartCoroutine(_SetNativeSize(image));
    }
    /// <summary>
    /// Yielding the sprite and then 5 each wait a single frame, as any value that is not a yield
    /// instruction does. The native size is applied a frame after the step sets the mask, and the
    /// background dims one frame after that.
    /// </summary>
    IEnumerator _SetNativeSize(HoleImage image)
    {
        yield return image.sprite;
        image.SetNativeSize();
        yield return 5;
        DisPlayGuide();
    }
    void GetMaskRectPos(Transform root,int[] indexes , int OffsetX = 0, int OffsetY = 0)
    {
        StartCoroutine(_GetMaskRectPos(root, indexes, OffsetX, OffsetY));
    }
    /// <summary>
    /// Waits one frame, then walks the child indices. For example, {0, 2, 1} from panelCanvas
    /// reaches root.GetChild(0).GetChild(2).GetChild(1). An out-of-range index makes GetChild
    /// throw, so the hole is neither placed nor dimmed.
    /// </summary>
    IEnumerator _GetMaskRectPos(Transform root, int[] indexes, int OffsetX, int OffsetY)
    {
        yield return 0;
        Transform point = root;
        foreach (var index in indexes)
        {
            PersonalLog.Eric("point:" + point +"    index:" + index , null);
            point = point.GetChild(index);
        }
        GetMaskRectPos(point, OffsetX, OffsetY);
        DisPlayGuide();
    }
    /// <summary>
    /// Converts the target's world position to a screen point with the panel canvas camera, then to
    /// a local point in the panel canvas rect, which becomes the hole's anchored position plus the
    /// offsets. This happens for formCanvas targets as well. The hole also copies the target's
    /// rotation, and it stays where it was if the conversion fails.
    /// </summary>
    void GetMaskRectPos(Transform point, int OffsetX = 0, int OffsetY = 0)
    {
        var targetScreenPos = UIMain.instance.panelCanvas.worldCamera.WorldToScreenPoint(point.position);

        Vector2 holePivotLocalPos;
        bool converted = RectTransformUtility.ScreenPointToLocalPointInRectangle(UIMain.instance.panelCanvas.transform as RectTransform, targetScreenPos, UIMain.instance.panelCanvas.worldCamera, out holePivotLocalPos);

        if (converted)
        {
            HoleImage.rectTransform.anchoredPosition = holePivotLocalPos + new Vector2(OffsetX,OffsetY);
            HoleImage.rectTransform.rotation = point.rotation;
            PersonalLog.Eric("point:" + point, point);
            PersonalLog.Eric("pos:" + holePivotLocalPos, null);
            PersonalLog.Eric("pos:" + HoleImage.rectTransform.anchoredPosition, null);
        }
    }

    void ArrowV(Vector2 vector2)
    {
        StartCoroutine(_arrowV(vector2));
    }
    void ArrowH(Vector2 vector2)
    {
        StartCoroutine(_arrowH(vector2));
    }
    /// <summary>
    /// The arrow appears one frame after the step starts; yield return 10 waits one frame like any
    /// plain value.
    /// </summary>
    IEnumerator _arrowV(Vector2 vector2)
    {
        yield return 10;
        arrowV.gameObject.SetActive(true);
        arrowV.rectTransform.anchoredPosition = vector2;
        arrowV.AnimationState.SetAnimation(0, "v_loop", true);
    }
    IEnumerator _arrowH(Vector2 vector2)
    {
        yield return 5;
        arrowH.gameObject.SetActive(true);
        arrowH.rectTransform.anchoredPosition = vector2;
        arrowH.AnimationState.SetAnimation(0, "h_loop", true);
    }
    /// <summary>
    /// The given animation loops. HideGuide only recognises the focus in its "loop" animation.
    /// </summary>
    void Focus(string animation,Vector2 vector2) {
        StartCoroutine(_focus(animation, vector2));
    }
    IEnumerator _focus(string animation, Vector2 vector2)
    {
        yield return 5;
        focus.gameObject.SetActive(true);
        focus.rectTransform.anchoredPosition = vector2;
        focus.AnimationState.SetAnimation(0, animation, true);
    }
    /// <summary>
    /// HideGuide recognises "longpress" and "drag" on the finger; the finger is left showing in any
    /// other animation.
    /// </summary>
    void Finger(string animation, Vector2 vector2)
    {
        StartCoroutine(_finger(animation ,vector2));
    }
    IEnumerator _finger(string animation ,Vector2 vector2)
    {
        yield return 5;
        finger.gameObject.SetActive(true);
        finger.rectTransform.anchoredPosition = vector2;
        finger.AnimationState.SetAnimation(0, animation, true);
    }

    /// <summary>
    /// Appends the 35 step actions; each call appends them again. Dialogue steps end through their
    /// conversation callback. Highlight steps load a mask sprite by name, place the hole over a
    /// child found by index path, size it and show an arrow, focus or finger, then wait for a
    /// Complete from elsewhere.
    /// </summary>
    public void InitGuide()
    {
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导1", null);
            // The conversation's callback value is passed to Complete as a step number, so it ends
            // the step only when it is -1 or equals GuideIndex.
            PlotManager.instance.ShowConversation(new string[] { "养成师，欢迎来到萌兽星球", "这是我们萌兽的家园，是不是很漂亮" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导2", null);
            PlotManager.instance.ShowChooseConversation("需要我为您介绍萌兽世界嘛", new string[] { "需要", "不需要" }, (chooseid) =>
            {
                // Choice 1 continues the tour; any other choice leaves it.
                if (chooseid == 1)
                {
                    Complete();
                }
                else
                {
                    // The loop is stopped before the queue is cleared, so the current step's wait
                    // is abandoned rather than resumed; CloseGuide is called here because the
                    // loop's own call will not run.
                    StopCoroutine(Loop);
                    CloseGuide();
                    Process.Clear();
                    PlotManager.instance.ShowConversation(new string[] { "好吧，那你自己探索喔" }, (state) => { Complete(state); });
                    SaveNovice(10000);
                    // Set at once, so Complete and HideGuide do nothing from here on, including
                    // the Complete from this farewell's callback.
                    IsNovice = false;
                    PersonalLog.Eric("退出|||||||||||||||||||||||||||||||||||||||||||引导", null);
                }
            });

        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导3", null);
            PlotManager.instance.ShowConversation(new string[] { "好的，那我继续陪你参观", "我们通过“望远镜”来寻找“星核”", "也可以把手机抬起对准天空来寻找“星核”", "“星核”藏在天空的星星中", "养成师，一起来试试吧" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导4", null);
            // HideGuide runs after the capture is scheduled but before it lands at the end of the
            // frame, so the sprite it clears is the previous mask; the background stays
            // transparent for this step.
            Set3DHoleImage(HoleImage);
            instance.HideGuide();
            HoleImage.rectTransform.anchoredPosition = Vector2.zero;
            ArrowH(new Vector2(120, 90));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导5", null);
            PlotManager.instance.ShowConversation(new string[] { "传说“星核”中藏着开启“宝箱”的钥匙和珍贵的“星币”", "快来，这里有个“星核”！" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导6", null);
            ResMain.LoadApproachMask("starcore",HoleImage);
            // Hole over panelCanvas child 0, then 2, then 1, scaled to 0.8.
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 2, 1 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one * 0.8f;
            SetNativeSize(HoleImage);
            Focus("loop" ,new Vector2(-5,-30));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导7", null);
            PlotManager.instance.ShowConversation(new string[] { "星核被锁住了，我们需要研究格子上的数字才能解开星核", "每一格上的数字其实是一种提示，它的含义是：", "以本格为中心加上相邻格的九宫范围内，隐藏“钥匙碎片”的个数提示","找到所有隐藏着的“钥匙碎片”就能开启星核获得奖励咯" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导8", null);
            ResMain.LoadApproachMask("block", HoleImage);
            HoleImage.SetNativeSize();
            var point = StarCoreGamePanel.instance.GetKeyPosition();
            // The key position is resolved immediately with no frame wait, so only SetNativeSize
            // dims the background here.
            GetMaskRectPos(point, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            Focus("loop", Vector2.zero);
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导9", null);
            // Step 12 saves the same value again.
            SaveNovice(12);
            PlotManager.instance.ShowConversation(new string[] { "终于找到“钥匙”了，我们回家歇会" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导10", null);
            ResMain.LoadApproachMask("210", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 5 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowH(new Vector2(120, 0));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导11", null);
            ResMain.LoadApproachMask("back", HoleImage);
            HoleImage.SetNativeSize();
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 1 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowH(new Vector2(120, 0));
        });
        Guides.Add(() =>
        {
            SaveNovice(12);
            PersonalLog.Eric("引导12", null);
            PlotManager.instance.ShowConversation(new string[] { "有了“钥匙”和“星币”，我们可以试试“出行”寻找“宝箱”", "“宝箱”藏在各地，有时候需要到室外走走才能找到喔", "请记住，找宝箱需要到室外寻找喔" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导13", null);
            ResMain.LoadApproachMask("outside",HoleImage);
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 1, 2 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 100));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导14", null);
            PlotManager.instance.ShowConversation(new string[] { " 哇哦，运气真好！这里就有个“宝箱”", "快把“钥匙”拿出来，打开看看" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导15", null);
            Set3DHoleImage(HoleImage);
            HoleImage.rectTransform.anchoredPosition = Vector2.zero;
            ArrowV(new Vector2(268, 0));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导16", null);
            ResMain.LoadApproachMask("236", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 1, 4 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 30));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导17", null);
            ResMain.LoadApproachMask("treasure", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 1, 3, 0 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 30));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导18", null);
            ResMain.LoadApproachMask("treasure", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 1, 3, 1 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 30));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导19", null);
            ResMain.LoadApproachMask("treasure", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 1, 3, 2 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 30));
            SaveNovice(21);
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导20", null);
            ResMain.LoadApproachMask("close", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 0, 0 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            // A fixed 100x100 size replaces the native size; the path coroutine still dims the
            // background.
            HoleImage.rectTransform.sizeDelta = new Vector2(100, 100);
            ArrowV(new Vector2(0, 30));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导21", null);
            PlotManager.instance.ShowConversation(new string[] { "“宝箱”内原来藏着珍贵的“法器”", "有了“法器”就可以参加“星位”挑战赛了", "参加“星位”挑战赛可以收获“粉丝”，成为大明星哦","我们去试一下吧" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导22", null);
            ResMain.LoadApproachMask("starlocation", HoleImage);
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 9 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            HoleImage.rectTransform.sizeDelta = new Vector2(160, 150);
            ArrowV(new Vector2(0, 50));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导23", null);
            PlotManager.instance.ShowConversation(new string[] { "这个“星位”被别人占领了", "我们去试试，看看能不能打败他" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导24", null);
            ResMain.LoadApproachMask("210", HoleImage);
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 4, 0,0,0,1,1,4 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 50));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导25", null);
            ResMain.LoadApproachMask("210", HoleImage);
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 0, 0,1,1 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 50));
        });
        Guides.Add(() =>
        {
            SaveNovice(30);
            PersonalLog.Eric("引导26", null);
            PlotManager.instance.ShowConversation(new string[] { "比赛开启了，我们要专注精神打败对手", "来！我们试一下" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导27", null);
            // Only clears the previous visuals and waits for an outside Complete.
            instance.HideGuide();
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导28", null);
            ResMain.LoadApproachMask("fight", HoleImage);
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 9, 13, 4 }, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 147));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导29", null);
            ResMain.LoadApproachMask("close", HoleImage);
            HoleImage.rectTransform.anchoredPosition = Vector2.zero;
            HoleImage.rectTransform.localScale = Vector3.one;
            // Centred 2000x2500 hole with no target placement or dimming call.
            HoleImage.rectTransform.sizeDelta = new Vector2(2000, 2500);

        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导30", null);
            // Hides the hole for this dialogue only; OpenGuide shows it again for the next step.
            CloseGuide();
            PlotManager.instance.ShowConversation(new string[] { "还有更多的“星位”等着我们挑战，要加油咯", "“星位”大赛难度会越来越高，我们需要更厉害的“法器”", "属性相生的法器可以合成", "金生水，水生木，木生火，火生土，土生金", "下面我们打开“次元袋”，尝试一下合成操作" }, (state) => { Complete(state); });
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导31", null);
            ResMain.LoadApproachMask("dimensionsack", HoleImage);
            GetMaskRectPos(UIMain.instance.panelCanvas.transform, new int[] { 0, 1 ,0}, 0, 0);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 50));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导32", null);
            ResMain.LoadApproachMask("inventoryground", HoleImage);
            // The offsets shift the hole 15 right and 100 down from the target; its size is fixed
            // at 365x200, and the dragging finger is hidden at once by HideGuide.
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 0,5,0,3,0,0 }, 15, -100);
            HoleImage.rectTransform.localScale = Vector3.one;
            HoleImage.rectTransform.sizeDelta = new Vector2(365, 200);
            Finger("drag",new Vector2(88, 0));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导33", null);
            ResMain.LoadApproachMask("380", HoleImage);
            // No scale is set, so the hole keeps the scale of 1 set by step 32.
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 2 ,0,1}, 0, 0);
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 50));
        });
        Guides.Add(() =>
        {
            PersonalLog.Eric("引导34", null);
            SaveNovice(37);
            PersonalLog.Eric("back", null);
            ResMain.LoadApproachMask("back", HoleImage);
            // The offsets shift the hole 42 right and 42 down from the target.
            GetMaskRectPos(UIMain.instance.formCanvas.transform, new int[] { 0, 0,10}, 42, -42);
            HoleImage.rectTransform.localScale = Vector3.one;
            SetNativeSize(HoleImage);
            ArrowV(new Vector2(0, 80));
        });

        Guides.Add(() =>
        {
            PersonalLog.Eric("引导35", null);
            CloseGuide();
            // Saved once the farewell closes: the save's answer ends novice mode, after which
            // Complete has no effect.
            PlotManager.instance.ShowConversation(new string[] { " 我们要找到更多“法器”和“法宝”才能获得“星位挑战”的胜利", "养成师，你要努力喔" }, (state) => { Complete(state); SaveNovice(10000); });
        });

    }

}
