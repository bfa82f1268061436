/*
 * Streams a tile map around the device's position and drives the camera views of the map and the
 * room scene. Once StartUp is called, UpdateGPS keeps feeding fixes into the static location, and
 * each frame Update runs RequestData, RefreshBlocks and CameraTouch in that order. RequestData
 * creates or shows the blocks in range and sends a worker thread to fetch their records, which the
 * thread queues on each Block. RefreshBlocks then turns queued records into region, road and
 * building meshes on the main thread within a time budget. The starry-sky coroutines animate the
 * room camera between the room and the sky panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using DG.Tweening;
using LitJson;
using UnityEngine;

public class MapMain : MonoBehaviour
{
    [SerializeField] private GameObject Room;
    public GameObject creatRoom;

    public static MapMain instance;

    /// <summary>
    /// Set from the first GPS fix; GetMapPosition and each Block place things relative to it, so it
    /// is the world zero of the map.
    /// </summary>
    private static VectorD             origin;            // 显示区域原点
    private static VectorD             location;          // 玩家坐标
    private        float               cameraD;           // 摄像机缩放距离
    /// <summary>
    /// Keyed by block coordinate and shared with the loader thread, which enqueues records into the
    /// Block values under a lock on this dictionary.
    /// </summary>
    private        Dictionary<Vector2Int, Block> blocks = new Dictionary<Vector2Int, Block>();

    /// <summary>
    /// Stays false until StartUp, so Update does no map work before then.
    /// </summary>
    private bool running;


    public string     siteName;
    public GameObject[] coreTemplates;

    public Material waterM;   // 海水材质
    public Material greenM;   // 绿区材质
    public Material roadbM;   // 道路边缘材质
    public Material roadM;    // 道路主体材质
    public Material buildingM; // 建筑材质
    public Transform      mapTr;     // 地图父节点

    // 拾取物ID
    public int tbox1;
    public int tbox2;
    public int tbox3;
    public int tbox4;
    public int tbox5;
    // NPC ID
    public int npc1;
    public int npc2;
    public int npc3;
    public int yuanzh;

    private bool updating;
    private bool campaignsEmpty;
    private bool isOpenGPSHint;


    private Vector2 gps = new Vector2(121, 30);
    /// <summary>
    /// 获取GPS
    /// </summary>
    public static void GetGPS(Action<VectorD> call)
    {
        // The callback may never run: GetGps can end without a fix when location is off or fails.
        instance.StartCoroutine(instance.GetGps(call));
    }

    public static void GetGPS_Lua(LuaInterface.LuaFunction call)
    {
        // Hands the fix to Lua as two doubles, latitude first.
        instance.StartCoroutine(instance.GetGps(o => { call.Call<double, double>(o.Lat, o.Lon); }));
    }

    // 摄像机角度
    private float cameraF = -Mathf.PI / 2;
    private Transform m_MapPlayer;
    private Transform m_MapCameraTran;
    private Camera m_RoomCamera;
    private HomeLandControl m_HomeLandControl;

    /// <summary>
    /// The lazily found transforms below are cached after the first lookup by child path, so
    /// renaming those children in the scene breaks these getters.
    /// </summary>
    public Transform M_MapPlayer
    {
        get {
            if (m_MapPlayer == null)
            {
                m_MapPlayer = transform.Find("map/Player");
            }
            return m_MapPlayer;
        }
    }
    public Transform M_MapCameraTran
    {
        get
        {
            if (m_MapCameraTran == null)
            {
                m_MapCameraTran = transform.Find("map/Player/camera");
            }
            return m_MapCameraTran;
        }
    }
    public Camera M_RoomCamera
    {
        get {
            if (m_RoomCamera == null)
            {
                m_RoomCamera = transform.Find("Room/camera").GetComponent<Camera>();
            }
            return m_RoomCamera;
        }
    }

    public void ResetRoomParam()
    {
        if (m_HomeLandControl == null)
        {
            m_HomeLandControl = transform.Find("Room").GetComponent<HomeLandControl>();
        }
        m_HomeLandControl.Reset();
    }

    // 战斗地点判定距离
    public static float TouchDistance = 40;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Must be called before Update does any map work. Each call starts another UpdateGPS loop.
    /// </summary>
    public void StartUp()
    {
        running = true;
        StartCoroutine(UpdateGPS()); 
    }

    private void Update()
    {
        if (!running) return;

        RequestData();
        RefreshBlocks();
        CameraTouch();
    }

    private void UpdatePlayer()
    {
        // While the room is shown the marker is left where it is, but location still changes.
        if (!Room.activeSelf)
            M_MapPlayer.position = GetMapPosition(location);
    }

    public double GetLat()
    {
        return location.Lat;
    }
    public double GetLng()
    {
        return location.Lon;
    }

    public void ResetCameraDF()
    {
        cameraF = -Mathf.PI / 2;
        cameraD = 0;
    }

    /// <summary>
    /// xf is the camera pitch in radians and d its distance. The position is orbited around the
    /// player by cameraF. At cameraD 0 and cameraF -π/2, xf is 0.1745 and d is 0.3, giving position
    /// (0, 0.152, -0.295) and angles (10°, 0°).
    /// </summary>
    private Vector3[] GetPositionAndAngles(float xf, float d)
    {
        Vector3[] result = new Vector3[2];
        float     t      = Mathf.Sin(xf) * d;
        float     x      = Mathf.Cos(xf) * d;
        result[0] = new Vector3(Mathf.Cos(cameraF) * x, t + 0.1f, Mathf.Sin(cameraF) * x);
        result[1] = new Vector3(xf * Mathf.Rad2Deg, (-Mathf.PI / 2 - cameraF) * Mathf.Rad2Deg);
        return result;
    }
    /// <summary>
    /// The novice and editor branches return the fixed gps vector at once. On a device the result
    /// goes through VectorD.wgs2GCJ with longitude before latitude.
    /// </summary>
    private IEnumerator GetGps(Action<VectorD> call)
    {

        // 如果是新手引导 直接返回默认GPS
        if (NoviceApproachManager.IsNovice) {
            call.Invoke(new VectorD(gps.x, gps.y));
        }
        else if (Application.isEditor)
        {
            call.Invoke(new VectorD(gps.x, gps.y));
        }
        else
        {
            if (!Input.location.isEnabledByUser)
            {
                // When the user has location off, the hint is shown at most once at a time. The
                // coroutine waits up to 6 seconds for it to close, then ends without calling back.
                Input.location.Start(10f, 10f);
                if (!isOpenGPSHint)
                {
                    isOpenGPSHint = true;
                    UIMain.ShowBox(TranslateNMain.T("DATAMAIN_10"), () => {
                            isOpenGPSHint = false;
                    }, null);
                }
                int maxWaitTime = 6;
                while(isOpenGPSHint && maxWaitTime > 0)
                {
                    yield return new WaitForSeconds(1);
                    maxWaitTime--;
                }
                yield break;
            }

            if (Input.location.status == LocationServiceStatus.Stopped)
            {
                // Initialisation is given up to 20 one-second waits. On Failed the coroutine stops
                // here, before the error log and hint below.
                Input.location.Start(10, 10);
                int maxWaitTime = 20;
                while(Input.location.status == LocationServiceStatus.Initializing && maxWaitTime > 0)
                {
                    yield return new WaitForSeconds(1);
                    maxWaitTime--;
                }
                if(Input.location.status == LocationServiceStatus.Failed)
                {
                    yield break;
                }
            }

            if (Input.location.status == LocationServiceStatus.Running)
            {
                UnityEngine.LocationInfo data = Input.location.lastData;
                call.Invoke(VectorD.wgs2GCJ(data.longitude, data.latitude));
            } else
            {
                LogManager.DebugLogError("   error Input.location.status:" + Input.location.status);
                if (!isOpenGPSHint && Input.location.status == LocationServiceStatus.Failed)
                {
                    isOpenGPSHint = true;
                    UIMain.ShowBox(TranslateNMain.T("DATAMAIN_10"), () => {
                        isOpenGPSHint = false;
                    }, null);
                }
            }
          
        }
    }
    /// <summary>
    /// Loops for the life of the component. Each pass waits for GetGps to finish, then one frame,
    /// so fixes are requested about as fast as they complete.
    /// </summary>
    private IEnumerator UpdateGPS()
    {
        while (true)
        {
            yield return GetGps(delegate (VectorD l)
            {
                // An X of exactly 0 is taken as "no origin yet". The first fix fixes the map's
                // zero point, and later fixes only move location.
                if (origin.X == 0)
                {
                    origin = l;
                    location = l;
                }

                location = l;

                UpdatePlayer();
            });

            yield return null;
        }
    }


    // 拖动相机
    public void DragCamera(Vector2 start, Vector2 to)
    {
        // Angles are measured around the player's screen position. A drag that turns 90°
        // counterclockwise around it gives SignedAngle +90 and lowers cameraF by π/2.
        Vector2 p = Camera.main.WorldToScreenPoint(M_MapPlayer.position);
        start -= p;
        to    -= p;
        cameraF -= Vector2.SignedAngle(start, to) * Mathf.Deg2Rad;
        UpdateCamera();
    }
    // 移动
    private void Move(float f)
    {

        // Steps are one location unit per second, taken relative to the camera heading. With
        // cameraF at -π/2, W lowers Y by deltaTime, which raises the map z in GetMapPosition.
        location.X -= Mathf.Cos(f - cameraF) * Time.deltaTime;
        location.Y -= Mathf.Sin(f - cameraF) * Time.deltaTime;
        UpdatePlayer();
    }

    private void CameraTouch()
    {
        // 仅用于临时PC测试
        if (Input.GetKey(KeyCode.W)) Move(0);
        if (Input.GetKey(KeyCode.S)) Move(Mathf.PI);
        if (Input.GetKey(KeyCode.A)) Move(-Mathf.PI / 2);
        if (Input.GetKey(KeyCode.D)) Move(Mathf.PI / 2);

        if (Input.GetKey(KeyCode.R)) ScaleCamera(Time.deltaTime * 1000);
        if (Input.GetKey(KeyCode.F)) ScaleCamera(-Time.deltaTime * 1000);

        // Pinch zoom uses the change in finger spacing between frames. If the spacing grows from
        // 300 to 320 px, ScaleCamera(-20) lowers cameraD by 0.02. A 0 in scaleDis marks the first
        // frame of a pinch, so nothing jumps.
        if (Input.touchCount == 2 && transform.Find("map").gameObject.activeSelf)
        {
            float d = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            if (scaleDis != 0 && !NoviceApproachManager.IsNovice)
            {
                ScaleCamera(scaleDis - d);
            }

            scaleDis = d;
        }
        else
        {
            scaleDis = 0;
        }
    }
    /// <summary>
    /// Finger spacing from the previous frame. It is 0 when fewer or more than two touches are
    /// active.
    /// </summary>
    private float scaleDis;
    private void ScaleCamera(float d)
    {
        // cameraD stays within 0..1; 1000 units of input cover the full range.
        cameraD = Mathf.Clamp(cameraD + d / 1000, 0, 1);

        UpdateCamera();
    }

    private void UpdateCamera()
    {
        if (Room.activeSelf) return;
        // Lerps pitch from 10° to 60° (in radians) and distance from 0.3 to 1.5 as cameraD goes
        // from 0 to 1.
        Vector3[] v = GetPositionAndAngles(Mathf.Lerp(0.17453294f, 1.0471976f, cameraD),
                                           Mathf.Lerp(0.3f, 1.5f, cameraD));
        M_MapCameraTran.localPosition = v[0];
        M_MapCameraTran.eulerAngles = v[1];
    }

    public Vector3 GetMapPosition(VectorD l)
    {
        // Takes X to x and reversed Y to z with a +1 offset. Origin (100,50) and point (101,49)
        // give (1, 0, 2).
        return new Vector3((float)(l.X - origin.X), 0, (float)(origin.Y - l.Y) + 1);
    }

    private void RequestData()
    {
        // Starts with every known block. Those found in range are removed, and the remainder are
        // hidden, not destroyed.
        List<Block> actives = new List<Block>(this.blocks.Values);
        foreach (Vector2Int b in location.GetRangePoint(6))
        {
            if (!blocks.ContainsKey(b))
                lock (blocks) blocks.Add(b, new Block(b));
            else
            {
                blocks[b].tr.gameObject.SetActive(true);
                actives.Remove(blocks[b]);
            }
        }

        foreach (Block b in actives)
        {
            b.tr.gameObject.SetActive(false);
        }


        List<Vector2Int> loads = new List<Vector2Int>();
        foreach (Block b in blocks.Values)
        {
            // A null queue means never requested. The empty queue set here marks the block as in
            // flight so later frames skip it.
            if (b.data == null)
            {
                loads.Add(b.pos);
                b.data = new Queue();
            }
        }

        if (loads.Count == 0) return;
        // The request runs on a new thread so the HTTP wait does not stall the frame.
        new Thread(() =>
        {
            string[] blocks = new string[loads.Count];
            for (int i = 0; i < loads.Count; i++)
            {
                int x = loads[i].x;
                int y = loads[i].y;
                int highMask = 130560;
                int lowMask = 511;
                // Each tile id starts with 17 and builds its two numbers by mixing masked bits of
                // x and y. The ids are joined with ';' into the t parameter.
                blocks[i] = string.Format("17,{0},{1}", x & highMask | y & lowMask, y & highMask | x & lowMask);
            }

            string path = LuaFramework.Util.GetMapPath() + "?mapType=normal&v=3&style=5&flds=region,road,building&t=" +
                 string.Join(";", blocks);
            LogManager.DebugLog("....path:" + path);
            try
            {
                RequestMapData(path);
            }
            catch (Exception e)
            {
                // After a pause, the blocks that got nothing are marked unrequested again, so a
                // later frame requests them anew.
                Thread.Sleep(1000);
                lock (this.blocks)
                    foreach (Vector2Int l in loads)
                        if (this.blocks[l].data.Count == 0) this.blocks[l].data = null;
                LogManager.DebugLogError(e);
            }

        }).Start();
    }

    /// <summary>
    /// 网络请求
    /// </summary>
    /// <param name="path"></param>
    private void RequestMapData(string path)
    {
        // The body is split on '|' and the segment before the first '|' is ignored. Each later
        // non-empty segment is a JSON array whose first element is a '-'-separated key. Parts 1
        // and 2 of that key name the block, and part 3, read in Decode, names the layer.
        HttpWebRequest request = WebRequest.Create(path) as HttpWebRequest;
        request.Method = "GET";
        using StreamReader stream = new StreamReader(request.GetResponse().GetResponseStream());
        // The response length in bytes is compared with the byte length of the decoded text; on
        // mismatch the request is retried recursively with no limit on attempts.
        long length = request.GetResponse().ContentLength;
        string strdata = stream.ReadToEnd();
        LogManager.DebugLogError("strdata" + strdata.Length);
        if (length != stream.CurrentEncoding.GetByteCount(strdata))
        {
            request.GetResponse().Close();
            stream.Close();
            RequestMapData(path);
            return;
        }
        string[] datas = strdata.Split('|'); 

        for (int i = 1; i < datas.Length; i++)
        {
            string record = datas[i];
            if (record == "") continue;
            JsonData recordJson = JsonMapper.ToObject(record);
            // Records with a single element hold only the key and carry no features, so they are
            // dropped.
            if (recordJson.Count != 1)
            {
                string[] strs = recordJson[0].ToString().Split('-');
                int x = int.Parse(strs[1]);
                int y = int.Parse(strs[2]);
                Vector2Int block = new Vector2Int(x, y);
                // This runs on the worker thread while the main thread reads the same queues in
                // RefreshBlocks, so both hold the blocks lock.
                lock (blocks) blocks[block].data.Enqueue(record);
            }
        }
        request.GetResponse().Close();
        stream.Close();
    }

    /// <summary>
    /// The 1/30-second budget is checked only before a block starts decoding. Each Decode drains
    /// its whole queue, so one frame can run over the budget.
    /// </summary>
    private void RefreshBlocks()
    {
        float endTime = Time.realtimeSinceStartup + 1 / 30f;
        lock (blocks)
        foreach (Block b in blocks.Values)
        {
            if (b.data != null && b.data.Count > 0 && Time.realtimeSinceStartup < endTime)
                b.Decode();
        }
    }

    /// <summary>
    /// Holds the GameObject of one map tile and the queue of undecoded JSON records that the loader
    /// thread fills for it.
    /// </summary>
    private class Block
    {
        private const float UV1                                 = 0.125f;
        private const float UV2                                 = 0.375f;
        private const float UV3                                 = 0.625f;
        private const float UV4                                 = 0.875f;

        /// <summary>
        /// These static tables are built the first time Block is used and read MapMain.instance
        /// then. Awake must therefore have run, with the materials assigned.
        /// </summary>
        private static Dictionary<string, Material> regions = new Dictionary<string, Material>()
        {
            {"regions:green", MapMain.instance.greenM},
            {"water", MapMain.instance.waterM},
        };

        /// <summary>
        /// Road widths are passed to MeshUtil.Vector2Roads, keyed by the feature type string.
        /// </summary>
        private static Dictionary<string, float> roads = new Dictionary<string, float>()
        {
            {"roads:nationalRoad", 0.0015f},
            {"roads:provincialRoad", 0.0135f},
            {"roads:ringRoad", 0.012f},
            {"roads:highWay", 0.012f},
            {"roads:secondaryRoad", 0.01f},
            {"roads:levelThreeRoad", 0.0075f},
            {"roads:levelFourRoad", 0.005f},
            {"roads:roadsBeingBuilt", 0.005f},
            {"roads:railway", 0.01f},
            {"roads:highSpeedRailway", 0.01f},
        };

        public Queue  data; 
        public Vector2Int  pos; // 块位置
        public Transform tr;

        public Block(Vector2Int v)
        {
            pos = v;
            tr = new GameObject(v.ToString()).transform;
            tr.SetParent(instance.mapTr, false);
            // Blocks are laid out in the mapTr x/y plane with y reversed, one unit per block from
            // the origin.
            var p = new Vector3((float)(v.x - origin.X), (float)(v.y - origin.Y));
            p.y = -p.y;
            tr.localPosition = p;
        }

        /// <summary>
        /// Each feature is record[i] from index 1. Its element 0 is a list of encoded shapes and
        /// element 3 is its type, which also gives the building height. Each shape becomes one mesh
        /// per layer.
        /// </summary>
        public void Decode()
        {
            string s = "ASDFGHJKLQWERTYUIO!sdfghjkleiu3~yr5-P&mq9`%zCN*b=8@^xpVM";
            // Only the first 27 characters serve as digits.
            s = s.Substring(0, 27);
            while (data.Count > 0)
            {
                JsonData record = JsonMapper.ToObject(data.Dequeue() as string);
                string layer  = record[0].ToString().Split('-')[3];
                for (int i = 1; i < record.Count; i++)
                {
                    JsonData feature = record[i];
                    string type = feature[3].ToString();
                    // Regions and roads whose type has no entry in the lookup tables are skipped
                    // here, because CreateRegion and CreateRoads index those tables directly.
                    switch(layer)
                    {
                        case "region":
                            if (!regions.ContainsKey(type)) continue;
                            break;
                        case "road":
                            if (!roads.ContainsKey(type)) continue;
                            break;
                    }

                    for (int x = 0; x < feature[0].Count; x++)
                    {
                        string encoded = feature[0][x].ToString();
                        List<Vector2> points = new List<Vector2>();
                        for (int d = 0; d < encoded.Length; d += 4)
                        {
                            // Four characters make one point, as two base-27 pairs each offset by
                            // 333 and scaled by 1/256, with y flipped. Digit indices (12,9,12,9)
                            // give (0, 1). A character outside the digits has index -1.
                            points.Add(new Vector2(s.IndexOf(encoded[d]) * 27 + s.IndexOf(encoded[d + 1]) - 333,
                                                   256 - (s.IndexOf(encoded[d + 2]) * 27 + s.IndexOf(encoded[d + 3]) - 333)) /
                                       256);
                        }

                        switch (layer)
                        {
                            case "region" :
                                CreateRegion(points, tr, type, 0);
                                break;
                            case "road":
                                CreateRoads(points, tr, type, 0.0001f);
                                break;
                            case "building":
                                CreateBuilding(points, tr, type, 0.0003f, (int)feature[3]);
                                break;
                        }
                    }
                }
            }
        }


        // 生成一个地方的轮廓
        public void CreateRegion(List<Vector2> data, Transform tr, string type, float h)
        {
            // Flat polygon at depth h, coloured from the regions table.
            Mesh m = MeshUtil.Vector2Polygon(data);
            GameObject go = new GameObject(type);
            go.transform.SetParent(tr, false);
            go.transform.localPosition += Vector3.back * h;
            go.AddComponent<MeshFilter>().mesh = m;
            go.AddComponent<MeshRenderer>().material = regions[type];
        }

        // 生成道路
        public void CreateRoads(List<Vector2> data, Transform tr, string type, float h)
        {
            // MeshUtil returns two meshes. Element 1 is drawn with the edge material at z -0.0001,
            // and element 0 with the body material 0.0001 further along -z.
            Mesh[] m = MeshUtil.Vector2Roads(data, roads[type]);
            GameObject go = new GameObject(type);
            go.transform.SetParent(tr, false);
            go.transform.localPosition += Vector3.back * h;
            go.AddComponent<MeshFilter>().mesh = m[1];
            go.AddComponent<MeshRenderer>().material = instance.roadbM;

            h += 0.0001f;
            GameObject bodyGo = new GameObject(type);
            bodyGo.transform.SetParent(tr, false);
            bodyGo.transform.localPosition += Vector3.back * h;
            bodyGo.AddComponent<MeshFilter>().mesh = m[0];
            bodyGo.AddComponent<MeshRenderer>().material = instance.roadM;
        }

        /// <summary>
        /// Cycles 1 to 10 through the buildings of this block, starting at 1 for the first, and is
        /// stored in MapBuilding.group.
        /// </summary>
        private int groupindex;

        public void CreateBuilding(List<Vector2> data, Transform tr, string type, float h, int height)
        {
            // A closed ring repeats its first point at the end, so the duplicate is dropped before
            // extrusion.
            if (data[0] == data[data.Count - 1]) data.RemoveAt(0);
            string id = "";
            // The name built here is the concatenated text of every point scaled by 256.
            data.ForEach(m =>
            {
                id += m * 256;
            });
            // The extrusion height is the feature value divided by 500, so 250 becomes 0.5.
            Mesh m2 = MeshUtil.Vector2Model(data, height / 500f);

            Vector3 c = Vector3.zero;
            foreach (Vector3 v in m2.vertices)
            {
                c+=v;
            }

            // Center is the plain average of mesh vertices, not an area centroid.
            c /= m2.vertices.Length;

            GameObject go = new GameObject(type + "," + id + "," + height);
            go.transform.SetParent(tr, false);
            go.transform.localPosition += Vector3.back * h;
            // Starts at zero scale, so the building stays invisible until something scales it up.
            go.transform.localScale = Vector3.zero;
            go.AddComponent<MeshFilter>().mesh = m2;
            go.AddComponent<MeshRenderer>().material = instance.buildingM;
            var mb = go.AddComponent<MapBuilding>();
            mb.center = c;
            groupindex = groupindex == 10 ? 1 : groupindex + 1;
            mb.group = groupindex;
        }
    }

    /// <summary>
    /// 进入星空
    /// </summary>
    public void LookAtStarrySky(bool cbg = false)
    {

        // Broadcasts MVC_ARROW_END through the Lua event manager before the zoom starts.
        LuaFramework.Util.CallMethod("EventManager", "Brocast", "MVC_ARROW_END");
        StartCoroutine(_LookAtStarrySky(cbg));
    }

    /// <summary>
    /// 离开星空
    /// </summary>
    public void LeaveStarrySky(GameObject skyPanel)
    {
        StartCoroutine(_LeaveStarrySky(skyPanel));
    }

    CameraChanageEffect _cameraChanageEffect;
    private CameraChanageEffect cameraChanageEffect
    {
        get
        {
            if (_cameraChanageEffect == null)
            {
                _cameraChanageEffect = M_RoomCamera.GetComponentInChildren<CameraChanageEffect>();
            }
            return _cameraChanageEffect;
        }
    }

    private IEnumerator _LookAtStarrySky(bool cbg)
    {
        // The blur stays off for 3 seconds before the zoom. Then each frame narrows the FOV by
        // 0.5°, tilts the camera up 0.3° and lifts it forward. From 72° that takes about 84 frames
        // before the clouds cover the switch to the sky UI.
        cameraChanageEffect.enabled = true;
        LuaFramework.Util.CallMethod("G.mapMain", "roomPetTurnRound");
        cameraChanageEffect.BlurAmount = 0;
        yield return new WaitForSeconds(3);
        cameraChanageEffect.BlurAmount = 0.9f;
        Camera c = M_RoomCamera;
        while (c.fieldOfView > 30)
        {
            c.fieldOfView -= 0.5f;
            c.transform.Rotate(Vector3.right, -0.3f);
            c.transform.position += (Vector3.up + Vector3.forward) * Time.deltaTime;
            yield return 0;
        }
        UIMain.CloudIn();
        yield return new WaitForSeconds(1);
        c.fieldOfView = 30;
        LuaFramework.Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "starrySky", cbg);
        UIMain.CloudOut();
        cameraChanageEffect.enabled = false;
    }

    private IEnumerator _LeaveStarrySky(GameObject skyPanel)
    {
        UIMain.CloudIn();
        cameraChanageEffect.enabled = true;
        Camera c = M_RoomCamera;
        // Widens the FOV 1° and tilts 1° per frame until it reaches the room value. The camera
        // pose is then set to fixed values and ResetRoomParam puts the room controls back.
        while (c.fieldOfView < 72.17012f)
        {
            c.fieldOfView += 1;
            c.transform.Rotate(Vector3.right, 1f);
            yield return 0;
        }
        if (skyPanel != null)
        {
            UIMain.ClosePanel(skyPanel);
        }
        //暂时写死
        cameraChanageEffect.transform.localPosition = new Vector3(0, .15f, -0.366f);
        cameraChanageEffect.transform.localRotation = Quaternion.Euler(9.854f, 0, 0);
        UIMain.CloudOut();
        cameraChanageEffect.enabled = false;
        // Needs the "Room" child to carry HomeLandControl; the component is looked up once and
        // cached.
        ResetRoomParam();
    }
}
