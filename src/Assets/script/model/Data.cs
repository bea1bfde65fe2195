/*
 * Keeps the puzzle state in static fields: a 4×4×4 answer grid read from the scene, the cubes the
 * player placed, their count and an undo stack. InitMap must run first, because it stores the
 * prefab, frame and audio that the add, remove and undo methods use. Each change then recomputes
 * isWin through CheckWin, which compares the three projected views rather than the cells.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class Data
{
    public static bool[,,] bingoMap = new bool[4, 4, 4];//答案
    public static int highestLevel;//最高关卡
    public static int randomLevel;//随机关卡数
    public static bool isWin;
    /// <summary>
    /// Counts distinct answer cells, so two scene cubes that round to the same cell add one.
    /// </summary>
    static int bingoNum;//答案方块数
    static Transform[,,] map = new Transform[4, 4, 4];//玩家放置的方块
    static int mapNum;//放置数
    static Stack<(Operate, Vector3)> history = new Stack<(Operate, Vector3)>();//撤销用
    static Transform cube;
    static Transform frame;
    static ControlAudio audio;

    public static void InitMap(Transform cube_, Transform frame_, ControlAudio audio_)
    {
        cube = cube_;
        frame = frame_;
        audio = audio_;
        ClearMap();
        //场景中的方块即答案
        bingoMap = new bool[4, 4, 4];
        bingoNum = 0;
        // Each scene cube must round to whole coordinates from 0 to 3, or the array index throws;
        // it is destroyed once read.
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("cube"))
        {
            Vector3 pos = obj.transform.position;
            int x = Mathf.RoundToInt(pos.x), y = Mathf.RoundToInt(pos.y), z = Mathf.RoundToInt(pos.z);
            if (!bingoMap[x, y, z])
                bingoNum++;
            bingoMap[x, y, z] = true;
            Object.Destroy(obj);
        }
        randomLevel = PlayerPrefs.GetInt("randomLevel");
        // GetInt gives 0 for a key never saved, so the first run stores 1.
        if (randomLevel < 1)
        {
            randomLevel = 1;
            PlayerPrefs.SetInt("randomLevel", 1);
        }
    }
    /// <summary>
    /// Drops the references to placed cubes without destroying their objects.
    /// </summary>
    public static void ClearMap()
    {
        map = new Transform[4, 4, 4];
        mapNum = 0;
        history.Clear();
        isWin = false;
    }
    public static bool CheckMap(Vector3 pos)
    {
        return Cell(pos) != null;
    }
    public static bool IsRest()
    {
        return GetRestNum() > 0;
    }
    /// <summary>
    /// Goes below zero if more cubes are placed than the answer holds, and IsRest is then false.
    /// </summary>
    public static int GetRestNum()
    {
        return bingoNum - mapNum;
    }
    public static void AddMap(Vector3 pos, Transform transform)
    {
        Cell(pos) = transform;
        mapNum++;
        history.Push((Operate.create, pos));
        audio.PlayAdd();
        isWin = CheckWin();
    }
    public static void MinusMap(Vector3 pos)
    {
        Cell(pos) = null;
        mapNum--;
        history.Push((Operate.destroy, pos));
        audio.PlayMinus();
        isWin = CheckWin();
    }
    //撤销上一步，无可撤销时返回false
    public static bool CancelOperation()
    {
        if (history.Count == 0)
            return false;
        (Operate operate, Vector3 pos) = history.Pop();
        if (operate == Operate.create)
        {
            Object.Destroy(Cell(pos).gameObject);
            Cell(pos) = null;
            mapNum--;
            audio.PlayMinus();
        }
        else
        {
            Cell(pos) = Object.Instantiate(cube, pos, new Quaternion());
            mapNum++;
            audio.PlayAdd();
        }
        frame.DOMove(pos, .3f).SetEase(Ease.OutBack);
        isWin = CheckWin();
        return true;
    }
    /// <summary>
    /// Returns a reference to the slot, so Cell(pos) = t writes into map; (2.9, 0.1, 1) rounds to
    /// [3, 0, 1].
    /// </summary>
    static ref Transform Cell(Vector3 pos)
    {
        return ref map[Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z)];
    }
    //三个视图都与答案相同即胜利
    static bool CheckWin()
    {
        // Each of the 16 lines along each axis must hold an answer cube exactly when it holds a
        // placed cube, so different cells with the same views also win. With Axis.Z, n1 = 1 and n2
        // = 2, the line runs from (1, 2, 0) to (1, 2, 3).
        foreach (Axis axis in new Axis[] { Axis.X, Axis.Y, Axis.Z })
        {
            for (int n1 = 0; n1 < 4; n1++)
            {
                for (int n2 = 0; n2 < 4; n2++)
                {
                    bool bingo = false, placed = false;
                    for (int i = 0; i < 4; i++)
                    {
                        int x = axis == Axis.X ? i : n1;
                        int y = axis == Axis.Y ? i : (axis == Axis.X ? n1 : n2);
                        int z = axis == Axis.Z ? i : n2;
                        bingo |= bingoMap[x, y, z];
                        placed |= map[x, y, z] != null;
                    }
                    if (bingo != placed)
                        return false;
                }
            }
        }
        return true;
    }
}
