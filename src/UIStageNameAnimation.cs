/*
 * Slides a stage name banner left from x=0, holds it, slides it back right and closes it, using a
 * four-step state machine in Draw. Steps only advance while the game is playing, and the banner is
 * destroyed outright once the flow reaches stage select.
 */
using UnityEngine;

public class UIStageNameAnimation : AGUI
{
    public tk2dTextMesh mTextWhite;
    public tk2dTextMesh mTextBlack;

    public enum Step
    {
        In,
        Stop,
        Out,
		Exit,
        Num,
    }
    public Step CurrentStep = Step.In;
    public float Timer = 0.0f;
	public Vector3 Position;

	const float ScrollValue = 512f;

	protected override void Open()
	{
		Timer = 0.0f;
		NextStep(Step.In);
		Position = base.transform.localPosition;

		Position.x = 0f;
		base.transform.localPosition = Position;
		base.Open();
	}
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
	}
	protected override void Draw()
	{
		if(GameManager.Instance.GetFlow()==GameManager.GameFlow.StageSelect)
		{
			Destroy(this.gameObject);
			return;
		}
		if(GameManager.Instance.isPlayGame())
		{
			switch(CurrentStep)
			{
			case Step.In: MoveIn(); break;
			case Step.Stop: MoveStop(); break;
			case Step.Out: MoveOut(); break;
			case Step.Exit: MoveExit(); break;
			}
		}

		base.Draw();
	}

	/// <summary>
	/// Each step times itself from zero.
	/// </summary>
	private void NextStep(Step step)
	{
		CurrentStep = step;
		Timer = 0.0f;
	}

	private void MoveIn()
	{
		AddX(-AddValue);
		Timer += Time.deltaTime;
		if(Timer > 1)
		{
			NextStep(Step.Stop);
		}
	}
	private void MoveStop()
	{
		Timer += Time.deltaTime;
		if(Timer > 3.80f)
		{
			NextStep(Step.Out);
		}
	}
	private void MoveOut()
	{
		AddX(AddValue);
		Timer += Time.deltaTime;
		if(Timer > 1.80f)
		{
			NextStep(Step.Exit);
		}
	}

	private void MoveExit()
	{
		Close();
	}

	/// <summary>
	/// 512 units per second: the 1 second of In moves the banner about 512 left, and the 1.8
	/// seconds of Out then move it about 921 right.
	/// </summary>
	private float AddValue
	{
		get
		{
			return ScrollValue * Time.deltaTime;
		}
	}
	private void AddX(float x)
	{
		Position.x += x;
		transform.localPosition = Position;
	}

	/// <summary>
	/// Both meshes get the same text; either may be unassigned.
	/// </summary>
	public void SetText(string text)
	{
		if(mTextWhite)
		{
			mTextWhite.text = text;
			mTextWhite.Commit();
		}
		if(mTextBlack)
		{
			mTextBlack.text = text;
			mTextBlack.Commit();
		}
	}
}
