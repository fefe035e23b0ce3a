/*
 * Lays out a 30 by 30 isometric board and plays the staged intro that builds it. LoadMap drops the
 * background and building layer, and LoadBuild drops buildings one by one. LoadRoad spawns road
 * tiles from GridsModel and records their order in mockPath. LoadPlayer spawns the player with
 * that path and reskins the tiles. UnitData holds each cell's world position, road object, event
 * id and grid id; it is filled by InitData in Start and by LoadRoad. Each step calls Continue(-1)
 * when its tweens finish, and LoadRoad must run before LoadPlayer, ChangeRoadImg and PlayGridAnim.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour, IMonoSingleton
{
    //地图下标
    private const int row = 30;
    private const int column = 30;
    //地砖
    public Sprite[] spRoad=new Sprite[6];
    /// <summary>
    /// Both grids are indexed [x, y] by logical cell coordinates in 0..29.
    /// </summary>
    private MapData[,] mapData = new MapData[row, column];
    private UnitData[,] unitData = new UnitData[row, column];
    private List<RoadImgData> pathList = new List<RoadImgData>();
    //地砖生成时间间隔
    private const float AnimTime = 0.1f;
    //相邻两块地砖中心点与顶点的距离
    private float spaceX;
    private float spaceY;
    /// <summary>
    /// Logical cell where LoadPlayer drops the player.
    /// </summary>
    private Vector2Int startLogicPos = new Vector2Int(0, 18);
    /// <summary>
    /// Next path index ActionGridAnim reveals; starting at 1 leaves path entry 0 out of the reveal.
    /// </summary>
    private int gridIndex = 1;
    /// <summary>
    /// Next building number to drop; it persists between LoadBuild calls, so a repeat call
    /// continues after the last building.
    /// </summary>
    private int loadBuildCount = 1;
    private int diceNum;
    private float delay;
    //预制物体
    private GameObject pfbRoad;
    private GameObject pfbPlayer;
    private GameObject player;
    private GameObject pfbAppear;
    public GameObject view;
    private Vector2Int[] mockPath;
    public static MapController Instance => QMonoSingleton<MapController>.Instance;
    public void OnSingletonInit()
    {
        
    }

    public MapData[,] MapData
    {
        get
        {
            return mapData;
        }
    }
    public UnitData[,] UnitData
    {
        get
        {
            return unitData;
        }
    }
    public Vector2Int[] MockPath
    {
        get
        {
            return mockPath;
        }
    }

    private struct RoadImgData
    {
        public Vector2Int pos;
        public int eventId;
        public RoadImgData(Vector2Int pos, int eventId)
        {
            this.pos = pos;
            this.eventId = eventId;
        }
    }
    void Awake()
    {
        pfbPlayer = Resources.Load<GameObject>("Prefabs/pfb_player");
        pfbRoad = Resources.Load<GameObject>("Prefabs/pfb_road");
        pfbAppear = Resources.Load<GameObject>("Prefabs/pfb_appear");
    }
    // Start is called before the first frame update
    void Start()
    {
        // Half the tile cell size; InitData steps by these amounts per logical cell.
        spaceX = transform.Find("tile_grid").GetComponent<Grid>().cellSize.x / 2;
        spaceY = transform.Find("tile_grid").GetComponent<Grid>().cellSize.y / 2;
        InitData();
        SetBuildZ();
    }
    private void SetBuildZ()
    {
        for (int i = 0; i < transform.Find("map_build_p").childCount; i++)
        {
            Transform buildp = transform.Find("map_build_p").GetChild(i);
            // Sets z to y plus the parent's z, so depth follows height on screen; LoadRoad applies
            // the same rule to road tiles.
            buildp.position = new Vector3(buildp.position.x, buildp.position.y, buildp.position.y+transform.Find("map_build_p").position.z);
        }
    }
    /// <summary>
    /// Grid numbers are 1-based: grid 1 maps to mockPath[0], so grid 0 is out of range.
    /// </summary>
    public Vector3 GetRealCoord(int grid)
    {
        int x=MockPath[grid - 1].x;
        int y = MockPath[grid - 1].y;
        return UnitData[x, y].pos;
    }
    public Vector2Int GetLogicCoord(int grid)
    {
        int x = MockPath[grid - 1].x;
        int y = MockPath[grid - 1].y;
        return new Vector2Int(x,y);
    }

    private void InitData()
    {
        //给点坐标初始化
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                //坐标转换
                Vector3 pos = new Vector3();
                // Isometric projection: x = (i - j + 1) * spaceX and y = (i + j + 1) * spaceY -
                // 1.75, e.g. cell (2,1) lands at x = 2 * spaceX and y = 4 * spaceY - 1.75.
                pos.x = (-j + i + 1) * spaceX +0f;
                pos.y = (j + i + 1) * spaceY - 1.75f;
                UnitData[i, j].pos = pos;
            }
        }
    }

    public void LoadMap()
    {
        // Resets the gap between building drops that LoadBuild shrinks.
        delay = 0.2f;
        Transform bg = transform.Find("sp_bg");
        Transform builds = transform.Find("map_build_p");
        //建筑背景放置
        builds.position = new Vector3(builds.position.x, builds.position.y + 10, builds.position.z);
        builds.transform.DOMove(new Vector3(0f, 0f, builds.position.z), 0.6f);
        //背景放置
        bg.position = new Vector3(bg.position.x, bg.position.y + 10, bg.position.z);
        // Continue(-1) waits for the background tween, which runs alongside the building layer's
        // tween.
        bg.transform.DOMove(new Vector3(1.47f, 0.87f, bg.position.z), 0.6f).OnComplete(()=> this.Continue(-1));
    }
    /// <summary>
    /// Each building sp_build_N is raised 10 units, then activated and dropped at its scheduled
    /// time, with an appear effect destroyed when its Spine animation completes. The gap shrinks by
    /// 0.004 each time, so drops start at 0, 0.196 and 0.388 seconds.
    /// </summary>
    public void LoadBuild()
    {
        float nextCreate = 0;
        for (int i = loadBuildCount; i <= transform.Find("map_build").childCount; i++)
        {
           
            Transform build = transform.Find("map_build").Find($"sp_build_{loadBuildCount}");
            build.position = new Vector3(build.position.x, build.position.y + 10, build.position.z);
            this.Invoke(() => { 
                build.transform.DOMove(new Vector3(build.position.x, build.position.y - 10, build.position.z), AnimTime).OnComplete(()=> {
                    GameObject appear = GameObject.Instantiate(pfbAppear, new Vector3(build.position.x -0.02f, build.position.y-0.18f,2f), new Quaternion());
                    appear.GetComponent<SkeletonAnimation>().state.Complete += (Spine.TrackEntry a) => {
                        GameObject.Destroy(appear);
                    };
                }); 
                build.gameObject.SetActive(true); }, nextCreate);
            loadBuildCount++;
            delay -= 0.004f;
            nextCreate += delay;
            
        }
        // Continue(-1) is scheduled for the moment the last building starts to drop, not when it
        // lands.
        this.Invoke(() => { this.Continue(-1); }, nextCreate);
    }
    /// <summary>
    /// Spawns the player 10 units above its cell at z = 200, hands it mockPath and tweens it down;
    /// the camera snaps to the landing point at size 2.5.
    /// </summary>
    public void LoadPlayer()
    {
        //获取player位置
        Vector3 pos = UnitData[startLogicPos.x, startLogicPos.y].pos;
        player = GameObject.Instantiate(pfbPlayer, new Vector3(pos.x, pos.y + 10, 200), new Quaternion());
        player.GetComponent<PlayerMove>().PathArr = mockPath;
        player.transform.DOMove(new Vector3(pos.x, pos.y - 0.12f, 200), 0.2f).OnComplete(()=> this.Continue(-1));
        Camera.main.orthographicSize = 2.5f;
        Camera.main.transform.position = new Vector3(pos.x, pos.y-0.12f,-10);
        ChangeRoadImg();
    }
    /// <summary>
    /// Spawns one road per GridsModel entry in enumeration order, naming them road_0, road_1 and so
    /// on. ChangeRoadImg relies on these names matching pathList indices.
    /// </summary>
    public void LoadRoad()
    {
        int roadIndex = 0;
        foreach (GridData data in GridsModel.Instance.Data.Values)
        {
            Vector3 pos = UnitData[data.Pos.x, data.Pos.y].pos;
            Vector3 pos2 = new Vector3(pos.x, pos.y, pos.y + transform.Find("map_road").position.z);
            GameObject tempRoad = GameObject.Instantiate(pfbRoad, pos2, new Quaternion());
            tempRoad.transform.SetParent(transform.Find("map_road"));
            tempRoad.name = "road_" + roadIndex;
            // Stores the road object, event id and grid id in the cell so later lookups by
            // position can reach them.
            UnitData[data.Pos.x, data.Pos.y].road = tempRoad;
            UnitData[data.Pos.x, data.Pos.y].eventId = data.EventId;
            UnitData[data.Pos.x, data.Pos.y].id = data.Id;
            if (EventsModel.Instance.GetDataById(data.EventId).IsStay == true)
            {
                TestFunc(roadIndex, tempRoad, data.Pos, false);
            }

            pathList.Add(new RoadImgData(data.pos, data.EventId));
            roadIndex++;
        }
        // mockPath keeps the same order as the spawned roads, so index k is road_k.
        mockPath = pathList.ConvertAll(p => p.pos).ToArray();
    }
    private void ChangeRoadImg()
    {
        for (int i = 0; i < pathList.Count; i++)
        {
            Vector2Int pos = pathList[i].pos;
            // Each road's sprite comes from its grid's Icon under "Sprites/Road/", looked up
            // through the id stored in its cell.
            SpriteRenderer spRoad = transform.Find("map_road").Find("road_" + i).GetComponent<SpriteRenderer>();
            int id = UnitData[pos.x, pos.y].id;
            GridData data = GridsModel.Instance.GetDataById(id);
            string icon = "Sprites/Road/" + data.Icon;
            spRoad.sprite = Resources.Load<Sprite>(icon);
        }
    }
    public void PlayGridAnim(int diceNum)
    {
        this.diceNum = diceNum;
        // Reveals tiles every 0.2 seconds, starting at once; if the path is exhausted it only
        // logs.
        if (gridIndex < mockPath.Length)
            InvokeRepeating("ActionGridAnim", 0, 0.2f);
        else
            Debug.Log("到底用不用");
    }
    /// <summary>
    /// Each tick reveals the tile at gridIndex by activating it, lifting it 5 units and tweening it
    /// down over 0.5 seconds. A roll of 3 from gridIndex 1 reveals tiles 1, 2 and 3 at 0, 0.2 and
    /// 0.4 seconds. The tick at 0.6 cancels the repeat and calls Continue(-1), and the end of the
    /// path stops the reveal early.
    /// </summary>
    public void ActionGridAnim()
    {
        if (diceNum > 0 && gridIndex < mockPath.Length)
        {
            GameObject road = unitData[mockPath[gridIndex].x, mockPath[gridIndex].y].road;
            road.SetActive(true);
            road.transform.position = new Vector3(road.transform.position.x, road.transform.position.y + 5, road.transform.position.z);
            road.transform.DOMove(new Vector3(road.transform.position.x, road.transform.position.y - 5, road.transform.position.z), 0.5f).OnComplete(()=> {
                GameObject appear = GameObject.Instantiate(pfbAppear, new Vector3(road.transform.position.x - 0.02f, road.transform.position.y - 0.18f, 2f), new Quaternion());
                appear.GetComponent<SkeletonAnimation>().state.Complete += (Spine.TrackEntry a)=> {
                    GameObject.Destroy(appear);
                };
            });
            diceNum--;
            gridIndex++;
        }
        else
        {
            CancelInvoke("ActionGridAnim");
            this.Continue(-1);
        }

    }
    private void TestFunc(int i, GameObject tempRoad, Vector2 pos, bool aaa = false)
    {
    }
}
