/*
 * Slides an arrow left and right in an endless loop. It moves left at 135 units per second until x
 * reaches -150 or less, waits 0.25 s, moves right until x reaches 0 or more, waits 0.25 s, and
 * starts over. step holds the current phase. nowTimer counts down the pauses.
 */
using UnityEngine;

public class TutoArrowMove : MonoBehaviour
{
    /// <summary>
    /// Only assigned when a move step begins; move steps end on position, never on this timer.
    /// </summary>
    const float MOVE_TIME = 0.065f;              //1フレームのタイマー指定
    const int STEP_LEFT = 0;            //左に移動
    const int STEP_STOP = 1;            //停止
    const int STEP_RIGHT = 2;           //右に移動
    const int STEP_STOP2 = 3;           //停止

    int step = 0;                                       //動作ステップ
    float nowTimer = MOVE_TIME;        //次のステップまでの時間

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        nowTimer -= Time.deltaTime;
        // Frame-rate independent distance; crossing from x 0 to -150 at 135 units per second takes
        // about 1.1 s.
        float shift = Time.deltaTime * 135;
        switch (step)
        {
            case STEP_LEFT:     //左
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - shift, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
                // Uses <= so a frame that overshoots -150 still stops the leg; an arrow starting
                // at or below -150 goes straight to the pause.
                if (gameObject.transform.localPosition.x <= -150)
                {
                    // Pause length, counted down by the decrement at the top of Update.
                    nowTimer = 0.25f;
                    step = STEP_STOP;
                }
                break;
            case STEP_STOP:                                     //停止
                if (nowTimer <= 0)
                {
                    step = STEP_RIGHT;              //右に動く。
                    nowTimer = MOVE_TIME;
                }
                break;
            case STEP_RIGHT:        //右
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + shift, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
                // Same overshoot rule on the right side, with x 0 as the turning point.
                if (gameObject.transform.localPosition.x >= 0)
                {
                    nowTimer = 0.25f;
                    step = STEP_STOP2;
                }
                break;
            case STEP_STOP2:                                    //停止
                if (nowTimer <= 0)
                {
                    nowTimer = MOVE_TIME;
                    step = STEP_LEFT;               //左に動く。
                }
                break;
        }
    }
}
