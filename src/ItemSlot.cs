/*
 * An inventory slot that shows one UserItem and turns pointer gestures into a tooltip, list
 * scrolling or drag-and-drop actions. A press resets the drag distance and records the pressed
 * object. Outside readyInv mode, a release over that same object with almost no drag shows the
 * tooltip. In OnDrag, 100 pixels of horizontal travel lifts the item into a floating icon on the
 * canvas and dims the slot, while smaller moves scroll the parent vertically. The draggedOut flag
 * carries this lifted state to OnEndDrag, which destroys the icon, picks OnFusion, OnDiscard or
 * OnAddtre by the tag under the pointer, and restores the slot's look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSlot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Dictionary<GameObject, UserItem> itemDic = new Dictionary<GameObject, UserItem>(20);
    /// <summary>
    /// When true, the floating icon follows whichever RectTransform is under the pointer; otherwise
    /// it stays on the canvas plane.
    /// </summary>
    public bool dragOnSurfaces = true;
    private UserItem currentItem;


    public UserItem CurrentItem
    {
        get { return currentItem; }
        set { currentItem = value; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // While InventoryForm.instance.isdrag is set, a press is ignored, so DragDistance and
        // pressedObject keep their values.
        if (InventoryForm.instance != null && InventoryForm.instance.isdrag)
        {
            return;
        }

        // DragDistance starts at zero for each press and only grows in OnBeginDrag, so OnPointerUp
        // judges this press alone.
        DragDistance = 0;
        pressedObject = eventData.pointerEnter;
        print(currentItem.conf);
        // Slots marked onEqup are handed back to the StarLocationReadyForm instance, found by its
        // clone name, and the press ends there.
        if (onEqup)
        {
            GameObject
          .Find("StarLocationReadyForm(Clone)").GetComponent<StarLocationReadyForm>().putBack(transform.GetComponent<ItemSlot>());
            return;
        }
        if (readyInv)
        {
            enterTime = Time.time;
        }
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        if (!readyInv)
        {
            PersonalLog.Eric(eventData.pointerEnter?.transform);
            PersonalLog.Eric(DragDistance);
            // A tap needs the release to land on the pressed object with DragDistance below 1; a
            // drag that begins with delta magnitude 3 gives 3, so no tooltip appears.
            if (pressedObject != null && eventData.pointerEnter != null && eventData.pointerEnter.transform == pressedObject.transform && DragDistance < 1f)
            {
                InventoryForm.instance.ShowTooltip(pressedObject.GetComponent<ItemSlot>().CurrentItem);

            }
        }
    }

    public bool hasItem;

    public Image backgroundborder;
    public Image qualitybackground;
    public Image itemIcon;
    private GameObject pressedObject;
    private GameObject clicked2;

    public GameObject dark;

    public GameObject newDot;
    public Image flash;

    private bool draggedOut;
    private Vector3 startPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (InventoryForm.instance != null && InventoryForm.instance.isdrag)
        {
            return;
        }

        // Adding the first move delta makes a press that turned into a drag fail the tap test in
        // OnPointerUp.
        DragDistance += eventData.delta.magnitude;
        draggedOut = false;
        // Horizontal travel in OnDrag is measured from this screen position.
        startPos = eventData.position;
    }

    /// <summary>
    /// The dark overlay is toggled only while the slot holds an item; on an empty slot both showing
    /// and hiding are skipped.
    /// </summary>
    public void activateDark(bool a)
    {
        if (currentItem != null)
        {
            dark.SetActive(a);
        }
    }

    public void activateFlash(bool a)
    {
        flash.gameObject.SetActive(a);
    }

    private GameObject m_DraggingIcon;
    private GameObject m_DraggingItemIcon;
    private RectTransform m_DraggingPlane;

    public void OnDrag(PointerEventData data)
    {
        LogManager.DebugLog(data.pointerId);
        // During a drag flagged by InventoryForm, only a slot that has already lifted its item
        // keeps handling moves.
        if (InventoryForm.instance != null && InventoryForm.instance.isdrag && !draggedOut)
        {
            return;
        }
        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
        {
            return;
        }
        PersonalLog.Eric("transform.parent.name：：：：：" + transform.parent.name);
        // A slot whose parent is named "Box" never lifts or scrolls; it only moves an icon that
        // already exists.
        if (!draggedOut&&transform.parent.name!="Box")
        {
            // Lifting needs at least 100 screen pixels of horizontal travel either way: with
            // startPos.x 300, position.x 190 gives 110 and lifts, while 250 gives 50 and scrolls.
            if (startPos.x- data.position.x >= 100 ||
                startPos.x - data.position.x <= -100)
            {
                //创建snapshotImage精灵
                m_DraggingIcon = new GameObject("SlotQuality");
                // The icon is parented to the canvas as the last sibling, so it draws above the
                // canvas's other children. It is also kept out of raycasts, so pointerEnter still
                // finds the drop target under it.
                m_DraggingIcon.transform.SetParent(canvas.transform, false);
                m_DraggingIcon.transform.SetAsLastSibling();
                //添加需要的image组件
                Image image = m_DraggingIcon.AddComponent<Image>();
                image.raycastTarget = false;
                image.sprite = qualitybackground.sprite;
                var rectTransform = m_DraggingIcon.GetComponent<RectTransform>();
                rectTransform.sizeDelta = new Vector2(168, 167);
                //创建snapshotImage精灵
                m_DraggingItemIcon = new GameObject("icon");
                m_DraggingItemIcon.transform.SetParent(m_DraggingIcon.transform, false);
                m_DraggingItemIcon.transform.SetAsLastSibling();
                //添加需要的image组件
                Image iconImage = m_DraggingItemIcon.AddComponent<Image>();
                iconImage.raycastTarget = false;
                iconImage.sprite = itemIcon.sprite;
                var iconRectTransform = m_DraggingItemIcon.GetComponent<RectTransform>();
                iconRectTransform.sizeDelta = itemIcon.GetComponent<RectTransform>().sizeDelta;
                if (dragOnSurfaces)
                {
                    m_DraggingPlane = transform as RectTransform;
                }
                else
                {
                    m_DraggingPlane = canvas.transform as RectTransform;
                }
                // The icon is placed at once, so it sits under the pointer from the first lifted
                // frame.
                SetDraggedPosition(data);
                startPos = data.position;

                // An alpha of 0.2 shows the slot as emptied during the drag; OnEndDrag sets it
                // back to 1.
                qualitybackground.color = new
                        Color(qualitybackground.color.r, qualitybackground.color.g, qualitybackground.color.b, 0.2f);
                itemIcon.color = new
                    Color(itemIcon.color.r, itemIcon.color.g, itemIcon.color.b, 0.2f);
                draggedOut = true;

                if (InventoryForm.instance != null) InventoryForm.instance.SomethingDragged(true);
                // Other items are darkened by this item's school only for slots that are neither
                // equipped nor in readyInv mode.
                if (!onEqup && !readyInv)
                    InventoryForm.instance.DarkenItems(currentItem.school, true);
            }
            else
            {
                if (!onEqup)
                {
                    PersonalLog.Eric("transform.parent:" + transform.parent.name);

                    if (transform.parent.name!="Box")
                    {
                        // Only the pointer's y delta is applied, so the parent list scrolls
                        // vertically with the finger.
                        transform.parent.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, data.delta.y);
                    }
                }
            }
        }
        else if (m_DraggingIcon != null)
            SetDraggedPosition(data);
    }

    /// <summary>
    /// With dragOnSurfaces, the plane is replaced by the RectTransform under the pointer, and the
    /// icon takes its rotation. If the screen point misses the plane, the icon stays where it was.
    /// </summary>
    private void SetDraggedPosition(PointerEventData data)
    {
        if (dragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            m_DraggingPlane = data.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcon.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlane.rotation;
        }
    }

    public Action<UserItem, UserItem> OnFusion;
    public Action<UserItem> OnDiscard;

    /// <summary>
    /// The bool is true for the "addtre" drop and false for "addart", and the slot itself is passed
    /// along.
    /// </summary>
    public Action<UserItem, PointerEventData, bool, ItemSlot> OnAddtre;

    public bool onEqup;
    public void OnEndDrag(PointerEventData eventData)
    {
        if (InventoryForm.instance != null && InventoryForm.instance.isdrag && !draggedOut)
        {
            return;
        }
        if (m_DraggingIcon != null)
        {
            // The floating icon is removed whatever the drop outcome.
            Destroy(m_DraggingIcon);
        }
        // Only a lifted item is dropped, and only over a UI object; a scroll drops nothing.
        if (!draggedOut || eventData.pointerEnter == null)
        {
        }
        // Fusion needs a target item whose school, mapped through GetSupportElements, equals this
        // item's school.
        else if (eventData.pointerEnter.transform.tag == "ItemSlot" && eventData.pointerEnter.GetComponent<ItemSlot>() != null &&
    eventData.pointerEnter.GetComponent<ItemSlot>().CurrentItem != null &&
    currentItem.school == (int)((School)eventData.pointerEnter.GetComponent<ItemSlot>().CurrentItem.school).GetSupportElements())
        {
            LogManager.DebugLog(currentItem.id + "    " + eventData.pointerEnter.GetComponent<ItemSlot>().CurrentItem.id);
            OnFusion?.Invoke(currentItem, eventData.pointerEnter.GetComponent<ItemSlot>().CurrentItem);
        }
        else if (eventData.pointerEnter.transform.tag == "Recycle")
        {
            OnDiscard?.Invoke(currentItem);
            LogManager.DebugLogError("Recycle");
        }
        else if (eventData.pointerEnter.transform.tag == "addtre")
        {
            // Only type 2 items are accepted here, and the slot's GameObject is destroyed after
            // the handover; other types get a message box instead.
            if (CurrentItem.type == 2)
            {
                OnAddtre?.Invoke(CurrentItem, eventData, true, GetComponent<ItemSlot>());
                Destroy(gameObject);
            }
            else
            {
                UIMain.ShowBox("不能放入法宝栏");
            }
        }
        else if (eventData.pointerEnter.transform.tag == "addart")
        {
            // Same handover as above, but only for type 1 items.
            if (CurrentItem.type == 1)
            {
                OnAddtre?.Invoke(CurrentItem, eventData, false, GetComponent<ItemSlot>());
                Destroy(gameObject);
            }
            else
            {
                UIMain.ShowBox("不能放入法器栏");
            }
        }
        // The drag flag is cleared only if this slot set it while lifting in OnDrag.
        if (draggedOut && InventoryForm.instance != null) InventoryForm.instance.SomethingDragged(false);
        // Darkening is undone by the same school even when no lift happened.
        if (!readyInv && !onEqup)
        {
            InventoryForm.instance.DarkenItems(currentItem.school, false);
        }
        qualitybackground.color = new
            Color(qualitybackground.color.r, qualitybackground.color.g, qualitybackground.color.b, 1f);
        itemIcon.color = new
            Color(itemIcon.color.r, itemIcon.color.g, itemIcon.color.b, 1f);
        LogManager.DebugLog(eventData.pointerEnter?.name);

        // Equipped slots return to StarLocationReadyForm after every drag end, whatever the drop
        // target.
        if (onEqup)
        {
            GameObject
          .Find("StarLocationReadyForm(Clone)").GetComponent<StarLocationReadyForm>().putBack(transform.GetComponent<ItemSlot>());

        }
    }

    /// <summary>
    /// Checks go first, then walks up its parents and returns the first T found. It returns null
    /// for a null go or when no ancestor has T.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return default(T);
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        var t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    /// <summary>
    /// A null item leaves the slot unchanged. Type 2 items get a transparent border before the
    /// school background loads, and any exception from the school or icon loading is swallowed, so
    /// images loaded earlier stay.
    /// </summary>
    public void SetItem(UserItem item = null)
    {
        if (item != null)
        {
            currentItem = item;
            ResMain.LoadItemBG(item.quality, qualitybackground, item.type);
            if (item.type == 2)
            {
                backgroundborder.color = new
Color(1, 1, 1, 0f);
            }
            try
            {
                ResMain.LoadItemSchoolBG(item.school, backgroundborder);
                ResMain.LoadItemIDIcon(item.conf, itemIcon);
            }
            catch { }
        }
    }

    /// <summary>
    /// Shows only the school background, using school+1 (school 0 loads background 1). It hides the
    /// icon and quality images and stops the border catching raycasts, so presses pass through.
    /// </summary>
    public void SetItem(int school)
    {
        ResMain.LoadItemSchoolBG(school+1, backgroundborder);
        itemIcon.enabled = false;
        qualitybackground.enabled = false;
        backgroundborder.raycastTarget = false;
    }

    public int cuId;
    /// <summary>
    /// The CurrentItem setter loads no images, so an item assigned before Start gets its icon here.
    /// </summary>
    private void Start()
    {
        if (CurrentItem != null)
        {
            ResMain.LoadItemIDIcon(CurrentItem.conf, itemIcon);
        }
    }
    public bool readyInv;
    public float enterTime;
    public int elementScrollOrder;
    /// <summary>
    /// Reset on each press and grown only in OnBeginDrag; OnPointerUp compares it with 1.
    /// </summary>
    private float DragDistance;
}
