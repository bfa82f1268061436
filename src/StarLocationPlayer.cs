/*
 * Drives one fighter's slot on the star map: a power gauge that eases toward a target value each
 * frame, a ready badge, and a scripted fight sequence for the pet model inside the slot. Restrain
 * and SetPower set the target, and Update moves the shown value toward it, playing the line effect
 * on reaching or leaving 6. Fight runs as a coroutine and resets power to zero partway through, so
 * the gauge drains.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class StarLocationPlayer : MonoBehaviour
{

    public Canvas frontGroup;

    public SkeletonGraphic readySke, fightSke;

    public GameObject slot,slotfx;

    public SkeletonGraphic[] schoolSkes_back, schoolSkes;

    public CanvasGroup lineGroup;

    public Image lineImage;

    public SkeletonGraphic lineSkes;

    public SkeletonGraphic restrainSkes;

    private Vector3 startPos;

    private Animator anim;

    private int power;

    private float current;

    void Start()
    {
        frontGroup.enabled = true;
        readySke.gameObject.SetActive(false);
        // Saved so Fight can dash a third of the way toward the parent origin and then return
        // exactly here.
        startPos = slot.transform.localPosition;
    }

    void Update()
    {
        if (current!=power)
        {
            float last = current;
            if (current<power)
            {
                // The step is capped at the remaining gap, so current lands on power instead of
                // overshooting; at 60 fps a gap of 3 closes in about 18 frames.
                current += Mathf.Min(Time.deltaTime * 10, (power - current));
            }
            else
            {
                current -= Mathf.Min(Time.deltaTime * 10, (current - power));
            }
            lineGroup.alpha = current;
            // A value of 5 fills the image completely.
            lineImage.fillAmount = current / 5;

            if (last==6)
            {
                lineSkes.AnimationState.SetAnimation(0, "disappear", false);
            }
            if (current == 6)
            {
                lineSkes.AnimationState.SetAnimation(0, "appear", false);
                lineSkes.AnimationState.AddAnimation(0, "run", true, 0);
            }
        }
    }


    public void Restrain()
    {
        restrainSkes.AnimationState.SetAnimation(0, "run", false);
        power++;
    }

    public void SetPower(int num)
    {
        power = num;
    }

    public IEnumerator Fight(bool win, bool lose)
    {
        // The pet model that runs the fight is the one loaded into the slot.
        anim = slot.GetComponentInChildren<Animator>();
        fightSke.AnimationState.SetAnimation(0, "run", false);
        if (readySke.gameObject.activeInHierarchy)
        {
            readySke.AnimationState.SetAnimation(0, "disappear", false);
        }

        anim.CrossFade("keep", 0.1f);
        // The waits add up to 5 seconds before the slot is back at startPos.
        yield return new WaitForSeconds(1.5f);
        slot.transform.DOLocalMove(startPos/3, 0.5f);
        anim.CrossFade("dash", 0.1f);
        slotfx.SetActive(false);
        slotfx.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        power = 0;
        anim.CrossFade("hit", 0.1f);
        yield return new WaitForSeconds(0.5f);
        if (win)
        {
            anim.CrossFade("win", 0.1f);
        }
        if (lose)
        {
            anim.CrossFade("fail", 0.1f);
        }
        yield return new WaitForSeconds(2f);
        // Faces the model backward for the return run; it is set back to zero after the slot
        // arrives.
        anim.transform.localEulerAngles = new Vector3(0, 180);
        slot.transform.DOLocalMove(startPos, 0.5f);
        anim.CrossFade("run", 0.1f);
        yield return new WaitForSeconds(0.5f);
        anim.CrossFade("idle", 0.1f);
        anim.transform.localEulerAngles = Vector3.zero;
        readySke.gameObject.SetActive(false);
    }

    public void Ready()
    {
        readySke.gameObject.SetActive(true);
        readySke.AnimationState.SetAnimation(0, "appear", false);
        readySke.AnimationState.AddAnimation(0, "run", true, 0);
    }

}
