/*
 * Bobs a tutorial marker up and down and, once a character comes within range, opens the tutorial
 * window named by TutoPicturName, marks that tutorial as seen in Niwatower.tutoClass, then fades
 * the marker out and destroys it. For four of the names, Start removes the marker at once if the
 * matching flag is already set. Update does nothing while GameManager reports the game stopped.
 * Otherwise it moves the marker and then either continues the fade or runs the proximity check.
 * Because each flag is set right after the window is requested, the window for a given flag opens
 * at most once.
 */
using UnityEngine;

public class NearPlayerEvent : MonoBehaviour
{
    /// <summary>
    /// Length of one leg of the bob: at 8 units per second, the marker travels about 8 units up or
    /// down before turning.
    /// </summary>
    private const float MAX_MOVE_TIME = 1.0f;
    private bool erase = false;
    private float MoveTimaer = 0.0f;
    /// <summary>
    /// True while moving up; it starts false, so the first second moves the marker down.
    /// </summary>
    private bool MoveFlag = false;
    //チュートリアル開始確認
    public string TutoPicturName = string.Empty;
    /// <summary>
    /// Alpha used during the fade; it drops by deltaTime per frame from 1, so the fade lasts about
    /// one second.
    /// </summary>
    float alphe = 1.0f;
    // Use this for initialization
    void Start()
    {
        //チュートリアルをすでに終えているならオブジェクトを消す。
        if (TutoPicturName == "Tuto_Moving")
        {
            // "Tuto_charaWaiting" has no check here, so that marker always survives Start; if its
            // flag is already set, the first contact just skips the window and starts the fade.
            if (Niwatower.tutoClass.Moving_Tuto == true)
            {
                Destroy(this.gameObject);
            }
        }
        else if (TutoPicturName == "Tuto_BuildingClick")
        {
            if (Niwatower.tutoClass.CharaClickEnemy_Tuto == true)
            {
                Destroy(this.gameObject);
            }
        }
        else if (TutoPicturName == "Tuto_Tower")
        {
            if (Niwatower.tutoClass.Tower_Tuto == true)
            {
                Destroy(this.gameObject);
            }
        }
        else if (TutoPicturName == "Tuto_Poison")
        {
            if (Niwatower.tutoClass.Poison_Tuto == true)
            {
                Destroy(this.gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //ゲームストップならリターン。
        if (GameManager.isGameStop() == true)
        {
            return;
        }

        if(MoveFlag == true)
        {
            // Moves 8 units per second; for example, a 0.016 s frame moves it about 0.13 units.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + Time.deltaTime * 8.0f, this.transform.localPosition.z);
        }
        else
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - Time.deltaTime * 8.0f, this.transform.localPosition.z);
        }
        MoveTimaer += Time.deltaTime;
        // Direction flips once per second of unpaused time; resetting to zero drops any overshoot
        // beyond MAX_MOVE_TIME.
        if(MoveTimaer >= MAX_MOVE_TIME)
        {
            MoveTimaer = 0.0f;
            if(MoveFlag == true)
            {
                MoveFlag = false;
            }
            else
            {
                MoveFlag = true;
            }
        }
        //消去中ならフェードアウトして消える。
        if(erase == true)
        {
            // Example: half a second into the fade, alpha is 0.5; the object is destroyed once it
            // reaches 0 or below.
            alphe -= Time.deltaTime;
            Color color = new Color(1f, 1f, 1f, alphe);
            // Expects a tk2dAnimatedSprite on this same object.
            var sprite = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
            sprite.color = color;
            if(alphe <= 0.0f)
            {
                DestroyObject(this.gameObject);
            }
            // Returning here keeps the proximity check from running again while the marker fades.
            return;
        }
        bool unitNear = false;
        // Scans around the marker's local position; a null result ends the frame with nothing
        // triggered.
        charaStatus[] targetList = charaStatics.nearObjLarge(false, gameObject.transform.localPosition, -1, 64, false, true);
        if (targetList == null)
        {
            return;
        }

        // Only the first entry matters. If it is null, the scan stops with unitNear still false.
        foreach (charaStatus target in targetList)
        {
            if (target == null)
            {
                break;
            }
            unitNear = true;
            break;
        }
        // Any name, matched or not, sets erase, so the marker fades after the first contact
        // whether or not a window opened.
        if (unitNear == true)
        {
            if (TutoPicturName == "Tuto_Moving")
            {
                if (Niwatower.tutoClass.Moving_Tuto == false)
                {
                    // CreateUI_Tutowindow can return without creating a window, for example when
                    // the stage check fails, yet the flag below is still set.
                    UIManager.Instance.CreateUI_Tutowindow(TutoPicturName);
                    Niwatower.tutoClass.Moving_Tuto = true;
                }

            }
            else if (TutoPicturName == "Tuto_BuildingClick")
            {
                if (Niwatower.tutoClass.CharaClickEnemy_Tuto == false)
                {
                    UIManager.Instance.CreateUI_Tutowindow(TutoPicturName);
                    Niwatower.tutoClass.CharaClickEnemy_Tuto = true;
                }
            }
            else if(TutoPicturName == "Tuto_charaWaiting")
            {
                if(Niwatower.tutoClass.CreateFirstPop == false)
                {
                    UIManager.Instance.CreateUI_Tutowindow(TutoPicturName);
                    Niwatower.tutoClass.CreateFirstPop = true;
                }
            }
            //タワーチュートリアル
            else if (TutoPicturName == "Tuto_Tower")
            {
                if (Niwatower.tutoClass.Tower_Tuto == false)
                {
                    UIManager.Instance.CreateUI_Tutowindow(TutoPicturName);
                    Niwatower.tutoClass.Tower_Tuto = true;
                }
            }
            else if(TutoPicturName == "Tuto_Poison")
            {
                if(Niwatower.tutoClass.Poison_Tuto == false)
                {
                    UIManager.Instance.CreateUI_Tutowindow(TutoPicturName);
                    Niwatower.tutoClass.Poison_Tuto = true;
                }
            }
            erase = true;
        }
    }
}
