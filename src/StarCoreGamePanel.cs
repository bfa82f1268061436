/*
 * Runs a 9-by-8 tap-to-open board. A level config gives each cell a stone, hole, conveyor belt or
 * portal, and hidden items (fragments, step changers, three bomb shapes, coins) are dropped under
 * random stones. Start loads the level and runs InitCheckerboard, which builds the grid, drops the
 * items and wires each stone's button to Touch. A tap spends a step and runs Fight, which opens
 * the cell, applies its item and queues OnceStep on the static Process list. ProcessLoop then runs
 * those steps one by one, moving stones along belts and letting NPCs add or remove items. Every
 * open, flight and score animation raises the shared fighting counter, and Update decides win or
 * loss only when it is back to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Event = Spine.Event;

public partial class StarCoreGamePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Start. SubShow uses it to destroy any panel still open before it asks for a new one.
    /// </summary>
    public static StarCoreGamePanel instance;

    public GameObject baseMapTemplate;
    public GameObject stoneTemplate;
    public GameObject luckyTemplate;
    public GameObject luckyDownTemplate;

    public GameObject shitTemplate;
    public GameObject shitDownTemplate;

    public GameObject bombTemplate;
    public GameObject bombDownTemplate;

    public GameObject fragmentTemplate;
    public GameObject fragmentDownTemplate;
    public GameObject tailTemplate;


    /// <summary>
    /// Both arrays are indexed by a cell's block value. PutInElement, TakeOutElement and Fight take
    /// Templates[id] as the item image, and PutInElement pairs it with DownTemplates[id] for the
    /// landing effect.
    /// </summary>
    public GameObject[] Templates;
    public GameObject[] DownTemplates;
    /// <summary>
    /// beltPrefabs is indexed by belt value minus 3, and portalPrefabs by portal value minus 16, as
    /// InitCheckerboard reads them.
    /// </summary>
    public GameObject[] beltPrefabs;
    public GameObject[] portalPrefabs;

    /// <summary>
    /// The 3D points hold each seat's NPC model. The 2D points below are where NPC effects play and
    /// where NPC items fly from or back to.
    /// </summary>
    public Transform Npc3DPoint_Left;
    public Transform Npc3DPoint_Right;

    public Transform Npc2DPoint_Left;
    public Transform Npc2DPoint_Right;

    public GameObject NpcRawImage;
    public Transform mapTr;
    /// <summary>
    /// Shows the fragment counter. It is also the start point of the items dropped at load and the
    /// target that collected fragments fly to.
    /// </summary>
    public Image scoreImg;
    /// <summary>
    /// Items that change the step count fly here before their change is applied.
    /// </summary>
    public Text stepTxt;
    public Text NativeStarCoinTxt;

    /// <summary>
    /// Five star objects that ScoreAnim lights one band at a time. Both score loops index starGos 0
    /// to 4, so it needs at least five entries.
    /// </summary>
    public GameObject[] starGos;
    public Image barImg;

    public AudioClip yinxiao_xhdianji;
    public AudioClip yinxiao_xingyuncao;
    public AudioClip yinxiao_dabian;
    public AudioClip yinxiao_zhadan;
    public AudioClip yinxiao_spliuru;
    public AudioClip yinxiao_xingxing1;
    public AudioClip yinxiao_xingxing2;
    public AudioClip yinxiao_xingxing3;
    public AudioClip yinxiao_xingxing4;
    public AudioClip yinxiao_xingxing5;
    public AudioClip yinxiao_jmchenggong;
    public AudioClip yinxiao_jmshibai;


    /// <summary>
    /// Read in Start from ConfigMain by CheckpointID. It gives the step budget, item counts, score
    /// thresholds and NPC ids.
    /// </summary>
    private Config.StarCoreGameMap mapConf;
    /// <summary>
    /// Cleared once a win or loss has been reported, so Update reports only once. Respawn sets it
    /// again.
    /// </summary>
    private bool gaming = true;

    private int column = 9;
    private int row = 8;
    private int[,] checkerboard;
    private int[,] Piece;

    /// <summary>
    /// block is 0 for a hole with no stone, 1 for a plain unopened stone, 2 to 8 for an item under
    /// an unopened stone, and -1 for an opened cell. belt and portal hold a bit index from the
    /// level map, or 0.
    /// </summary>
    class MapData
    {
        public int block;

        public int belt;

        public int portal;

        public GameObject go;
    }


    /// <summary>
    /// map is indexed [x, y] with x below column and y below row. mapGoDir holds every cell that
    /// has a stone, opened or not, and shares the same MapData instance with map, so a block change
    /// made through either one is seen by both.
    /// </summary>
    private MapData[,] map;
    private Dictionary<Vector2Int, MapData> mapGoDir;
    /// <summary>
    /// fNum counts fragments when their flight lands. NativeStarCoin counts coin items opened.
    /// </summary>
    private int fNum;
    private int NativeStarCoin;

    /// <summary>
    /// Number of opens, flights and score animations still running. Touch ignores taps while it is
    /// above zero, and Update waits for zero before judging the result.
    /// </summary>
    private int fighting;

    private int step;

    /// <summary>
    /// The score shown on the bar. It trails RealScore while ScoreAnim counts it up.
    /// </summary>
    private float score;

    private GameObject searchGo;

    private int sLevel;

    private static int ResetTimes = 2;
    private static int SearchTimes = 3;

    /// <summary>
    /// Every belt spine on the board, so that MoveCheckerboard can play "run2" on all of them at
    /// once.
    /// </summary>
    private List<SkeletonGraphic> beltSpines = new List<SkeletonGraphic>();
    /// <summary>
    /// Scratch maps for a single belt move: the source cells and the new MapData for each
    /// destination. 72 is the whole board.
    /// </summary>
    private Dictionary<Vector2Int, MapData> Beforemoving = new Dictionary<Vector2Int, MapData>(72);
    private Dictionary<Vector2Int, MapData> Aftermoving = new Dictionary<Vector2Int, MapData>(72);
    /// <summary>
    /// Freeblocks is scratch space for PutInElement. ElementTarget holds the cells chosen by the
    /// current NPC effect and is cleared after each effect.
    /// </summary>
    private List<Vector2Int> Freeblocks = new List<Vector2Int>(40);
    private List<Vector2Int> ElementTarget = new List<Vector2Int>(10);


    /// <summary>
    /// These are static so that SubShow or InitParams can set them before Start on the new panel
    /// reads CheckpointID.
    /// </summary>
    private static int CheckpointID = 0;
    private static bool Practice = false;

    /// <summary>
    /// Lists all 72 cells in 12 waves ordered by Manhattan distance from (4, 7), the bottom-centre
    /// cell. Wave k holds the cells with |x-4| + (7-y) = k, so (4, 7) is wave 0 and the corners (0,
    /// 0) and (8, 0) form wave 11. InitCheckerboard waits 0.1 s per wave, so stones appear
    /// spreading outward from the bottom centre.
    /// </summary>
    private static Vector2Int[][] Template_1 =
    {
        new[] { new Vector2Int(4, 7) },
        new[] { new Vector2Int(4, 6), new Vector2Int(3, 7), new Vector2Int(5, 7) },

        new[]
        {
            new Vector2Int(4, 5), new Vector2Int(3, 6), new Vector2Int(5, 6), new Vector2Int(2, 7),
            new Vector2Int(6, 7)
        },
        new[]
        {
            new Vector2Int(4, 4), new Vector2Int(3, 5), new Vector2Int(5, 5), new Vector2Int(2, 6),
            new Vector2Int(6, 6), new Vector2Int(1, 7), new Vector2Int(7, 7)
        },
        new[]
        {
            new Vector2Int(4, 3), new Vector2Int(3, 4), new Vector2Int(5, 4), new Vector2Int(2, 5),
            new Vector2Int(6, 5), new Vector2Int(1, 6), new Vector2Int(7, 6), new Vector2Int(0, 7),
            new Vector2Int(8, 7)
        },
        new[]
        {
            new Vector2Int(4, 2), new Vector2Int(3, 3), new Vector2Int(5, 3), new Vector2Int(2, 4),
            new Vector2Int(6, 4), new Vector2Int(1, 5), new Vector2Int(7, 5), new Vector2Int(0, 6),
            new Vector2Int(8, 6)
        },
        new[]
        {
            new Vector2Int(4, 1), new Vector2Int(3, 2), new Vector2Int(5, 2), new Vector2Int(2, 3),
            new Vector2Int(6, 3), new Vector2Int(1, 4), new Vector2Int(7, 4), new Vector2Int(0, 5),
            new Vector2Int(8, 5)
        },
        new[]
        {
            new Vector2Int(4, 0), new Vector2Int(3, 1), new Vector2Int(5, 1), new Vector2Int(2, 2),
            new Vector2Int(6, 2), new Vector2Int(1, 3), new Vector2Int(7, 3), new Vector2Int(0, 4),
            new Vector2Int(8, 4)
        },

        new[]
        {
            new Vector2Int(3, 0), new Vector2Int(5, 0), new Vector2Int(2, 1), new Vector2Int(6, 1),
            new Vector2Int(1, 2), new Vector2Int(7, 2), new Vector2Int(0, 3), new Vector2Int(8, 3)
        },
        new[]
        {
            new Vector2Int(2, 0), new Vector2Int(6, 0), new Vector2Int(1, 1), new Vector2Int(7, 1),
            new Vector2Int(0, 2), new Vector2Int(8, 2)
        },
        new[] { new Vector2Int(1, 0), new Vector2Int(7, 0), new Vector2Int(0, 1), new Vector2Int(8, 1) },
        new[] { new Vector2Int(0, 0), new Vector2Int(8, 0) }
    };
    private static Vector2Int[][] Template_2 =
    {
        new[] { new Vector2Int(4, 4) },
        new[] { new Vector2Int(3, 4), new Vector2Int(5, 4), new Vector2Int(4, 3), new Vector2Int(4, 5) },

        new[]
        {
            new Vector2Int(3, 3), new Vector2Int(5, 3), new Vector2Int(3, 5), new Vector2Int(3, 3),
            new Vector2Int(2, 4), new Vector2Int(4, 2), new Vector2Int(6, 4), new Vector2Int(4, 6)
        },
        new[]
        {
            new Vector2Int(1, 4), new Vector2Int(7, 4), new Vector2Int(4, 7), new Vector2Int(4, 1),
            new Vector2Int(2, 3), new Vector2Int(3, 2), new Vector2Int(5, 2), new Vector2Int(6, 3),
            new Vector2Int(6, 5), new Vector2Int(5, 6), new Vector2Int(2, 5), new Vector2Int(3, 6)
        },
        new[]
        {
            new Vector2Int(0, 4), new Vector2Int(8, 4), new Vector2Int(4, 0), new Vector2Int(1, 3),
            new Vector2Int(2, 2), new Vector2Int(3, 1), new Vector2Int(5, 1), new Vector2Int(6, 2),
            new Vector2Int(6, 5), new Vector2Int(7, 3), new Vector2Int(7, 5), new Vector2Int(6, 6),
            new Vector2Int(5, 7), new Vector2Int(3, 7), new Vector2Int(2, 6), new Vector2Int(1, 5)
        },
        new[]
        {
            new Vector2Int(0, 3), new Vector2Int(1, 2), new Vector2Int(2, 1), new Vector2Int(3, 0),
            new Vector2Int(5, 0), new Vector2Int(6, 1), new Vector2Int(7, 2), new Vector2Int(8, 3),
            new Vector2Int(8, 5), new Vector2Int(7, 6), new Vector2Int(6, 7), new Vector2Int(2, 7),
            new Vector2Int(1, 6), new Vector2Int(0, 5)
        },
        new[]
        {
            new Vector2Int(0, 2), new Vector2Int(1, 1), new Vector2Int(2, 0), new Vector2Int(6, 0),
            new Vector2Int(7, 1), new Vector2Int(8, 2), new Vector2Int(8, 6), new Vector2Int(7, 7),
            new Vector2Int(1, 7), new Vector2Int(0, 6)
        },
        new[]
        {
            new Vector2Int(0, 1), new Vector2Int(1, 0), new Vector2Int(7, 0), new Vector2Int(8, 1),
            new Vector2Int(8, 7), new Vector2Int(0, 7)
        },
        new[] { new Vector2Int(0, 0), new Vector2Int(8, 0) }
    };

    /// <summary>
    /// The statics must be set before the new panel's Start runs, because Start reads CheckpointID
    /// at once.
    /// </summary>
    public static void SubShow(Transform parent, int index, int checkpointID, bool practice, int resetTimes,
        int tipTimes)
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }

        CheckpointID = checkpointID;
        ResetTimes = resetTimes;
        SearchTimes = tipTimes;
        Practice = practice;
        UIMain.AddSubUI("StarCoreGame", parent, index);
    }

    /// <summary>
    /// Does the same static setup as SubShow but neither destroys nor opens a panel, so it must run
    /// before the panel's Start.
    /// </summary>
    public static void InitParams(int checkpointID, bool practice, int resetTimes, int tipTimes)
    {
        CheckpointID = checkpointID;
        ResetTimes = resetTimes;
        SearchTimes = tipTimes;
        Practice = practice;
    }

    /// <summary>
    /// InitNPC and InitCheckerboard run as separate coroutines, so NPC models may still be loading
    /// when the board is ready. OnceStep checks the model fields before it lets an NPC act.
    /// </summary>
    private void Start()
    {
        instance = this;
        if (NoviceApproachManager.IsNovice)
        {
            NpcRawImage.SetActive(false);
        }

        mapConf = ConfigMain.StarCoreGameMap[CheckpointID];
        step = mapConf.step;
        UpdateStep();
        StartCoroutine(InitNPC());
        StartCoroutine(InitCheckerboard());
    }


    /// <summary>
    /// Returns the position of the first inclusive range that contains value, or -1 if none does.
    /// Example: 5 with the ranges (0,1), (2,14), (15,23) gives 1.
    /// </summary>
    private int intervalOfIndex(int value, Vector2Int[] intervals)
    {
        int index = 0;
        foreach (Vector2Int interval in intervals)
        {
            if (value >= interval.x && value <= interval.y)
            {
                return index;
            }

            index++;
        }

        return -1;
    }


    /// <summary>
    /// Writes value only while outvalue is still 0 and bit value is set in data. Example: data with
    /// bit 4 set and belt 0 gives belt = 4 and returns true; a later call for bit 6 returns false
    /// and the 4 stays. A value of 0 writes 0, so bit 0 alone leaves the field at 0.
    /// </summary>
    private bool SetMapDataValue(ref int outvalue, int value, int data)
    {
        if (outvalue == 0 && (data & (1 << value)) == (1 << value))
        {
            outvalue = value;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a fresh MapData from the level config, which is stored row-major as map[y][x]. It
    /// reflects the cell's loaded layout, not what play has done since. Example: entry 2 | (1
    /// &lt;&lt; 4) | (1 &lt;&lt; 17) gives block 1, belt 4 and portal 17.
    /// </summary>
    private MapData GetMapData(Vector2Int v2i)
    {
        MapData data = new MapData();
        int mapData = ConfigMain.StarCoreGameMap[CheckpointID].map[v2i.y][v2i.x];

        for (int i = 0; i < 24; i++)
        {
            // Bits 0-1 select block, bits 2-14 select belt, bits 15-23 select portal. Only the
            // lowest set bit in each range is kept, because SetMapDataValue writes a field only
            // while it is still 0.
            switch (intervalOfIndex(i, new[]
                    {new Vector2Int(0, 1), new Vector2Int(2, 14), new Vector2Int(15, 23)}))
            {
                case 0:
                    if (SetMapDataValue(ref data.block, i, mapData))
                    {
                        continue;
                    }

                    break;
                case 1:
                    if (SetMapDataValue(ref data.belt, i, mapData))
                    {
                        continue;
                    }

                    break;
                case 2:
                    if (SetMapDataValue(ref data.portal, i, mapData))
                    {
                        continue;
                    }

                    break;
            }
        }

        return data;
    }

    /// <summary>
    /// Gives a cell's centre in mapTr's local space at 110 units per cell. x from 0 to 8 maps to
    /// -440 to 440, and y from 0 to 7 maps to 385 to -385, so y grows downward on screen. Off-board
    /// values such as x = -1 or y = row land one cell past the edge.
    /// </summary>
    private Vector3 GetVector3(Vector2Int vector2Int)
    {
        return new Vector3((vector2Int.x * 110) - 440, 385 - (vector2Int.y * 110));
    }

    private void OnDestroy()
    {
        // The step queue is static: what this board queued must not run on the next one.
        Process.Clear();
    }


    /// <summary>
    /// True while ProcessLoop is running a queued step. Touch ignores taps meanwhile.
    /// </summary>
    public bool InProcess;
    /// <summary>
    /// Fight adds one OnceStep per player tap, and ProcessLoop drains the list.
    /// </summary>
    public static List<IEnumerator> Process = new List<IEnumerator>(2);
    /// <summary>
    /// Kept so that running InitCheckerboard again can stop the loop that is already running.
    /// </summary>
    private IEnumerator _ProcessLoop;

    /// <summary>
    /// Win is tested before loss, so clearing the last fragment with the last step still counts as
    /// a win. Waiting for fighting to reach zero lets flights whose callbacks change fNum or step
    /// land first.
    /// </summary>
    private void Update()
    {
        if (gaming && fighting == 0)
        {
            if (fNum >= mapConf.fragment)
            {
                gaming = false;
                GetReward();
            }
            else if (step <= 0)
            {
                gaming = false;
                ContinuedLife();
            }
        }
    }

    /// <summary>
    /// Counts the leading thresholds in mapConf.score that are nonzero and at most RealScore; a
    /// zero entry ends the count. Example: thresholds {10, 20, 30, 0, 0} with RealScore 24 pass 10
    /// and 20, then stop at 30, so sLevel = 2. Practice runs report success without a level.
    /// </summary>
    private void GetReward()
    {
        if (!Practice)
        {
            sLevel = 0;
            while (sLevel < mapConf.score.Length)
            {
                if (mapConf.score[sLevel] > RealScore || mapConf.score[sLevel] == 0)
                {
                    break;
                }

                sLevel += 1;
            }
            LogManager.DebugLogError("sLevel:" + sLevel);
            LuaFramework.Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "starCoreReward", sLevel, CheckpointID,
                NativeStarCoin);
        }
        else
        {
            LuaFramework.Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "practicesuccess");
        }

        SoundMain.instance.Play(yinxiao_jmchenggong);
    }

    /// <summary>
    /// Only broadcasts the loss. Play resumes only if Respawn is called.
    /// </summary>
    private void ContinuedLife()
    {
        if (!Practice)
        {
            LuaFramework.Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "starCoreLose");
        }
        else
        {
            LuaFramework.Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "practicefailure");
        }

        SoundMain.instance.Play(yinxiao_jmshibai);
    }


    //复活
    public void Respawn()
    {
        // Setting gaming lets Update judge the result again, now with three fresh steps.
        SoundMain.instance.Play(yinxiao_spliuru);
        gaming = true;
        step = 3;
        UpdateStep();
    }


    public void onConsumeCoinsRetry()
    {
        // Records the retry and plays a click; the board itself is not touched here.
        QuestMain.Do(QuestMain.QuestTarget.Retry, 1);
        SoundMain.instance.Play(yinxiao_xhdianji);
    }

    private int LeftNpcId;
    private int RightNpcId;
    private GameObject LeftNpc;
    private GameObject RightNpc;

    /// <summary>
    /// Only seats 1 (left) and 2 (right) are handled. The ids are stored at once, but LeftNpc and
    /// RightNpc are set only when the async load calls back, and the loop does not wait for those
    /// loads.
    /// </summary>
    private IEnumerator InitNPC()
    {
        foreach (int n in mapConf.StarNpcId)
        {
            switch (ConfigMain.StarCoreNpc[n].seat)
            {
                case 1:
                    ResMain.LoadNPC3DAsync(ConfigMain.StarCoreNpc[n].modelRes, Npc3DPoint_Left,
                        go =>
                        {
                            LeftNpc = go;
                        });

                    LeftNpcId = n;
                    break;
                case 2:
                    ResMain.LoadNPC3DAsync(ConfigMain.StarCoreNpc[n].modelRes, Npc3DPoint_Right,
                        go =>
                        {
                            RightNpc = go;
                        });
                    RightNpcId = n;
                    break;
            }
        }

        yield return 0;
    }

    /// <summary>
    /// turns counts finished queued steps and is read by NPCDoing. beltcount is the number of belt
    /// spines; when it is zero, MoveCheckerboard does nothing.
    /// </summary>
    private int turns;
    private int beltcount;

    private IEnumerator InitCheckerboard()
    {
        beltcount = 0;
        turns = 0;
        NativeStarCoin = 0;
        UpdateNativeStarCoin();
        beltSpines.Clear();
        scoreImg.gameObject.SetActive(false);
        map = new MapData[column, row];
        foreach (Transform child in mapTr)
        {
            Destroy(child.gameObject);
        }

        // Pieces[0] is passed as allV to every downElement call, so items of different kinds never
        // share a cell. The per-kind lists start empty, so every item cell is picked at random;
        // Pieces[1] is never created.
        var Pieces = new List<Vector2Int>[9];
        mapGoDir = new Dictionary<Vector2Int, MapData>();
        Pieces[0] = new List<Vector2Int>();
        Pieces[2] = new List<Vector2Int>();
        Pieces[3] = new List<Vector2Int>();
        Pieces[4] = new List<Vector2Int>();
        Pieces[5] = new List<Vector2Int>();
        Pieces[6] = new List<Vector2Int>();
        Pieces[7] = new List<Vector2Int>();
        Pieces[8] = new List<Vector2Int>();

        foreach (Vector2Int[] v2ia in Template_1)
        {
            foreach (Vector2Int v2i in v2ia)
            {
                MapData m = GetMapData(v2i);
                PersonalLog.Eric("vector2Int:    " + v2i);
                map[v2i.x, v2i.y] = m;
                PersonalLog.Eric("mapDate:" + m.block + "  " + m.belt + "     " + m.portal);

                // Belt values 3 to 14 get a spine. Belt 2 gets neither a spine nor any movement in
                // MoveCheckerboard.
                if (m.belt - 2 > 0)
                {
                    GameObject go = GameObjectExtern.Copy(beltPrefabs[m.belt - 3], mapTr);
                    go.transform.localPosition = GetVector3(v2i);
                    SkeletonGraphic sk = go.GetComponent<SkeletonGraphic>();
                    sk.AnimationState.SetAnimation(0, "run1", false);
                    sk.skeletonDataAsset.GetAnimationStateData().defaultMix = 0;
                    beltSpines.Add(sk);
                    beltcount += 1;
                }
            }
        }

        foreach (Vector2Int[] v2ia in Template_1)
        {
            foreach (Vector2Int v2i in v2ia)
            {
                MapData m = GetMapData(v2i);


                // Portal values 16 to 23 get a looping spine, and portal 15 gets none. The offset
                // is added to the prefab's own local position, and portals are not kept in map
                // objects.
                if (m.portal - 15 > 0)
                {
                    GameObject go = GameObjectExtern.Copy(portalPrefabs[m.portal - 16], mapTr);
                    go.transform.localPosition += GetVector3(v2i);
                    SkeletonGraphic sk = go.GetComponent<SkeletonGraphic>();
                    sk.AnimationState.SetAnimation(0, "loop", true);
                }
            }
        }

        PersonalLog.Eric("beltcount:" + beltcount);

        // The pause only happens when there are belts to animate.
        if (beltcount>0)
        {
            yield return new WaitForSeconds(2.5f);
        }

        foreach (Vector2Int[] v2ia in Template_1)
        {
            foreach (Vector2Int v2i in v2ia)
            {
                // Only block 1 cells get a stone and a mapGoDir entry; a block 0 cell stays an
                // empty hole. Inserting at index beltcount places the stones after the belt spines
                // created above, so the belts draw underneath.
                if (GetMapData(v2i).block == 1)
                {
                    GameObject go = GameObjectExtern.Copy(stoneTemplate, mapTr);
                    go.transform.localPosition = GetVector3(v2i);
                    go.transform.SetSiblingIndex(beltcount);
                    map[v2i.x, v2i.y].go = go;
                    mapGoDir.Add(v2i, map[v2i.x, v2i.y]);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }


        // Items drop in fixed kind order, and each kind awaits only its last drop. The skip flag
        // on the first two bomb kinds lets their last drop run on when a later bomb kind follows.
        // Example: with bomb1 2, bomb2 0 and bomb3 1, bomb1's second drop is not awaited, bomb2
        // drops nothing, and bomb3's single drop is awaited.
        yield return downElement(2, mapConf.fragment, Pieces[2], Pieces[0], DownObj, fragmentTemplate,
            fragmentDownTemplate);
        yield return downElement(3, mapConf.shit, Pieces[3], Pieces[0], DownObj, shitTemplate, shitDownTemplate);
        yield return downElement(4, mapConf.lucky, Pieces[4], Pieces[0], DownObj, luckyTemplate, luckyDownTemplate);
        yield return downElement(5, mapConf.bomb1, Pieces[5], Pieces[0], DownObj, bombTemplate, bombDownTemplate,
            mapConf.bomb2 > 0 || mapConf.bomb3 > 0);
        yield return downElement(6, mapConf.bomb2, Pieces[6], Pieces[0], DownObj, bombTemplate, bombDownTemplate,
            mapConf.bomb3 > 0);
        yield return downElement(7, mapConf.bomb3, Pieces[7], Pieces[0], DownObj, bombTemplate, bombDownTemplate);

        // This second stone pass runs once items are placed. Each stone is swapped for one whose
        // skin shows its 3x3 fragment count, while the old stone plays "disappear" and is
        // destroyed a second later. The MapData keeps its block value; only go changes.
        foreach (Vector2Int[] v2ia in Template_1)
        {
            foreach (Vector2Int v2i in v2ia)
            {
                if (mapGoDir.ContainsKey(v2i))
                {
                    GameObject go = GameObjectExtern.Copy(stoneTemplate, mapTr);
                    go.transform.localPosition = GetVector3(v2i);
                    go.transform.SetSiblingIndex(beltcount);
                    Skeleton xsk = go.GetComponent<SkeletonGraphic>().Skeleton;
                    xsk.SetSkin(GetNumRange(v2i).ToString());
                    GameObject m = mapGoDir[v2i].go;
                    m.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "disappear", false);
                    m.transform.SetSiblingIndex(beltcount);
                    Destroy(m, 1);

                    mapGoDir[v2i].go = go;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }


        UpdateScore();

        LuaFramework.Util.CallMethod("EventManager", "Brocast", "CHECKER_BOARD_INITIALIZED");


        // The lambda captures this iteration's kv, so each stone's button opens its own cell.
        // Listeners go only on stones of cells that had block 1 at load.
        foreach (var kv in mapGoDir)
        {
            kv.Value.go.GetComponent<Button>().onClick.AddListener(() => { StartCoroutine(Touch(kv.Key)); });
        }

        if (NoviceApproachManager.IsNovice)
        {
            NoviceApproachManager.Complete(-1);
        }
        
        // Stops a loop left over from an earlier build before starting a new one.
        if(_ProcessLoop!=null)
            StopCoroutine(_ProcessLoop);
        _ProcessLoop = ProcessLoop();
        StartCoroutine(_ProcessLoop);
    }


    /// <summary>
    /// Runs queued steps oldest first. Yielding the IEnumerator makes Unity run it as a nested
    /// coroutine, and the step is removed only after it finishes, so a step queued meanwhile waits
    /// its turn. turns rises after each step, so the first step sees turns = 0.
    /// </summary>
    private IEnumerator ProcessLoop()
    {
        while (true)
        {
            if (Process.Count > 0)
            {
                PersonalLog.Eric("Process.Count  :  " + Process.Count);
                InProcess = true;
                yield return Process[0];
                InProcess = false;
                Process.RemoveAt(0);
                turns++;
            }
            else
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Belts move first, then the left NPC acts, then the right one, each waiting for the one
    /// before.
    /// </summary>
    IEnumerator OnceStep()
    {
        yield return MoveCheckerboard();
        if (LeftNpc != null)
        {
            yield return NPCDoing(LeftNpcId);
        }

        if (RightNpc != null)
        {
            yield return NPCDoing(RightNpcId);
        }
    }


    IEnumerator MoveCheckerboard()
    {
        if (beltcount <= 0)
        {
            yield break;
        }
        
        Beforemoving.Clear();
        Aftermoving.Clear();
        Vector2Int vs2i = Vector2Int.zero;
        foreach (SkeletonGraphic belt in beltSpines)
        {
            belt.AnimationState.SetAnimation(0, "run2", false);
        }

        yield return new WaitForSeconds(0.3f);
        // Each stone in mapGoDir, opened ones included, is carried by the belt at its cell; cells
        // with no belt or belt 2 keep their stone. Belts 3, 9 and 14 move to y-1 (up on screen),
        // 4, 8 and 13 to x+1, 5, 7 and 12 to y+1 (down), and 6, 10 and 11 to x-1.
        foreach (var kvp in mapGoDir)
        {
            GameObject newob;
            MapData newMd;
            switch (map[kvp.Key.x, kvp.Key.y].belt)
            {
                case 3:
                case 9:
                case 14:
                    vs2i = kvp.Key - Vector2Int.up;
                    newob = kvp.Value.go;
                    // A stone leaving the top edge wraps to the bottom row. A fresh stone starts
                    // one cell below the board (y = row) and slides into row-1, while the old one
                    // slides off and is destroyed after the 1 s tween.
                    if (vs2i.y < 0)
                    {
                        vs2i.y = row - 1;
                        newob = GameObjectExtern.Copy(stoneTemplate, mapTr);
                        newob.transform.localPosition = GetVector3(new Vector2Int(vs2i.x, row));
                        newob.transform.SetSiblingIndex(beltcount);
                        newob.GetComponent<SkeletonGraphic>().Skeleton
                            .SetSkin(GetNumRange(kvp.Key) + (kvp.Value.block == -1 ? "_g" : ""));
                        newob.transform.DOLocalMove(GetVector3(vs2i), 1);
                        Destroy(kvp.Value.go, 1);
                    }

                    kvp.Value.go.transform.DOLocalMove(GetVector3(kvp.Key - Vector2Int.up), 1);
                    Beforemoving.Add(kvp.Key, kvp.Value);
                    // The destination's belt and portal come from the level config through
                    // GetMapData; only block and go carry over.
                    newMd = GetMapData(vs2i);
                    newMd.block = kvp.Value.block;
                    newMd.go = newob;
                    Aftermoving.Add(vs2i, newMd);
                    break;
                case 4:
                case 8:
                case 13:
                    vs2i = kvp.Key + Vector2Int.right;
                    newob = kvp.Value.go;
                    // Example: a stone at (8, 3) on belt 4 targets (9, 3) and wraps to (0, 3). The
                    // new stone starts at GetVector3(-1, 3) = (-550, 55) and slides to (-440, 55).
                    if (vs2i.x >= column)
                    {
                        vs2i.x = 0;
                        newob = GameObjectExtern.Copy(stoneTemplate, mapTr);
                        newob.transform.localPosition = GetVector3(new Vector2Int(-1, vs2i.y));
                        newob.transform.SetSiblingIndex(beltcount);
                        newob.GetComponent<SkeletonGraphic>().Skeleton
                            .SetSkin(GetNumRange(kvp.Key) + (kvp.Value.block == -1 ? "_g" : ""));
                        newob.transform.DOLocalMove(GetVector3(vs2i), 1);
                        Destroy(kvp.Value.go, 1);
                    }

                    kvp.Value.go.transform.DOLocalMove(GetVector3(kvp.Key + Vector2Int.right), 1);
                    Beforemoving.Add(kvp.Key, kvp.Value);
                    newMd = GetMapData(vs2i);
                    newMd.block = kvp.Value.block;
                    newMd.go = newob;
                    Aftermoving.Add(vs2i, newMd);
                    break;
                case 5:
                case 7:
                case 12:
                    vs2i = kvp.Key - Vector2Int.down;
                    newob = kvp.Value.go;
                    // Leaving the bottom edge wraps to row 0, with the new stone entering from y =
                    // -1 above the board.
                    if (vs2i.y >= row)
                    {
                        vs2i.y = 0;
                        newob = GameObjectExtern.Copy(stoneTemplate, mapTr);
                        newob.transform.localPosition = GetVector3(new Vector2Int(vs2i.x, -1));
                        newob.transform.SetSiblingIndex(beltcount);
                        newob.GetComponent<SkeletonGraphic>().Skeleton
                            .SetSkin(GetNumRange(kvp.Key) + (kvp.Value.block == -1 ? "_g" : ""));
                        newob.transform.DOLocalMove(GetVector3(vs2i), 1);
                        Destroy(kvp.Value.go, 1);
                    }

                    kvp.Value.go.transform.DOLocalMove(GetVector3(kvp.Key - Vector2Int.down), 1);
                    Beforemoving.Add(kvp.Key, kvp.Value);
                    newMd = GetMapData(vs2i);
                    newMd.block = kvp.Value.block;
                    newMd.go = newob;
                    Aftermoving.Add(vs2i, newMd);
                    break;
                case 6:
                case 10:
                case 11:
                    vs2i = kvp.Key + Vector2Int.left;
                    newob = kvp.Value.go;
                    // Leaving the left edge wraps to column-1, with the new stone entering from x
                    // = column at the right.
                    if (vs2i.x < 0)
                    {
                        vs2i.x = column - 1;
                        newob = GameObjectExtern.Copy(stoneTemplate, mapTr);
                        newob.transform.localPosition = GetVector3(new Vector2Int(column, vs2i.y));
                        newob.transform.SetSiblingIndex(beltcount);
                        newob.GetComponent<SkeletonGraphic>().Skeleton
                            .SetSkin(GetNumRange(kvp.Key) + (kvp.Value.block == -1 ? "_g" : ""));
                        newob.transform.DOLocalMove(GetVector3(vs2i), 1);
                        Destroy(kvp.Value.go, 1);
                    }

                    kvp.Value.go.transform.DOLocalMove(GetVector3(kvp.Key + Vector2Int.left), 1);
                    Beforemoving.Add(kvp.Key, kvp.Value);
                    newMd = GetMapData(vs2i);
                    newMd.block = kvp.Value.block;
                    newMd.go = newob;
                    Aftermoving.Add(vs2i, newMd);
                    break;
            }
        }

        PersonalLog.Eric(" Beforemoving  :" + Beforemoving.Count);
        PersonalLog.Eric(" Aftermoving  :" + Aftermoving.Count);

        DebugMap("------------------1------------------------------");
        // Removing every listener blocks taps during the 1 s slide.
        RemoveAllBlockButton();
        yield return new WaitForSeconds(1);

        // All sources are cleared before any destination is written, so a stone moving into a cell
        // that another stone just left is not wiped. A vacated map cell reads block 0, like a
        // hole, until a stone arrives.
        foreach (var kvp in Beforemoving)
        {
            mapGoDir.Remove(kvp.Key);
            map[kvp.Key.x, kvp.Key.y].block = 0;
        }

        // The same new MapData goes into both map and mapGoDir, keeping one shared instance per
        // cell.
        foreach (var kvp in Aftermoving)
        {
            mapGoDir[kvp.Key] = kvp.Value;
            map[kvp.Key.x, kvp.Key.y] = kvp.Value;
        }

        AddAllBlockButton();
        DebugMap("------------------2------------------------------");
        // Fragments moved with their stones, so every count is recomputed.
        ResetStone();
    }

    /// <summary>
    /// Logs the block grid with one line per column x, listing the y entries in order.
    /// </summary>
    private void DebugMap(string head = "")
    {
        PersonalLog.Eric(head);
        for (int i = 0; i < column; i++)
        {
            string s = string.Empty;
            for (int j = 0; j < row; j++)
            {
                s += (map[i, j].block + "  ");
            }

            PersonalLog.Eric(s);
        }
    }


    void RemoveAllBlockButton()
    {
        foreach (var kvp in mapGoDir)
        {
            kvp.Value.go.GetComponent<Button>().onClick.RemoveAllListeners();
        }
    }

    void AddAllBlockButton()
    {
        foreach (var kvp in mapGoDir)
        {
            // Opened cells take no touch, as after the first placement.
            if (kvp.Value.block < 1) continue;
            kvp.Value.go.GetComponent<Button>().onClick.AddListener(() => { StartCoroutine(Touch(kvp.Key)); });
        }
    }

    /// <summary>
    /// Sets each stone's skin to the fragment count of its 3x3 block, with "_g" added for opened
    /// cells. Called after anything moves or changes items.
    /// </summary>
    private void ResetStone()
    {
        foreach (var kvp in mapGoDir)
        {
            kvp.Value.go.GetComponent<SkeletonGraphic>().Skeleton
                .SetSkin(GetNumRange(kvp.Key) + (kvp.Value.block == -1 ? "_g" : ""));
        }
    }


    /// <summary>
    /// Acts only for launch 2 with continueType 1, on steps where turns is a multiple of
    /// continueTime. continueTime is the divisor, so it must be nonzero. With continueTime 3 the
    /// NPC acts on turns 0, 3 and 6, which are the first, fourth and seventh queued steps. Effect 1
    /// puts placeId items in, 2 takes replaceId items out, and 3 does both.
    /// </summary>
    private IEnumerator NPCDoing(int npcid)
    {
        PersonalLog.Eric("NPCDoing:" + npcid);

        int varTriggerType = ConfigMain.StarCoreNpc[npcid].launch;


        if (varTriggerType == 2)
        {
            varTriggerType = ConfigMain.StarCoreNpc[npcid].continueType;
            if (varTriggerType == 1)
            {
                PersonalLog.Eric(
                    "     turns % ConfigMain.StarCoreNpc[npcid].continueTime     " + turns + "     " +
                    ConfigMain.StarCoreNpc[npcid].continueTime + "     " +
                    (turns % ConfigMain.StarCoreNpc[npcid].continueTime));
                if (turns % ConfigMain.StarCoreNpc[npcid].continueTime == 0)
                {
                    varTriggerType = ConfigMain.StarCoreNpc[npcid].effect;
                    switch (varTriggerType)
                    {
                        case 1://填充
                            yield return PutInElement(ConfigMain.StarCoreNpc[npcid].placeId,
                                ConfigMain.StarCoreNpc[npcid].replaceNum, npcid);
                            // Clearing it makes the next PutInElement pick random cells again.
                            ElementTarget.Clear();
                            break;
                        case 2://消耗
                            yield return TakeOutElement(ConfigMain.StarCoreNpc[npcid].replaceId,
                                ConfigMain.StarCoreNpc[npcid].replaceNum, npcid);
                            ElementTarget.Clear();
                            break;
                        // Take-out leaves its cells in ElementTarget, so PutInElement then fills
                        // those same cells instead of picking random ones, and the item is swapped
                        // in place.
                        case 3://	XX换XX
                            yield return TakeOutElement(ConfigMain.StarCoreNpc[npcid].replaceId,
                                ConfigMain.StarCoreNpc[npcid].replaceNum, npcid);
                            yield return PutInElement(ConfigMain.StarCoreNpc[npcid].placeId,
                                ConfigMain.StarCoreNpc[npcid].replaceNum, npcid);
                            ElementTarget.Clear();
                            break;
                    }
                }
            }
        }

        yield return 0;
    }

    /// <summary>
    /// With ElementTarget empty, draws up to replaceNum distinct random cells that hold a plain
    /// unopened stone (block 1). Example: replaceNum 3 with only 2 such cells gives 2 targets. With
    /// no targets, nothing animates or changes.
    /// </summary>
    private IEnumerator PutInElement(int elementId, int replaceNum, int npcid)
    {
        PersonalLog.Eric("PutInElement1");
        Freeblocks.Clear();
        if (ElementTarget.Count == 0)
        {
            for (int i = 0; i < column; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    if (map[i, j].block == 1)
                    {
                        Freeblocks.Add(new Vector2Int(i, j));
                    }
                }
            }


            for (int i = 0; i < replaceNum; i++)
            {
                if (Freeblocks.Count <= 0)
                {
                    break;
                }

                int v = UnityEngine.Random.Range(0, Freeblocks.Count);
                Vector2Int m = Freeblocks[v];
                ElementTarget.Add(m);
                Freeblocks.RemoveAt(v);
            }
        }

        PersonalLog.Eric("PutInElement2");
        if (ElementTarget.Count == 0)
        {
            yield break;
        }

        yield return DoRoleAnimation(npcid);
        foreach (Vector2Int vector2Int in ElementTarget)
        {
            PersonalLog.Eric("Elementid:" + elementId);
            // The block changes at once while the drop animation runs unawaited, so game logic
            // sees the item before it visibly lands.
            map[vector2Int.x, vector2Int.y].block = elementId;
            Transform from = ConfigMain.StarCoreNpc[npcid].seat == 1 ? Npc2DPoint_Left : Npc2DPoint_Right;
            StartCoroutine(DownObj(vector2Int, Templates[elementId], DownTemplates[elementId], from));
        }

        yield return new WaitForSeconds(1);
        // The placed items change the fragment counts the stones around them show.
        ResetStone();
    }


    /// <summary>
    /// Removes up to replaceNum random items of elementId, one every 0.5 s. For each, it shows the
    /// item image on the cell, turns the cell back into a plain stone (block 1) and flies the image
    /// to the NPC's 2D point. The stone object on the cell stays as it is.
    /// </summary>
    private IEnumerator TakeOutElement(int elementId, int replaceNum, int npcid)
    {
        PersonalLog.Eric("Elementid" + elementId);
        ElementTarget = GetElements(elementId, replaceNum);
        if (ElementTarget.Count == 0)
        {
            yield break;
        }

        yield return DoRoleAnimation(npcid);
        PersonalLog.Eric("TakeOutElement1" + elementId);
        foreach (Vector2Int vector2Int in ElementTarget)
        {
            LogManager.DebugLogError(vector2Int + "    " + elementId);
            GameObject go = InitElement(Templates[elementId], vector2Int);
            yield return new WaitForSeconds(0.5f);
            map[vector2Int.x, vector2Int.y].block = 1;
            Fly(go, ConfigMain.StarCoreNpc[npcid].seat == 1 ? Npc2DPoint_Left : Npc2DPoint_Right, () =>
            {
                SoundMain.instance.Play(yinxiao_xingyuncao);
            }); //回到位置并销毁
        }

        PersonalLog.Eric("TakeOutElement2" + elementId);
        ResetStone();
        yield return 0;
    }


    /// <summary>
    /// Plays the NPC's animator state, waits 0.5 s, then loads the effect at the NPC's 2D point and
    /// polls each frame until the load callback sets effectGo. The effect is destroyed 2 s later
    /// while the caller carries on.
    /// </summary>
    private IEnumerator DoRoleAnimation(int npcid)
    {
        GameObject actOb = ConfigMain.StarCoreNpc[npcid].seat == 1 ? LeftNpc : RightNpc;
        PersonalLog.Eric("     Animator       " + actOb.GetComponent<Animator>());
        PersonalLog.Eric("     AnimatorName       " + ConfigMain.StarCoreNpc[npcid].actlRes);
        actOb.GetComponent<Animator>().Play(ConfigMain.StarCoreNpc[npcid].actlRes);
        yield return new WaitForSeconds(0.5f);
        GameObject effectGo = null;
        ResMain.LoadPetVfx3DAsync(ConfigMain.StarCoreNpc[npcid].effectRes,
            ConfigMain.StarCoreNpc[npcid].seat == 1 ? Npc2DPoint_Left : Npc2DPoint_Right,
            delegate(GameObject obj) { effectGo = obj; }, true);
        while (effectGo == null)
        {
            yield return 1;
        }

        Destroy(effectGo, 2f);
    }

    /// <summary>
    /// Taps are ignored while a queued step runs, while any animation is pending, or when no steps
    /// are left.
    /// </summary>
    private IEnumerator Touch(Vector2Int v)
    {
        PersonalLog.Eric(" Touch  " + v + "    " + fighting);
        if (InProcess || fighting > 0)
        {
            yield break;
        }

        if (step < 1)
        {
            yield break;
        }

        // Disabling the button stops a second tap on the same stone while its open is still
        // running.
        mapGoDir[v].go.GetComponent<Button>().enabled = false;
        AddStep(-1);
        SoundMain.instance.Play(yinxiao_xhdianji);
        yield return Fight(v);
    }

    IEnumerator Fight(Vector2Int v, bool Auto = false)
    {
        PersonalLog.Eric(" Fight  " + v);
        // Off-board cells, holes (0) and opened cells (-1) stop here. This is what ends bomb
        // chains at the board edge and keeps a cell from being opened twice.
        if (v.x < 0 || v.y < 0 || v.x > column - 1 || v.y > row - 1 || map[v.x, v.y].block < 1)
        {
            yield break;
        }

        fighting += 1;

        // The old stone's draw index is captured so that the item image and the replacement stone
        // take its place.
        int siblingIndex = mapGoDir[v].go.transform.GetSiblingIndex();

        //播放消除动画  播放地图
        mapGoDir[v].go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "touch", false);
        Destroy(mapGoDir[v].go, 1.1f);
        int curnum = map[v.x, v.y].block;
        // Marking the cell opened before any wait or chained Fight means a bomb that reaches it
        // again returns at once.
        map[v.x, v.y].block = -1;
        GameObject cob;
        switch (curnum)
        {
            case 2:
            {
                cob = InitElement(fragmentTemplate, v);
                cob.transform.SetSiblingIndex(siblingIndex);
                cob.GetComponent<Animator>().Play("run");
                yield return new WaitForSeconds(0.5f);
                Fly(cob, scoreImg.transform, () =>
                {
                    SoundMain.instance.Play(yinxiao_xingyuncao);
                    AddScore();
                });
                // The cell now reads -1, so each neighbour's fragment count falls by one. For
                // example, a neighbour showing 2 now shows 1.
                UpdateStone(v + new Vector2Int(1, 1));
                UpdateStone(v + new Vector2Int(1, 0));
                UpdateStone(v + new Vector2Int(1, -1));
                UpdateStone(v + new Vector2Int(0, 1));
                UpdateStone(v + new Vector2Int(0, -1));
                UpdateStone(v + new Vector2Int(-1, 1));
                UpdateStone(v + new Vector2Int(-1, 0));
                UpdateStone(v + new Vector2Int(-1, -1));
                // fNum rises only when the flight lands, through AddScore(); AddScore(2) adds two
                // points to RealScore right away.
                AddScore(2);
                break;
            }

            case 3:
            {
                cob = InitElement(shitTemplate, v);
                cob.transform.SetSiblingIndex(siblingIndex);
                // Waits for any Spine event during "run", then flies to the step counter, where it
                // costs one step. If it lands when the count is already zero, step goes below
                // zero, and Update treats any value at or below zero as out of steps.
                bool ok = false;
                SkeletonGraphic sg = cob.GetComponent<SkeletonGraphic>();
                sg.AnimationState.SetAnimation(0, "run",false);
                sg.AnimationState.Event += delegate(TrackEntry m, Event e) { ok = true; };
                while (!ok)
                {
                    yield return 0;
                }
                Fly(cob, stepTxt.transform, () =>
                {
                    SoundMain.instance.Play(yinxiao_dabian);
                    AddStep(-1);
                });
                break;
            }
            case 4:
                // Same event wait as the cell above, but the landing adds two steps.
                cob = InitElement(luckyTemplate, v);
                cob.transform.SetSiblingIndex(siblingIndex);
                cob.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "run", false);
                bool ok0 = false;
                cob.GetComponent<SkeletonGraphic>().AnimationState.Event += delegate(TrackEntry m, Event e) { ok0 = true; };
                while (!ok0)
                {
                    yield return 0;
                }
                Fly(cob, stepTxt.transform, () =>
                {
                    SoundMain.instance.Play(yinxiao_xingyuncao);
                    AddStep(2);
                });
                break;
            //爆炸1
            case 5:
                // Bombs open their neighbours one after another with Auto set, so chained opens
                // cost no steps and queue no extra board step. Each chained cell's own item runs
                // too, so a bomb beside a bomb keeps the chain going.
                PersonalLog.Eric(" 爆炸1 " + v);
                GameObject bom = InitElement(bombTemplate, v);
                bom.transform.SetAsLastSibling();
                bom.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "horizontal", false);
                Destroy(bom, 1.5f);
                yield return new WaitForSeconds(0.1f);
                SoundMain.instance.Play(yinxiao_zhadan);
                yield return Fight(v + Vector2Int.left, true);

                yield return Fight(v + Vector2Int.right, true);

                break;
            //爆炸2
            case 6:
                PersonalLog.Eric(" 爆炸2 " + v);
                GameObject bom1 = InitElement(bombTemplate, v);
                bom1.transform.SetAsLastSibling();
                bom1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vertical", false);
                Destroy(bom1, 1.5f);
                yield return new WaitForSeconds(0.1f);

                SoundMain.instance.Play(yinxiao_zhadan);
                yield return Fight(v + Vector2Int.up, true);
                yield return Fight(v + Vector2Int.down, true);

                break;
            //爆炸3
            case 7:
                PersonalLog.Eric(" 爆炸3 " + v);
                GameObject bom2 = InitElement(bombTemplate, v);
                bom2.transform.SetAsLastSibling();
                bom2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "cross", false);
                Destroy(bom2, 1.5f);
                yield return new WaitForSeconds(0.1f);
                SoundMain.instance.Play(yinxiao_zhadan);
                yield return Fight(v + Vector2Int.left, true);
                yield return Fight(v + Vector2Int.right, true);
                yield return Fight(v + Vector2Int.up, true);
                yield return Fight(v + Vector2Int.down, true);
                break;
            case 8:
            {
                // The coin item uses Templates[8] and counts a coin once its Spine event fires.
                bool ok = false;
                GameObject obj = InitElement(Templates[8], v);
                obj.transform.SetAsLastSibling();
                SkeletonGraphic sg = obj.GetComponent<SkeletonGraphic>();
                sg.AnimationState.SetAnimation(0, "run",false);
                sg.AnimationState.Event += delegate(TrackEntry m, Event e) { ok = true; };
                while (!ok)
                {
                    yield return 0;
                }
                SoundMain.instance.Play(yinxiao_xingyuncao);
                AddNativeStarCoin();
                break;
            }
        }

        // Each opened cell gets a new stone with the "_g" skin at the old draw index; no click
        // listener is added to it here.
        mapGoDir[v].go = InitElement(stoneTemplate, v);
        mapGoDir[v].go.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(GetNumRange(v) + "_g");
        mapGoDir[v].go.transform.SetSiblingIndex(siblingIndex);
        fighting -= 1;
        // Only the tapped cell queues a board step, so a whole bomb chain counts as one turn.
        if (!Auto)
        {
            Process.Add(OnceStep());
        }
    }


    GameObject InitElement(GameObject template, Vector2Int v)
    {
        GameObject cob = GameObjectExtern.Copy(template, mapTr);
        cob.transform.localPosition = GetVector3(v);
        return cob;
    }


    /// <summary>
    /// Skips cells with no entry or whose stone was destroyed, since Unity's == treats a destroyed
    /// object as null.
    /// </summary>
    void UpdateStone(Vector2Int v)
    {
        if (!mapGoDir.ContainsKey(v) || mapGoDir[v].go == null)
        {
            return;
        }

        SkeletonGraphic xsk = mapGoDir[v].go.GetComponent<SkeletonGraphic>();
        xsk.Skeleton.SetSkin(GetNumRange(v) + (map[v.x, v.y].block == -1 ? "_g" : ""));

        TrackEntry te = xsk.AnimationState.SetAnimation(0, "appear", false);

        // Starts each "appear" at a random point in the first 0.2 s of the clip, so neighbours are
        // not in step.
        te.AnimationStart = UnityEngine.Random.Range(0f, 0.2f);
    }
    
    /// <summary>
    /// Raises fighting until the 0.5 s move ends, then runs call and lowers it. The tail copy is a
    /// child of go, so it travels with it. go is destroyed 2 s after launch.
    /// </summary>
    private void Fly(GameObject go, Transform target, [CanBeNull] Action call)
    {
        fighting += 1;
        GameObject t = GameObjectExtern.Copy(tailTemplate, go.transform);
        SoundMain.instance.Play(yinxiao_spliuru);
        go.transform.DOMove(target.position, 0.5f).OnComplete(() =>
        {
            call();
            fighting -= 1;
        });
        Destroy(go, 2);
    }

    void UpdateScore()
    {
        scoreImg.gameObject.SetActive(true);
        // Example text: "3/10" for 3 of 10 fragments.
        scoreImg.GetComponentInChildren<Text>().text = fNum + "/" + mapConf.fragment;
    }


    /// <summary>
    /// Counts a collected fragment; points are added separately through AddScore(int).
    /// </summary>
    void AddScore()
    {
        fNum++;
        UpdateScore();
    }


    void AddNativeStarCoin()
    {
        NativeStarCoin++;
        UpdateNativeStarCoin();
    }

    void UpdateNativeStarCoin()
    {
    }


    void UpdateStep()
    {
        stepTxt.text = step.ToString();
    }

    /// <summary>
    /// num may be negative, and the result is not clamped.
    /// </summary>
    void AddStep(int num)
    {
        step += num;
        UpdateStep();
    }


    IEnumerator downElement(int id, int num, List<Vector2Int> fixedV, List<Vector2Int> allV,
        Func<Vector2Int, GameObject, GameObject, Transform, IEnumerator> eff, GameObject go,
        GameObject goDown, bool skip = false)
    {
        PersonalLog.Eric("num:" + num);
        // Takes a cell from fixedV when it has entries, without writing map or allV. Otherwise it
        // draws random cells that are not holes and not in allV, then marks the chosen cell with
        // id. The config must leave enough such cells, because the do-while keeps retrying until
        // it finds one.
        for (int i = 0; i < num; i++)
        {
            Vector2Int v;
            if (fixedV.Count > 0)
            {
                v = fixedV[UnityEngine.Random.Range(0, fixedV.Count)];
                fixedV.Remove(v);
            }
            else
            {
                do
                {
                    v = new Vector2Int(UnityEngine.Random.Range(0, column), UnityEngine.Random.Range(0, row));
                } while (allV.Contains(v) || map[v.x, v.y].block == 0);

                allV.Add(v);
                map[v.x, v.y].block = id;
            }


            // All drops except the last start at once; the last is awaited unless skip is set.
            // Fragments pass (-1, -1), so DownObj sends them to a fixed point and their cell is
            // not shown.
            if (i == num - 1 && !skip)
            {
                yield return eff(
                    id == 2 ? new Vector2Int(-1, -1) : v
                    , go, goDown, scoreImg.transform);
            }
            else
            {
                StartCoroutine(eff(
                    id == 2 ? new Vector2Int(-1, -1) : v
                    , go, goDown, scoreImg.transform));
            }
        }
    }

    private IEnumerator DownObj(Vector2Int v, GameObject go, GameObject goDown, Transform from)
    {
        PersonalLog.Eric("DownObjV:" + v);
        // sgo is a child of this panel, not of mapTr, so mapTr's offset is added to the cell
        // position. x = -1 selects the fixed spot (0, -200).
        Vector3 tPos = v.x == -1 ? new Vector3(0, -200) : GetVector3(v) + mapTr.localPosition;
        bool ok = false;
        GameObject sgo = GameObjectExtern.Copy(go, transform);
        sgo.transform.position = from.position;
        var sk = sgo.GetComponent<SkeletonGraphic>();
        // With a Spine graphic the move starts on an "appear" animation event; without one, it
        // starts after 0.5 s. Both paths set ok when the tween completes.
        if (sk != null)
        {
            sk.AnimationState.SetAnimation(0, "appear", false);
            sk.AnimationState.Event += delegate(TrackEntry m, Event e)
            {
                sk.transform.DOLocalMove(tPos, 0.5f).OnComplete(() => { ok = true; });
            };
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            sgo.transform.DOLocalMove(tPos, 0.5f).OnComplete(() => { ok = true; });
        }

        while (!ok)
        {
            yield return 0;
        }

        GameObject godown = GameObjectExtern.Copy(goDown, transform);
        godown.transform.localPosition = tPos;
        Destroy(sgo);
        Destroy(godown, 1);
        SoundMain.instance.Play(yinxiao_spliuru);
        // Shakes the stones in the 3x3 block around the landing cell, each starting at a random
        // point in the clip.
        DoMapGoRange(v, mgo =>
        {
            mgo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shake", false).AnimationStart =
                UnityEngine.Random.Range(0f, 0.2f);
        });
    }


    /// <summary>
    /// Covers the 3x3 block including v itself. DoMapGo skips cells with no stone, so holes and
    /// off-board cells are ignored.
    /// </summary>
    private void DoMapGoRange(Vector2Int v, Action<GameObject> call)
    {
        DoMapGo(v + new Vector2Int(1, 1), call);
        DoMapGo(v + new Vector2Int(1, 0), call);
        DoMapGo(v + new Vector2Int(1, -1), call);

        DoMapGo(v + new Vector2Int(0, 1), call);
        DoMapGo(v + new Vector2Int(0, 0), call);
        DoMapGo(v + new Vector2Int(0, -1), call);

        DoMapGo(v + new Vector2Int(-1, 1), call);
        DoMapGo(v + new Vector2Int(-1, 0), call);
        DoMapGo(v + new Vector2Int(-1, -1), call);
    }

    private void DoMapGo(Vector2Int v, Action<GameObject> call)
    {
        if (mapGoDir.ContainsKey(v))
        {
            call(mapGoDir[v].go);
        }
    }

    /// <summary>
    /// Counts fragments (block 2) in the 3x3 block including v itself, with off-board cells
    /// counting 0, so the result runs from 0 to 9. Example: v holds a fragment and one neighbour
    /// does too, giving 2. The number is used as a skin name.
    /// </summary>
    private int GetNumRange(Vector2Int v)
    {
        int rt = 0;

        rt += GetNum(v + new Vector2Int(1, 1));
        rt += GetNum(v + new Vector2Int(1, 0));
        rt += GetNum(v + new Vector2Int(1, -1));

        rt += GetNum(v + new Vector2Int(0, 1));
        rt += GetNum(v + new Vector2Int(0, 0));
        rt += GetNum(v + new Vector2Int(0, -1));

        rt += GetNum(v + new Vector2Int(-1, 1));
        rt += GetNum(v + new Vector2Int(-1, 0));
        rt += GetNum(v + new Vector2Int(-1, -1));

        return rt;
    }

    private int GetNum(Vector2Int v)
    {
        if (v.x < 0 || v.x >= column || v.y < 0 || v.y >= row)
        {
            return 0;
        }

        return map[v.x, v.y].block == 2 ? 1 : 0;
    }

    private float RealScore;

    /// <summary>
    /// A running animation is stopped, its fighting increment is undone because it will never reach
    /// its own decrement, and the shown score jumps to RealScore. The new animation then counts
    /// from there up to the new RealScore.
    /// </summary>
    private void AddScore(int num)
    {
        if (_ScoreAnim != null)
        {
            StopCoroutine(_ScoreAnim);
            fighting--;
            score = RealScore;
        }

        _ScoreAnim = ScoreAnim(num);
        RealScore += num;
        StartCoroutine(_ScoreAnim);
    }

    private IEnumerator _ScoreAnim;

    /// <summary>
    /// Raises the shown score by num in about one second, because each frame adds deltaTime * num
    /// and stops once num has been added.
    /// </summary>
    private IEnumerator ScoreAnim(int num)
    {
        fighting += 1;

        float temp = score;
        float tim = 0;
        while (tim < num)
        {
            float v = Mathf.Min(Time.deltaTime * num, num - tim);
            tim += v;
            score += v;
            int id = 5;
            float p = 0;
            // Finds the first threshold above the score and the fraction reached within that band.
            // Example: thresholds {10, 20, 30, 40, 50} and score 25 give id 2 and p 0.5, so the
            // fill is 2.5 / 5 = 0.5 with two stars lit. Above every threshold, id stays 5 and the
            // bar is full.
            for (int i = 0; i < mapConf.score.Length; i++)
            {
                int m = mapConf.score[i];
                if (score < m)
                {
                    id = i;
                    float tnum = i == 0 ? 0 : mapConf.score[i - 1];
                    p = (score - tnum) / (m - tnum);
                    break;
                }
            }

            barImg.fillAmount = (id + p) / 5f;

            // Stars below id are lit, and a star that turns on this frame plays its own sound.
            for (int i = 0; i < 5; i++)
            {
                bool tb = i < id;
                if (!starGos[i].activeSelf & tb)
                {
                    //新生成了星星
                    switch (i)
                    {
                        case 0:
                            SoundMain.instance.Play(yinxiao_xingxing1);
                            break;
                        case 1:
                            SoundMain.instance.Play(yinxiao_xingxing2);
                            break;
                        case 2:
                            SoundMain.instance.Play(yinxiao_xingxing3);
                            break;
                        case 3:
                            SoundMain.instance.Play(yinxiao_xingxing4);
                            break;
                        case 4:
                            SoundMain.instance.Play(yinxiao_xingxing5);
                            break;
                    }
                }

                starGos[i].SetActive(tb);
            }

            yield return 0;
        }

        PersonalLog.Eric("score:" + score + "   num:" + num + "    temp:" + temp);
        // Snapping to temp + num removes the float drift left by the per-frame steps.
        score = temp + num;
        int eid = 5;
        float ep = 0;
        for (int i = 0; i < mapConf.score.Length; i++)
        {
            int m = mapConf.score[i];
            if (score < m)
            {
                eid = i;
                float tnum = i == 0 ? 0 : mapConf.score[i - 1];
                ep = (score - tnum) / (m - tnum);
                break;
            }
        }

        barImg.fillAmount = (eid + ep) / 5f;

        for (int i = 0; i < 5; i++)
        {
            bool b = i < eid;

            if (!starGos[i].activeSelf & b)
            {
                switch (i)
                {
                    case 0:
                        SoundMain.instance.Play(yinxiao_xingxing1);
                        break;
                    case 1:
                        SoundMain.instance.Play(yinxiao_xingxing2);
                        break;
                    case 2:
                        SoundMain.instance.Play(yinxiao_xingxing3);
                        break;
                    case 3:
                        SoundMain.instance.Play(yinxiao_xingxing4);
                        break;
                    case 4:
                        SoundMain.instance.Play(yinxiao_xingxing5);
                        break;
                }
            }

            starGos[i].SetActive(b);
        }

        PersonalLog.Eric("score:" + score);
        fighting -= 1;
        _ScoreAnim = null;
    }


    /// <summary>
    /// Collects every cell holding elementType in column-major order, then removes random entries
    /// until at most num remain. With fewer matches than num, all of them are returned.
    /// </summary>
    private List<Vector2Int> GetElements(int elementType, int num)
    {
        List<Vector2Int> rt = new List<Vector2Int>();
        for (int i = 0; i < column; i++)
        {
            for (int j = 0; j < row; j++)
            {
                if (map[i, j].block == elementType)
                {
                    rt.Add(new Vector2Int(i, j));
                }
            }
        }

        while (rt.Count > num)
        {
            int range = UnityEngine.Random.Range(0, rt.Count);
            PersonalLog.Eric("                   ||||||||||||||||||||||                       range:  " + range +
                             "     " + rt.Count);
            rt.RemoveAt(range);
        }

        return rt;
    }


    /// <summary>
    /// Once the hinted stone has been destroyed, Unity's != null reports false, so this returns
    /// false again.
    /// </summary>
    public bool hasTips()
    {
        if (searchGo != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks a random unopened fragment cell and plays "tips" on its stone, then queues 100 more
    /// plays, each 3 s after the previous one. At least one fragment must still be hidden, since
    /// the pick indexes the list directly.
    /// </summary>
    public void OnConsumeCoinTips()
    {
        SoundMain.instance.Play(yinxiao_xhdianji);
        List<Vector2Int> rt = new List<Vector2Int>();
        for (int i = 0; i < column; i++)
        {
            for (int j = 0; j < row; j++)
            {
                if (map[i, j].block == 2)
                {
                    rt.Add(new Vector2Int(i, j));
                }
            }
        }

        searchGo = mapGoDir[rt[UnityEngine.Random.Range(0, rt.Count)]].go;
        SkeletonGraphic xsk = searchGo.GetComponent<SkeletonGraphic>();
        xsk.AnimationState.SetAnimation(0, "tips", false);
        for (int i = 0; i < 100; i++)
        {
            xsk.AnimationState.AddAnimation(0, "tips", false, 3);
        }

        QuestMain.Do(QuestMain.QuestTarget.Search, 1);
    }

    /// <summary>
    /// Returns the stone of the first unopened fragment in column-major order, or null if none is
    /// left.
    /// </summary>
    public Transform GetKeyPosition()
    {
        for (int i = 0; i < column; i++)
        {
            for (int j = 0; j < row; j++)
            {
                if (map[i, j].block == 2)
                {
                    return mapGoDir[new Vector2Int(i, j)].go.transform;
                }
            }
        }

        return null;
    }
}
