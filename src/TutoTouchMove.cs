/*
 * Moves an object down and up in a loop, with each leg ending on time rather than on position. It
 * moves down at 75 units per second for 0.25 s (about 18.75 units), waits 0.05 s, moves up for
 * 0.25 s, waits 0.05 s, and repeats. Despite the STEP_LEFT and STEP_RIGHT names, only y changes.
 */
using UnityEngine;

public class TutoTouchMove : MonoBehaviour
{
    const float MOVE_TIME = 0.25f;              //1フレームのタイマー指定
    const int STEP_LEFT = 0;            //下に移動
    const int STEP_STOP = 1;            //停止
    const int STEP_RIGHT = 2;           //上に移動
    const int STEP_STOP2 = 3;           //停止
    
    int step = 0;                                       //動作ステップ
    /// <summary>
    /// Starting at MOVE_TIME gives the first down leg its full 0.25 s.
    /// </summary>
    float nowTimer = MOVE_TIME;        //次のステップまでの時間

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        nowTimer -= Time.deltaTime;
        // Per-frame distance at 75 units per second.
        float shift = Time.deltaTime * 75;
        switch (step)
        {
            case STEP_LEFT:     //下
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - shift, gameObject.transform.localPosition.z);
                
                // Ending a leg on the timer means the last frame can carry it a little past 0.25
                // s, so leg lengths vary slightly with frame timing.
                if (nowTimer <= 0)
                {
                    // Short pause before reversing.
                    nowTimer = 0.05f;
                    step = STEP_STOP;
                }
                break;
            case STEP_STOP:                                     //停止
                if (nowTimer <= 0)
                {
                    step = STEP_RIGHT;              //上に動く。
                    nowTimer = MOVE_TIME;
                }
                break;
            case STEP_RIGHT:        //上
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + shift, gameObject.transform.localPosition.z);
                // The up leg uses the same timing as the down leg, so the two distances roughly
                // cancel each cycle.
                if (nowTimer <= 0)
                {

                    nowTimer = 0.05f;
                    step = STEP_STOP2;
                }
                break;
            case STEP_STOP2:                                    //停止
                if (nowTimer <= 0)
                {
                    nowTimer = MOVE_TIME;
                    step = STEP_LEFT;               //下に動く。
                }
                break;
        }
    }
}
