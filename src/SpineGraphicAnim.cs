/*
 * Plays Spine animations on track 0, naming each one tmpName plus a suffix such as idle or hello.
 * Awake grabs the animation state, starts the idle loop and makes clicks play Hello. The other
 * methods swap in other sequences.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Spine.Unity.IAnimationStateComponent))]
public class SpineGraphicAnim : MonoBehaviour, IPointerClickHandler
{
    public string tmpName;
    public bool followCamera;
    public UnityAction clickCall;
    Spine.AnimationState state;

	void Awake () {
        clickCall = Hello;
        state=GetComponent<IAnimationStateComponent>().AnimationState;
        Idle();
    }

    void Update()
    {
        if(followCamera)
        transform.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y);
    }
    /// <summary>
    /// 待机
    /// </summary>
    public void Idle()
    {
        state.SetAnimation(0,tmpName+ "idle", true);
    }
    /// <summary>
    /// 出场
    /// </summary>
    public void Renown()
    {
        // Plays three rounds of hello, levelup and dance, each queued after the entry before it,
        // then loops idle.
        state.SetAnimation(0, tmpName+"hello", false);
        state.AddAnimation(0, tmpName+"levelup", false, 0);
        state.AddAnimation(0, tmpName+"dance", false, 0);
        state.AddAnimation(0, tmpName+"hello", false, 0);
        state.AddAnimation(0, tmpName+"levelup", false, 0);
        state.AddAnimation(0, tmpName+"dance", false, 0);
        state.AddAnimation(0, tmpName+"hello", false, 0);
        state.AddAnimation(0, tmpName+"levelup", false, 0);
        state.AddAnimation(0, tmpName+"dance", false, 0);
        state.AddAnimation(0, tmpName+"idle", true, 0);
    }

    public void Hello()
    {
        state.SetAnimation(0, tmpName+"hello", false);
        state.AddAnimation(0, tmpName+"idle", true, 0);
    }

    public void Sleep()
    {
        state.SetAnimation(0, tmpName+"tired", true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Runs whatever clickCall holds, which is Hello unless other code replaced it.
        clickCall.Invoke();
    }
}
