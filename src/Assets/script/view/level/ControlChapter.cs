/*
 * Lets the player drag a horizontal strip of chapters with the mouse, and snaps it to the nearest
 * chapter on release. Start shifts the strip toward the chapter holding the highest unlocked
 * level. While the button is held, the strip eases toward the finger. The static clickAble tells
 * level buttons whether the press was a tap or a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ControlChapter : MonoBehaviour
{
    public int chapterNum;//章节数
    public float chapterWidth;//章节间距
    private float startTouchX;//按下时触点X坐标
    private float startPosX;//按下时章节X坐标
    private float initX;//初始位置
    private float chapter1X;//章节1所在位置
    public static bool clickAble;//防误触用变量

    private Vector3 startPos;//按下时鼠标的位置
    public float slipSpeed;//滑动灵敏度
    void Start()
    {
        //初始化章节位置（保证每个章节第一关在屏幕正中
        chapter1X = transform.localPosition.x;
        //起始x=初始xx-章节数x章节间距
        initX = (chapter1X - (Data.highestLevel - 1) / 10 * chapterWidth);
        // (highestLevel - 1) / 10 is integer division, so each chapter holds ten levels:
        // highestLevel 23 gives 2, which puts the strip two chapter widths left of chapter1X.
        if (initX % 10 == 1 && initX != 1)
        {
            initX = initX + chapterWidth;
        }
        transform.localPosition = new Vector3(initX, 0, 0);
    }
    void Update()
    {
        //按下
        if (Input.GetMouseButtonDown(0))
        {
            //可点击
            clickAble = true;
            //刷新按下的初始值
            startTouchX = Input.mousePosition.x;
            startPos = Input.mousePosition;
            //刷新按下时章节信息
            startPosX = transform.localPosition.x;
        }
        //持续按下
        if (Input.GetMouseButton(0))
        {
            // A press that moves more than 40 pixels from where it began counts as a drag, and
            // then level buttons ignore the click.
            if (clickAble && Vector3.Distance(Input.mousePosition, startPos) > 40)
                clickAble = false;
            //灵敏度
            float sP = Input.mousePosition.x;
            // Each frame closes 5% of the gap to the press position plus finger travel times
            // slipSpeed, so the strip trails the finger smoothly.
            transform.localPosition += (new Vector3(startPosX + (sP - startTouchX) * slipSpeed, 0, 0) - transform.localPosition) * 0.05f;
        }
        //抬起
        if (Input.GetMouseButtonUp(0))
        {
            //计算抬起时要移动到哪个章节
            float move = Mathf.RoundToInt((transform.localPosition.x - chapter1X) / chapterWidth) * chapterWidth + chapter1X;
            //判断边界情况
            if (move > chapter1X)
                move = chapter1X;
            // Clamps the snap target between the first chapter (chapter1X) and the last one,
            // chapterNum - 1 widths to its left.
            if (move < chapter1X - (chapterNum - 1) * chapterWidth)
                move = chapter1X - (chapterNum - 1) * chapterWidth;
            // 移动到相应章节中央
            transform.DOLocalMoveX(move, 0.5f).SetEase(Ease.OutBack);
        }
    }

}
