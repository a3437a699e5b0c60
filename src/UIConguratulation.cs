/*
 * Shows the stage-clear panel. It displays the level gain as text, plays the victory music and
 * sound, removes the Continue button in the tutorial stage and keeps the new-clear badge only on a
 * first clear. Update slides the panel down to Y_POINT and, on a first clear, blinks the badge.
 */
using UnityEngine;

public class UIConguratulation : AGUI {

	public tk2dTextMesh textScore;
    public int Y_POINT;
	public GameObject ContinueButtom;
    public GameObject NewClearObj;

    private float timeClearFirstEf;
    private bool timeClearBigon;

	protected override void Open()
	{
		UIManager.Instance.CreateUI_Tutowindow("Tuto_StageClear");
        // Appending string.Empty turns the value into its text form.
        textScore.text = StageData.ClearLvUp+ (string.Empty);
        Library.BgmPlay("bgm_Void");
		Library.soundPlay("sound_victory",true);
        if (UserData.Instance.getnowStageCuto()) {
			Destroy(ContinueButtom);
		}
		if (Niwatower.isNowFirstClear) {
		}else{
			Destroy(NewClearObj);
		}
		base.Open();
	}

	protected override void OnPushButton(tk2dButton source)
	{
		if(isContinueButton(source))
		{
			Close();
		}
		if (isExitButton(source))
		{
            GameManager.Instance.BackStageSelect();
		}
		// The base handler runs after both checks, for every button.
		base.OnPushButton(source);
	}

	bool isContinueButton(tk2dButton source)
	{
		return source.messageName == "Continue";
	}

	bool isExitButton(tk2dButton source)
	{
		return source.messageName == "Exit";
	}

	void Update () 
	{
        // Moves down 20 units per frame, not scaled by time, and clamps at Y_POINT. For example, y
        // 55 with Y_POINT 10 goes to 35, then 15, then -5, which is clamped to 10.
        if (this.transform.localPosition.y > Y_POINT) {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y-20,this.transform.localPosition.z);
        }
        if (this.transform.localPosition.y < Y_POINT) {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, Y_POINT, this.transform.localPosition.z);
        }

        // On a first clear the badge still exists, because Open destroys it only otherwise. Every
        // 0.4 seconds its scale toggles between 1 and 0, which makes it blink.
        if (Niwatower.isNowFirstClear) {
            timeClearFirstEf += Time.deltaTime;
            if (timeClearFirstEf >= 0.4f) {
                timeClearFirstEf = 0;
                if (!timeClearBigon) {
                    timeClearBigon = true;
                    NewClearObj.transform.localScale = new Vector3(1,1,1);
                }else {
                    timeClearBigon = false;
                    NewClearObj.transform.localScale = new Vector3(0, 0, 0);
                }
            }
        }
    }



}
