/*
 * Runs the story dialog panel as two coroutine flows: a paged monologue (ShowConversation and
 * _Plot) and a four-button choice (ShowChooseConversation and _Choose). Both wait on the shared
 * toBeContinue flag, which ToBeContinue sets from the Next button or an option button. Both hide
 * the novice guide while shown and display it again when done. Starting a flow stops an earlier
 * coroutine of the same kind. instance holds the most recently awakened PlotManager.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class PlotManager : MonoBehaviour
{
    public static PlotManager instance;
    private void Awake()
    {
        instance = this;
    }

    public GameObject PlotgameObject;
    public GameObject Dialog;

    public GameObject DialogOption;
    public Button Next;

    public Text Name;
    public Text Conversation;
    public Image Npc;
    public GameObject moretips;

    public Text ChooseConversation;
    public Button[] optionBtns;
    public Text[] optionTexts;

    bool toBeContinue;

    IEnumerator plotEnumerator;
    private IEnumerator chooseEnumerator;

    IEnumerator _Plot(string[] Conversations, Action<int> End)
    {
        // pages counts what is left, so the more-tips marker shows until the last page. With three
        // pages it is on for pages one and two and off for the third.
        int pages = Conversations.Length;
        NoviceApproachManager.instance.HideGuide();
        foreach (string c in Conversations)
        {
            Conversation.text = c;
            moretips.SetActive(pages != 1);
            // Cleared before waiting so that a click from an earlier page does not skip this one.
            toBeContinue = false;
            Next.onClick.AddListener(ToBeContinue);
            while (!toBeContinue)
            {
                yield return 0;
            }
            pages--;
        }
        PlotgameObject.SetActive(false);
        Next.onClick.RemoveListener(ToBeContinue);
        // Paged dialogs always report -1, while choices report 1 to 4. An empty array skips the
        // loop, so the panel hides and End is called at once.
        if (End != null) End(-1);
        NoviceApproachManager.instance.DisPlayGuide();
    }
    IEnumerator _Choose(string Conversation, string[] options, Action<int> ChooseId)
    {

        ChooseConversation.text = Conversation;
        // Texts are filled only for the given options. More options than optionTexts throws, and
        // fewer leaves earlier text in the rest. All four buttons are wired below, so optionBtns
        // needs at least four entries.
        for (int i = 0; i < options.Length; i++)
        {
            optionTexts[i].text = options[i];
        }

        // Option ids passed to ChooseId are 1-based. An earlier prompt's listeners are removed
        // first, so only this prompt's callback fires.
        foreach (Button b in optionBtns) b.onClick.RemoveAllListeners();
        optionBtns[0].onClick.AddListener(delegate ()
        {
            ToBeContinue();
            ChooseId(1);
        });
        optionBtns[1].onClick.AddListener(delegate ()
        {
            ToBeContinue();
            ChooseId(2);
        });
        optionBtns[2].onClick.AddListener(delegate ()
        {
            ToBeContinue();
            ChooseId(3);
        });
        optionBtns[3].onClick.AddListener(delegate ()
        {
            ToBeContinue();
            ChooseId(4);
        });

        PersonalLog.Eric("Conversation:" + Conversation);

        // Set by an option listener before ChooseId runs; the loop then ends on the next frame.
        toBeContinue = false;
        while (!toBeContinue)
        {
            yield return 0;
        }

        PlotgameObject.SetActive(false);
        NoviceApproachManager.instance.DisPlayGuide();
    }
    void Update()
    {

    }
    void SetNPC(string name, Image character)
    {

    }
    public void ShowConversation(string[] Conversations, Action<int> End = null)
    {
        PlotgameObject.SetActive(true);
        DialogOption.SetActive(false);
        Dialog.SetActive(true);

        // A stopped earlier dialog never reaches its End callback or its closing steps.
        if (plotEnumerator != null)
        {
            StopCoroutine(plotEnumerator);
        }
        plotEnumerator = _Plot(Conversations, End);
        StartCoroutine(plotEnumerator);

    }
    public void ShowChooseConversation(string Conversation, string[] option, Action<int> ChooseId)
    {
        PlotgameObject.SetActive(true);
        Dialog.SetActive(false);
        DialogOption.SetActive(true);
        NoviceApproachManager.instance.HideGuide();
        // An earlier prompt is stopped here; _Choose then clears its button listeners.
        if (chooseEnumerator != null)
        {
            StopCoroutine(chooseEnumerator);
        }
        chooseEnumerator = _Choose(Conversation, option, ChooseId);
        StartCoroutine(chooseEnumerator);
    }

    public void ToBeContinue()
    {
        toBeContinue = true;
    }
}
