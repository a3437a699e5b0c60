/*
 * Plays the opening logo as a three-step sequence in Draw: the egg drops, the text slides in from
 * the right, then a wait ends by opening a fade-in window and closing once that fade finishes. A
 * touch skips the current step.
 */
using UnityEngine;

public class UILogo : AGUI
{
	public const int LOGO_EGG = 0;
	public const int LOGO_STR = 1;
	public const int LOGO_WAIT = 2;

	public GameObject Egg_Obj;
	public GameObject Str_Obj;

	public float DisplayTime = 2.0f;
	public float Timer;
	public UIFade mFade;

	bool ExitWait;
	/// <summary>
	/// Starts at LOGO_EGG by default; Open does not reset it.
	/// </summary>
	int nowScene;

	protected override void Open()
	{
		Timer = 0.0f;
		ExitWait = false;
		base.Open();
	}
	
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
	}

	protected override void Draw()
	{
		switch(nowScene)
		{
		case LOGO_EGG:eggMove();break;
		case LOGO_STR:strMove();break;
		case LOGO_WAIT:WaitMove();break;
		}

		base.Draw();
	}
	//卵ロゴ
	private void eggMove()
	{
		if (Library.getToush())
		{
			Egg_Obj.transform.localPosition = new Vector3(Egg_Obj.transform.localPosition.x, 0, Egg_Obj.transform.localPosition.z);
		}

		// Drops 25 units per Draw until y reaches 0 or below, then moves on to the text step.
		if (Egg_Obj.transform.localPosition.y > 0)
		{
			Egg_Obj.transform.localPosition = new Vector3(Egg_Obj.transform.localPosition.x, Egg_Obj.transform.localPosition.y - 25.0f, Egg_Obj.transform.localPosition.z);
		}
		else
		{
			nowScene = LOGO_STR;
		}
	}
	//文字ロゴ
	private void strMove ()
	{
		if (Library.getToush())
		{
			Str_Obj.transform.localPosition = new Vector3(0, Str_Obj.transform.localPosition.y, Str_Obj.transform.localPosition.z);
		}
		if (Str_Obj.transform.localPosition.x > 0)
		{
			Str_Obj.transform.localPosition = new Vector3(Str_Obj.transform.localPosition.x - 40.0f, Str_Obj.transform.localPosition.y, Str_Obj.transform.localPosition.z);
		}
		else
		{
			nowScene = LOGO_WAIT;


		}
	}

	private void WaitMove()
	{
		if (Library.getToush())
		{
			// A touch fills the timer, so the next increment passes DisplayTime and the fade
			// starts at once.
			Timer = DisplayTime;
		}

		if (!ExitWait)
		{
			Timer += Time.deltaTime;
			if (Timer > DisplayTime)
			{
				GameObject fadeWindow = UIManager.Instance.CreateUIFadeIn();
				if (fadeWindow)
				{
					mFade = fadeWindow.GetComponent<UIFade>();
				}
				ExitWait = true;
			}
		}
		else if (mFade.isCloseReq())
		{
			Close();	
		}
	}
}
