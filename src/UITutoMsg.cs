/*
 * Tutorial message box run entirely from Draw by the tutorial state in Niwatower.tutoClass. In the
 * start state it slides in from the right, and a touch advances the tutorial. In the end state a
 * touch finishes the tutorial and slides the box out to be destroyed. Whenever the state changes,
 * the text and Y position switch to the matching entries of Msgs and MsgsYPoint.
 */
using UnityEngine;

public class UITutoMsg	: AGUI
{
	//--------------------------------------------------
	// Public
	//--------------------------------------------------
	public tk2dTextMesh msg;

	// 表示内容文字の配列
	public string[] Msgs;
	/// <summary>
	/// Read in step with Msgs at indexes 0 to 4, so both arrays need at least five entries.
	/// </summary>
	public float[] MsgsYPoint;

	public float MoveYPointNow;
	
	const float WAIT_MAX = 0.3f;
	/// <summary>
	/// Delay before a touch may advance the tutorial; the start and end states share it, and it is
	/// reset to WAIT_MAX after each advance.
	/// </summary>
	float waitStart = WAIT_MAX;

	Tutorial.Tutorial_CharaSelType nowTutoType;

	bool end;

	protected override void Open()
	{
		Library.soundPlay ( "sound_create");
		base.Open();
	}

	void click(tk2dButton source)
	{

	}

	protected override void Draw()
	{
		// Exit: slides right at 600 units per second and is destroyed at x >= 800, skipping all
		// tutorial handling.
		if(end)
		{
			gameObject.transform.localPosition = new Vector3(
			                                                 gameObject.transform.localPosition.x + Time.deltaTime*600f ,
			                                                 gameObject.transform.localPosition.y,
			                                                 gameObject.transform.localPosition.z
			                                                 );
			if(gameObject.transform.localPosition.x >= 800.0f)
			{
				Destroy(gameObject);
			}
			return;
		}

		if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_START)
		{
			if(gameObject.transform.localPosition.x >0f)
			{
				gameObject.transform.localPosition = new Vector3(
																 gameObject.transform.localPosition.x - Time.deltaTime*600f ,
				                                                 gameObject.transform.localPosition.y,
																 gameObject.transform.localPosition.z
				                                                 );
				// A touch during the slide snaps the box to x=0.
				if(gameObject.transform.localPosition.x <= 0f || Library.getToush())
				{
					gameObject.transform.localPosition = new Vector3(
					                                                 0f ,
					                                                 gameObject.transform.localPosition.y,
					                                                 gameObject.transform.localPosition.z
					                                                 );
				}
			}
			else{
				// The countdown keeps touches in the first 0.3 seconds at rest, such as the one
				// that snapped the box, from also advancing the tutorial.
				waitStart -= Time.deltaTime;
				if(waitStart<= 0f)
				if(Library.getToush())
				{
					Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_SEL_SOLZYA);
					waitStart = WAIT_MAX;
				}
			}
		}
		if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_END)
		{
			waitStart -= Time.deltaTime;
			if(waitStart<= 0f)
			if(Library.getToush())
			{
				Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_NONE);
				// Marks the tutorial finished; the exit slide starts on the next Draw.
				Niwatower.tutoClass.firstTutoEnd = true;
				waitStart = WAIT_MAX;
				end = true;
			}
		}

		// Runs after the checks above, so a state set by a touch is shown in the same call.
		if(nowTutoType != Niwatower.tutoClass.getNowTutoRialType())
		{
			if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_START)
			{
				msg.text = Language.Get(Msgs[0]);
				MoveYPointNow = MsgsYPoint[0];
			}
			else if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SEL_SOLZYA	)
			{
				msg.text = Language.Get(Msgs[1]);
				MoveYPointNow = MsgsYPoint[1];
			}
			else if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SLIDE	)
			{
				msg.text = Language.Get(Msgs[2]);
				MoveYPointNow = MsgsYPoint[2];
			}
			else if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_CATEGORY	)
			{
				msg.text = Language.Get(Msgs[3]);
				MoveYPointNow = MsgsYPoint[3];
			}
			else if(Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_END	)
			{
				msg.text = Language.Get(Msgs[4]);
				MoveYPointNow = MsgsYPoint[4];
			}

			msg.Commit();
			nowTutoType = Niwatower.tutoClass.getNowTutoRialType();
		}

		// Y is applied on every call, so MoveYPointNow overrides any other vertical change.
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
		                                                 MoveYPointNow,
		                                                 gameObject.transform.localPosition.z);
	}
}
