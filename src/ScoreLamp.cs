using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ScoreLamp : MonoBehaviour {
    public Transform[] ColorBlock;
    public Transform ScoreLine;
    public TextMesh Scoreback;
    public TextMesh ScoreNum;
    public GameObject[] bg_zhuzi;
    void Start()
    {
        
    }

    private void OnEnable()
    {
        SetScore(-1);
        Scoreback.gameObject.SetActive(true);
        ScoreNum.text = 0.ToString();
        Scoreback.text = 0.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void FlyScore(int Score)
    {
        StartCoroutine(_FlyScore(Score));
    }

    IEnumerator _FlyScore(int Score) {
        PersonalLog.Eric("Score:" + Score, null);
        int current_Score = 0;
        // The count starts from the number shown, or 0 if it doesn't parse.
        int.TryParse(ScoreNum.text,out current_Score);
        int target_Score = Score;
        int Dvalue = target_Score - current_Score;
        int speed = Dvalue / 20;
        // Each step is a twentieth of the gap, at least 1 either way: 0→100 steps by 5 over 20
        // frames, 0→7 by 1 over 7. A zero gap gives -1, and the loop exits at once.
        speed = Dvalue > 0 ? (speed<1? 1 : speed) : (speed> -1?-1: speed) ;
        while (Dvalue>0? current_Score < target_Score: current_Score > target_Score)
        {
           
            yield return 0;
            current_Score += speed;
            ScoreNum.text = current_Score.ToString();
            Scoreback.text = current_Score.ToString();
        }
        // Steps may overshoot, so the exact target is written at the end.
        ScoreNum.text = Score.ToString();
        Scoreback.text = Score.ToString();
    }


    public void SetScore(int Score) {
        if (Score == -1)
        {
            for (int i = 0; i < ColorBlock.Length;i++ )
            {
                ColorBlock[i].gameObject.SetActive(false);
            }
            return;
        }
        for (int i = 0; i < ColorBlock.Length; i++)
        {
            // Levels 0 to Score are lit. Score must be below ColorBlock.Length.
            if (i < Score + 1)
                ColorBlock[i].gameObject.SetActive(true);
            else
                ColorBlock[i].gameObject.SetActive(false);
        }
        if (Score > -1)
        {
            ScoreLine.gameObject.SetActive(true);
            // The marker sits at the origin of the top lit block.
            ScoreLine.parent = ColorBlock[Score];
            ScoreLine.localPosition = Vector3.forward * 0;
        }
        else
        {
            ScoreLine.gameObject.SetActive(false);
        }
    }

    public void SetGridScale( int round, float times,bool fs)
    {
        // The depth is multiplied, so repeated calls compound.
        ColorBlock[round].transform.localScale = new Vector3(1.1f, 1.1f, ColorBlock[round].transform.localScale.z * times);
        if (round > 0)
        {
            // Each block is stacked on the one below, so rounds must be set in ascending order.
            ColorBlock[round].transform.position = new Vector3(ColorBlock[round].transform.position.x, ColorBlock[round-1].transform.position.y+ ColorBlock[round - 1].transform.localScale.z, ColorBlock[round].transform.position.z);
        }

        if (fs)
        {
            return;
        }
        //6.生成背景方块
        if (round + 1 < ColorBlock.Length)
        {
            GameObject cy = null;
            ResMain.Load3DAsync("bg_zhuzi", null, obj =>
            {
                cy = obj;
                cy.transform.position = ColorBlock[round].gameObject.transform.position + ColorBlock[round].gameObject.transform.localScale *0.5f + new Vector3(-0.5f,0,0);
                cy.transform.localScale = new Vector3(1, 1, 1);
                cy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }, true);
        }
    }
    public void reSetGridScale(int round, float times)
    {
        ColorBlock[round].transform.localScale = new Vector3(1.1f, 1.1f, 1.5f);
        if (round > 0)
        {
            ColorBlock[round].transform.position = new Vector3(ColorBlock[round].transform.position.x, ColorBlock[round - 1].transform.position.y + ColorBlock[round - 1].transform.localScale.z, ColorBlock[round].transform.position.z);
        }
    }
}
