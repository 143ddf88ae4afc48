/*
 * Lets a finger drag scroll the level strip and, more slowly, the mountain backdrop for parallax,
 * then on release tweens both back inside the strip's bounds. A drag made while a tween still runs
 * only stops the tweens. The right bound is a world x computed in Start, and the local positions
 * to return to are recorded the first time a drag passes it.
 */
using UnityEngine;

public class SelectLevelSceneMove : MonoBehaviour
{
    //引用关卡
    public GameObject G_Levels;
    //引用背景山石
    public GameObject G_Mountains;
    //引用地面左右两个端点
    public Transform T_Right;
    public Transform T_Left;
    //临时向量
    Vector3 V3_TempPos;
    //计算右边界的偏移量
    float F_RightOffestX;
    int index;
    float F_LevelX;
    float F_MountainX;
    // Use this for initialization

    void Start()
    {
        V3_TempPos = Vector3.zero;
        // With T_Left at -15, T_Right at 5 and the strip at 0, the bound is -10.
        F_RightOffestX = T_Left.position.x + T_Right.position.x - G_Levels.transform.position.x;
        
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable so a disabled object gets no finger events.
        FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(OnFingerDragMove);
        FingerGestures.OnFingerUp += new FingerGestures.FingerUpEventHandler(OnFingerUp);
    }
    void OnDisable()
    {
        FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(OnFingerDragMove);
        FingerGestures.OnFingerUp -= new FingerGestures.FingerUpEventHandler(OnFingerUp);

    }
    void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (G_Levels.transform.GetComponent<TweenPosition>().enabled == true || G_Mountains.transform.GetComponent<TweenPosition>().enabled == true)
        {

            //停止运行TweenPosition组件
            G_Levels.transform.GetComponent<TweenPosition>().enabled = false;
            G_Mountains.transform.GetComponent<TweenPosition>().enabled = false;
        }
        else
        {
            #region 拖动地面脚本
            //地面移动
            V3_TempPos.x = G_Levels.transform.position.x + (delta.x * 0.026f);
            V3_TempPos.y = G_Levels.transform.position.y;
            G_Levels.transform.position = V3_TempPos;
            //地面背景移动
            V3_TempPos.x = G_Mountains.transform.position.x + (delta.x * 0.01f);
            V3_TempPos.y = G_Mountains.transform.position.y;
            G_Mountains.transform.position = V3_TempPos;
            //左右边界设定
            if (G_Levels.transform.position.x < F_RightOffestX && index == 0)
            {
                // Recorded once, at wherever the drag had reached on the first event past the
                // bound; index keeps later events from overwriting it.
                F_LevelX = G_Levels.transform.localPosition.x;
                F_MountainX = G_Mountains.transform.localPosition.x;
                index++;
            }
            #endregion
        }
    }
    void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Positive local x means the strip was dragged past its left end, so both layers tween
        // back to x 0 over half a second.
        if (G_Levels.transform.localPosition.x > 0)
        {
            TweenPosition.Begin(G_Levels, 0.5f, new Vector3(0, G_Levels.transform.position.y,0));
            TweenPosition.Begin(G_Mountains, 0.5f, new Vector3(0, G_Mountains.transform.position.y, 0));
        }
        if (G_Levels.transform.position.x < F_RightOffestX)
        {
            TweenPosition.Begin(G_Levels, 0.5f, new Vector3(F_LevelX, G_Levels.transform.position.y, 0));
            TweenPosition.Begin(G_Mountains, 0.5f, new Vector3(F_MountainX, G_Mountains.transform.position.y, 0));
        }
    }
}
