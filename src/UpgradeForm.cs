/*
 * Shows a grade-up panel: Show stores the grade and a callback in static fields and opens the
 * form, and Start shows the grade with OK disabled. Two seconds later the continue hint appears
 * and OK becomes usable; pressing it closes the form, then runs the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.Events;

public class UpgradeForm : MonoBehaviour {
    private static int grade;
    private static Action finish;
    public Text GradeNum;

    public GameObject scaleNode;

    public Button OkBtn;
    public GameObject ToBeContinue;

    public static void Show(int _grade, Action call) {
        grade = _grade;
        finish = call;
        UIMain.ShowForm("UpgradeForm");
    }

    // Use this for initialization
    void Start() {
        OkBtn.interactable = false;
        GradeNum.text = grade.ToString();
        scaleNode.SetActive(true);
        OkBtn.onClick.AddListener(() => {
            UIMain.CloseForm(gameObject);
            finish?.Invoke();
        });
        StartCoroutine(AbleOk());
    }
    IEnumerator AbleOk() {
        yield return new WaitForSeconds(2f);
        ToBeContinue.SetActive(true);
        OkBtn.interactable = true;
    }
    // Update is called once per frame
    void Update() {

    }
}
