/*
 * Handles the play loop of a 4×4×4 building level. Start loads the map through Data. Each frame,
 * Update either shows the win state once or turns a mouse tap into a placement or a removal. A tap
 * is a press and release that never moves more than slipMinDis from where it started. A longer
 * drag sets isSlip, and that release is ignored. Create mode turns the raycast hit into a grid
 * cell, using GetPosOnPlane for walls and GetPosOnCube for cubes. The cell is then checked against
 * bounds and Data. Destroy mode removes the hit cube. Each change replays the Score animation and
 * tweens `frame` to the affected cell.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class Control : MonoBehaviour
{
    #region 变量定义

    /// <summary>
    /// Static, so ControlButton switches it directly, and it persists across scene loads until
    /// Start resets it to create.
    /// </summary>
    public static Operate operateMode;//操作模式（创造、摧毁
    public Transform cube;
    public Transform frame;
    private Vector3 startPos;//滑动延迟值
    /// <summary>
    /// Measured in screen pixels, since it is compared against Input.mousePosition.
    /// </summary>
    float slipMinDis = 30;//滑动延迟距离
    public Transform Score;
    Transform winTransform;

    #endregion
    public int level;
    GameObject message;
    ControlAudio audio_;
    bool isSlip;
    // Use this for initialization
    void Start()
    {

        // Relies on the Canvas child order: child 1 is the win text and child 2 is the popup.
        winTransform = GameObject.Find("Canvas").transform.GetChild(1);//获取胜利文字
        operateMode = Operate.create;
        message = GameObject.Find("Canvas").transform.GetChild(2).gameObject;//获取弹窗1对象
        audio_ = GameObject.Find("audio").GetComponent<ControlAudio>();
        //读取地图
        Data.InitMap(cube, frame, audio_);
    }

    // Update is called once per frame
    void Update()
    {
        if (Data.isWin)
        {
            // The label text doubles as a flag, so the sound, the colour change and the progress
            // saving happen only on the first winning frame.
            if (Score.GetChild(0).GetComponent<Text>().text != "WIN!")
            {
                audio_.PlayWin();
                Score.GetChild(0).GetComponent<Text>().text = "WIN!";
                Score.GetChild(0).GetComponent<Text>().color = new Color(1, 0, 0, 1);
                winTransform.gameObject.SetActive(true);
                if (SceneManager.GetActiveScene().name != "random")
                {
                    // Saved progress only moves forward. Replaying an earlier level never lowers
                    // highestLevel.
                    if(level >= Data.highestLevel)
                        PlayerPrefs.SetInt("highestLevel",level+1);
                }
                else
                    PlayerPrefs.SetInt("randomLevel",Data.randomLevel + 1);
            }
        }

        else
        {
            // While the popup is showing, all board input is ignored.
            if (!message.activeSelf)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    startPos = Input.mousePosition;
                    isSlip = false;
                }
                if (!isSlip&&Input.GetMouseButton(0))//延迟移动
                {
                    UpdateSlip(startPos, Input.mousePosition);
                }
                RaycastHit hit;
                // Acts on release rather than on press, so a drag that turned into a slip places
                // nothing.
                if (Input.GetMouseButtonUp(0) && !isSlip)
                {
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))//射线检测
                    {
                        if (operateMode == Operate.create)
                        {
                            Vector3 pos = Vector3.zero;
                            if (hit.transform.tag == "wall")
                            {
                                pos = GetPosOnPlane(hit.point);
                            }
                            else if (hit.transform.tag == "cube")
                            {
                                pos = GetPosOnCube(hit.point, hit.transform.position);
                            }
                            // The cell must lie inside the grid and be unoccupied, and Data.IsRest
                            // must also allow it. A hit on any other tag leaves pos at zero, which
                            // still goes through these checks.
                            if (CheckPos(pos) && !Data.CheckMap(pos) && Data.IsRest())
                            {
                                Data.AddMap(pos, Instantiate(cube, pos, new Quaternion()));
                                Score.GetComponent<Animator>().Play(0);
                                frame.DOMove(pos, .3f).SetEase(Ease.OutBack);
                            }
                        }
                        else if (operateMode == Operate.destroy)
                        {
                            if (hit.transform.tag == "cube")
                            {
                                Data.MinusMap(hit.transform.position);
                                Score.GetComponent<Animator>().Play(0);
                                frame.DOMove(hit.transform.position, .3f).SetEase(Ease.OutBack);
                                Destroy(hit.collider.gameObject);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Turns a wall hit point into a grid cell. A coordinate whose fractional magnitude is 0.5 lies
    /// on a cell boundary, so it is pushed up by 0.5 before rounding. For example, x = 2.5 becomes
    /// 3 and x = -0.5 becomes 0, while x = 1.3 simply rounds to 1.
    /// </summary>
    Vector3 GetPosOnPlane(Vector3 pos)
    {
        Vector3 offSet;
        Vector3 result = pos;
        offSet.x = Mathf.Abs(pos.x) - (int)(pos.x) - 0.5f;
        offSet.y = Mathf.Abs(pos.y) - (int)(pos.y) - 0.5f;
        offSet.z = Mathf.Abs(pos.z) - (int)(pos.z) - 0.5f;
        if (Mathf.Abs(offSet.x) < 0.01f)//若x=+-0.5
        {
            result.x = pos.x + 0.5f;//放在边缘
        }
        if (Mathf.Abs(offSet.y) < 0.01f)
        {
            result.y = pos.y + 0.5f;
        }
        if (Mathf.Abs(offSet.z) < 0.01f)
        {
            result.z = pos.z + 0.5f;
        }
        result.x = Mathf.RoundToInt(result.x);
        result.y = Mathf.RoundToInt(result.y);
        result.z = Mathf.RoundToInt(result.z);
        return result;
    }
    /// <summary>
    /// The axis with the largest offset from the cube centre shows which face was hit, and the
    /// result is the neighbouring cell on that side. Ties go to x, then y, then z. For example, an
    /// offset of (0.5, 0.2, -0.1) from a cube at (1,1,1) gives (2,1,1).
    /// </summary>
    Vector3 GetPosOnCube(Vector3 pos, Vector3 cube_pos)
    {
        Vector3 res = pos - cube_pos;
        Vector3 result = Vector3.zero;
        Vector3 res_ = Vector3.zero;
        res_.x = Mathf.Abs(res.x);
        res_.y = Mathf.Abs(res.y);
        res_.z = Mathf.Abs(res.z);
        if (res_.x >= res_.y && res_.x >= res_.z)
        {
            if (res.x >= 0)
            {
                result.x = 1;
            }
            else result.x = -1;
        }

        else if (res_.y >= res_.x && res_.y >= res_.z)
        {
            if (res.y >= 0)
            {
                result.y = 1;
            }
            else result.y = -1;
        }

        else if (res_.z >= res_.x && res_.z >= res_.y)
        {
            if (res.z >= 0)
            {
                result.z = 1;
            }
            else result.z = -1;
        }
        return result + cube_pos;
    }
    /// <summary>
    /// Valid cells have every coordinate from 0 to 3.
    /// </summary>
    bool CheckPos(Vector3 pos)
    {
        if (pos.x < 4 && pos.y < 4 && pos.z < 4 && pos.x >= 0 && pos.y >= 0 && pos.z >= 0)
            return true;
        return false;
    }
    /// <summary>
    /// Returns true while the pointer is still within slipMinDis pixels of the press point.
    /// </summary>
    bool CheckNext(Vector3 pos1, Vector3 pos2)
    {
        if (Vector3.Distance(pos1, pos2) > slipMinDis)
            return false;
        return true;
    }
    void UpdateSlip(Vector3 pos1, Vector3 pos2)//滑动延迟
    {
        if (!CheckNext(pos1, pos2))
        {
            isSlip = true;
        }
    }
}
