/*
 * Builds the 3 by 4 panda grid and the three-slot exile row, restores saved pandas, and places new
 * pandas when the player pays growth value. Each grid cell is a child of this object named 1 to
 * 12, and PlayerPrefs stores the panda level under that name, with 0 meaning empty. Start loads
 * the prefabs and then calls CreatMaps, which lays out cells, seats and exile markers, asks the
 * offline object for its reward, and then rebuilds the saved pandas. AddPanda relies on the first
 * twelve children being those cells in creation order.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{


    /// <summary>
    /// 放逐区
    /// </summary>
    public Transform exile;

    /// <summary>
    /// 离线数据
    /// </summary>
    public GameObject OffLine;

    /// <summary>
    /// 点击加号的位置
    /// </summary>
    public GameObject _add;


    /// <summary>
    /// 列 即 宽
    /// </summary>
    private int _wide=3;

    /// <summary>
    /// 行 即 高
    /// </summary>
    private int _high=4;


    /// <summary>
    /// 每个空上座位的预设
    /// </summary>
    private GameObject PandaSeatPre;

    /// <summary>
    /// 每个空位父物体  用于添加新的父物体
    /// </summary>
    private Transform PandaParent;

    /// <summary>
    /// 当前熊猫区域所有熊猫状态  ----- 备用
    /// </summary>
    private List<GameObject> seat = new List<GameObject>();

    /// <summary>
    /// These are the local positions of the cells, indexed [row, column], and the array is sized in
    /// Start before CreatMaps fills it.
    /// </summary>
    private Vector3[,] map;

    public MainPanle mainPanle;

    /// <summary>
    /// 拖拽结束后，重新优化空格里的空格子
    /// </summary>
    private void DragEndSort()
    {
        // Puts the cells back in creation order, so child index i again matches the cell named
        // i+1.
        for (int i = 0; i < seat.Count; i++)
        {
            seat[i].gameObject.transform.SetSiblingIndex(i);
        }
    }


    /// <summary>
    /// 创建地图
    /// </summary>
    private void CreatMaps()
    {
        //创建熊猫区域父物体
        int offsetX = -190;
        // The x positions run -190, -3, 184 and the y positions run 290, 140, -10, -160, which
        // gives twelve cells numbered row by row.
        int offsetY = 290;

        //用于命名编号
        int index = 1;

        //创建熊猫区域每个物体位置
        for (int i = 0; i < _high; i++)
        {
            for (int j = 0; j < _wide; j++)
            {
                map[i, j] = new Vector3(offsetX, offsetY, 0);
                GameObject pandaParent = Instantiate(Resources.Load("PandaParent") as GameObject);
                pandaParent.transform.SetParent(transform);
                pandaParent.transform.localPosition = map[i, j];
                pandaParent.transform.localScale = new Vector3(1, 1, 1);

                //给名字编号
                pandaParent.name = index.ToString();
                index++;

                seat.Add(pandaParent);

                //熊猫x每次偏移多少
                offsetX += 187;

                GameObject seatpos=Instantiate(PandaSeatPre, PandaParent);
                // The seat image goes under the shared PandaParent, 60 units below its cell,
                // rather than inside the cell.
                seatpos.transform.localPosition = new Vector3(map[i, j].x, map[i, j].y - 60, 0);
            }
            offsetX = -190;
            //熊猫y每次偏移多少
            offsetY -= 150;
        }
        #region 5.19改动-创建放逐区
        //创建放逐区  yOffset = -390
        GameObject xingLT=Instantiate(Resources.Load("goodLuckXing") as GameObject, PandaParent);
        xingLT.transform.localPosition = new Vector3(-190, -390, 0);
        // Each exile marker sits 55 units above its luck icon, in the same three columns as the
        // grid.
        exile.Find("Exile1").transform.localPosition = new Vector3(-190, -335, 0);

        GameObject yunRT =Instantiate(Resources.Load("goodLuckYun") as GameObject, PandaParent);
        yunRT.transform.localPosition = new Vector3(-3, -390, 0);
        exile.Find("Exile2").transform.localPosition = new Vector3(-3, -335, 0);

        GameObject fuRB = Instantiate(Resources.Load("goodLuckFu") as GameObject, PandaParent);
        fuRB.transform.localPosition = new Vector3(184, -390, 0);
        exile.Find("Exile3").transform.localPosition = new Vector3(184, -335, 0);
        #endregion
        OffLine.GetComponent<PandaDataRead>().UnLineRecomend();
        RecoveryLoadMap();
    }

    void Start()
    {
        PandaSeatPre = Resources.Load("seat") as GameObject;
        PandaParent = GameObject.Find("PandaParent").transform;
        //设置常亮
        Screen.sleepTimeout = -1;

        // The array and the prefabs loaded above must exist before CreatMaps, which uses all of
        // them.
        map = new Vector3[_high, _wide];

        CreatMaps();
    }

    /// <summary>
    /// 手动添加熊猫
    /// </summary>
    public void AddPanda()
    {
        // map.Length is 12, so the loop walks only the grid cells and stops at the first empty
        // cell, placing a panda there if the player can pay for it.
        for (int i = 0; i < map.Length; i++)
        {
            Content ct = transform.GetChild(i).GetComponent<Content>();
            if (!ct.hasPanda)
            {
                // The cost is the RebackEnergy of entry NextAdd - 1, so level 1 reads entry 0;
                // with 100 growth value and a cost of 30, the panda is placed and 70 remains.
                if (PlayerPrefs.GetInt("GrowthValue") >= PandaDataRead.pandaDatas[PlayerPrefs.GetInt("NextAdd") - 1].RebackEnergy)
                {
                    ct.hasPanda = true;
                    CreatPand(transform.GetChild(i), (sbyte)PlayerPrefs.GetInt("NextAdd"));
                    // The level is saved under the cell's name so RecoveryLoadMap can rebuild the
                    // panda on the next launch.
                    PlayerPrefs.SetInt(transform.GetChild(i).name, transform.GetChild(i).GetChild(0).GetComponent<ManyPanda>().Level);
                    #region 成长值
                    PlayerPrefs.SetInt("GrowthValue", PlayerPrefs.GetInt("GrowthValue") - PandaDataRead.pandaDatas[PlayerPrefs.GetInt("NextAdd")-1].RebackEnergy);
                    #endregion
                    PlayerPrefs.SetInt("NextAdd", RandomPanda());
                    mainPanle.AddView();
                    break;
                }
                else
                {
                    TipsPanle.tipText = "成长值不够，请等待收益！";
                    transform.parent.GetComponent<MainPanle>().Tips();
                    AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.NOTENOUGH);
                    break;
                }
            }
            else
            {
                // Index 11 is the last grid cell, so this tip plays when the loop reaches that
                // cell occupied without having placed a panda.
                if (i == 11)
                {
                    TipsPanle.tipText = "当前格子已满，请回收或者合成！";
                    transform.parent.GetComponent<MainPanle>().Tips();
                    AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.NOTENOUGH);
                }
            }
        }
    }

    /// <summary>
    /// 恢复加载地图中的熊猫
    /// </summary>
    private void RecoveryLoadMap()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // A stored 0, which is also the GetInt default for a missing key, means the slot is
            // empty.
            if (PlayerPrefs.GetInt(transform.GetChild(i).name) != 0)
            {
                CreatPand(transform.GetChild(i), (sbyte)PlayerPrefs.GetInt(transform.GetChild(i).name));
                transform.GetChild(i).GetComponent<Content>().hasPanda = true;
            }
        }

        #region 放逐区熊猫生成
        for (int i = 0; i < exile.childCount; i++)
        {
            if (PlayerPrefs.GetInt(exile.GetChild(i).name) != 0)
            {
                CreatPand(exile.GetChild(i), (sbyte)PlayerPrefs.GetInt(exile.GetChild(i).name));
                exile.GetChild(i).GetComponent<Content>().hasPanda = true;
            }
        }
        #endregion
    }

    /// <summary>
    /// 根据level (1-9/2-8...)产生不同概率的基础生产熊猫
    /// </summary>
    /// <returns></returns>
    public int RandomPanda()
    {
        int level = PlayerPrefs.GetInt("level");
        // Above level 5 the exclusive upper bound is level - 3, so level 8 yields 1 to 4; at level
        // 5 or below, new pandas are always level 1.
        if (level>5)
        {
            return UnityEngine.Random.Range(1, level - 3);
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// 在指定位置创建熊猫
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="Level"></param>
    public void CreatPand(Transform parent, sbyte Level)
    {
        // Each panda spawns at the add button's world position, then makes three hops of height 60
        // over 2 seconds to the centre of its cell.
        GameObject go = Instantiate(Resources.Load("CircleDemo") as GameObject);
        go.transform.SetParent(parent);
        go.transform.position = _add.transform.position;
        go.transform.localScale = Vector3.one;
        go.GetComponent<ManyPanda>().Level = Level;
        go.GetComponent<Image>().preserveAspect = true;
       RectTransform rt= go.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(80.81f, 113.21f);
        rt.localScale = new Vector3(1.3f, 1, 1);
        go.transform.DOLocalJump(Vector3.zero, 60, 3, 2);
    }



}
