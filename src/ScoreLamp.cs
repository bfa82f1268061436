/*
 * Shows a score as a stack of colored blocks and two text meshes that count up to a score frame by
 * frame. OnEnable hides the blocks and zeroes both texts. SetScore lights blocks up to a level and
 * moves ScoreLine onto the top lit block. SetGridScale and reSetGridScale set a block's height and
 * restack it on the block below.
 */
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
    public void FlyScore(int score)
    {
        StartCoroutine(_FlyScore(score));
    }

    IEnumerator _FlyScore(int score) {
        PersonalLog.Eric("Score:" + score, null);
        int currentScore = 0;
        // The count starts from whatever ScoreNum shows; unparsable text starts it at 0.
        int.TryParse(ScoreNum.text,out currentScore);
        int gap = score - currentScore;
        // Step is a twentieth of the gap, at least 1 in size: 0 to 50 gives a step of 2 over 25
        // frames, and 0 to 10 gives a step of 1.
        int speed = gap / 20;
        speed = gap > 0 ? (speed<1? 1 : speed) : (speed> -1?-1: speed) ;
        // An equal score skips the loop. A step that overshoots the target is corrected by the
        // final assignments below.
        while (gap>0? currentScore < score: currentScore > score)
        {
           
            yield return 0;
            currentScore += speed;
            ScoreNum.text = currentScore.ToString();
            Scoreback.text = currentScore.ToString();
        }
        ScoreNum.text = score.ToString();
        Scoreback.text = score.ToString();
    }


    public void SetScore(int score) {
        // Hiding every block returns before ScoreLine is touched, so it keeps its last state.
        if (score == -1)
        {
            for (int i = 0; i < ColorBlock.Length;i++ )
            {
                ColorBlock[i].gameObject.SetActive(false);
            }
            return;
        }
        for (int i = 0; i < ColorBlock.Length; i++)
        {
            // Levels 0 to score are lit. The score must be below ColorBlock.Length.
            if (i < score + 1)
                ColorBlock[i].gameObject.SetActive(true);
            else
                ColorBlock[i].gameObject.SetActive(false);
        }
        if (score > -1)
        {
            ScoreLine.gameObject.SetActive(true);
            // Parenting ScoreLine to the top lit block makes it follow that block.
            ScoreLine.parent = ColorBlock[score];
            ScoreLine.localPosition = Vector3.zero;
        }
        else
        {
            ScoreLine.gameObject.SetActive(false);
        }
    }

    public void SetGridScale( int round, float times,bool fs)
    {
        // Each call multiplies the Z scale by times, so repeated calls compound.
        ColorBlock[round].transform.localScale = new Vector3(1.1f, 1.1f, ColorBlock[round].transform.localScale.z * times);
        if (round > 0)
        {
            // Stacks the block at the previous block's Y plus that block's Z scale.
            ColorBlock[round].transform.position = new Vector3(ColorBlock[round].transform.position.x, ColorBlock[round-1].transform.position.y+ ColorBlock[round - 1].transform.localScale.z, ColorBlock[round].transform.position.z);
        }

        if (fs)
        {
            return;
        }
        //6.生成背景方块
        if (round + 1 < ColorBlock.Length)
        {
            GameObject pillar = null;
            // A background pillar is loaded only when a block exists above this one. It is placed
            // in the load callback, offset by half the block's scale and -0.5 on X.
            ResMain.Load3DAsync("bg_zhuzi", null, obj =>
            {
                pillar = obj;
                pillar.transform.position = ColorBlock[round].position + ColorBlock[round].localScale *0.5f + new Vector3(-0.5f,0,0);
                pillar.transform.localScale = Vector3.one;
                pillar.transform.localRotation = Quaternion.identity;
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
