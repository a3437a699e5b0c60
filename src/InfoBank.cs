/*
 * Static shortcuts that read the stage's money and its per-turn manpower gain.
 */
using UnityEngine;

public class InfoBank : MonoBehaviour
{
    public static int GetNowMoney()
    {
        return StageData.getMoney();
    }

    public static int GetAddMoney()
    {
        return StageManager.Instance.Setting.GetManpowerOneTurn();
    }
}
