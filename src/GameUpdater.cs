/*
 * Runs per-frame character upkeep while the game isn't stopped. It decreases stop and order-move
 * points and updates shared character state, and re-sorts draw priority at Start and then at most
 * every 1.5 unpaused seconds.
 */
using UnityEngine;

public class GameUpdater : MonoBehaviour
{
    const double MAX_PROIORITY = 1.5;

    /// <summary>
    /// Starts at the maximum, so the first unpaused Update re-sorts at once.
    /// </summary>
    double proiorityTime = MAX_PROIORITY;

    float FirstTime = 2.0f;

    // Use this for initialization
    void Start()
    {
        charaStatics.objDrawPriority();
        charaStatics.FirstEffectLoading();
    }

    // Update is called once per frame
    //---------------
    // キャラクター全体に関わる設定
    //---------------
    void Update()
    {
        if (GameManager.isGameStop())
        {
            return;
        }

        proiorityTime += Time.deltaTime;
        if (proiorityTime > MAX_PROIORITY)
        {
            setPriority();
            proiorityTime = 0;
        }


        charaStatics.decreaseStopCharacterPoint();
        charaStatics.decreaseOrderMoveCharacterPoint();
        charaStatics.UpdateChataStatic();
    }
    //優先順位
    private void setPriority()
    {
        charaStatics.objDrawPriority();
    }
}
