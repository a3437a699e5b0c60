/*
 * Counts an earned amount into a running total on screen. PlusNum is the amount still to add and
 * NowNum is the total shown. After a 1.5 second wait, each tick every 0.06 seconds moves 1 crystal
 * or 50 gold from one to the other. A touch jumps straight to the final total.
 */
using UnityEngine;

public class Result_Score_Move : MonoBehaviour {
    public tk2dTextMesh textScore;
    public tk2dTextMesh textScore2;
    private int PlusNum;
	private int NowNum;

	private bool end;

	private float waitTimer = 1.5f;

	public enum RESULT_TYPE : int
	{
		End_Cristal=0,
		Normal_Cristal,
		Normal_Gold,
		Num,
	}
	public RESULT_TYPE type = RESULT_TYPE.End_Cristal;
  
    void setVal(int val)
    {
        PlusNum = val;
        textScore.text = val + string.Empty;
        textScore.Commit();
    }

    void setValNum(int val)
    {
        NowNum = val;
        textScore2.text = val + string.Empty;
        textScore2.Commit();
    }

	// Use this for initialization
	void Start () {
		switch( type )
		{
		case RESULT_TYPE.End_Cristal:
			setVal(Niwatower.Get_Result_ConglaCristal());
			setValNum(Niwatower.Get_Result_ConglaCristal_Now());
			break;
		case RESULT_TYPE.Normal_Cristal:
			setVal(Niwatower.Get_Result_Cristal());
			setValNum(Niwatower.Get_Result_Cristal_Now());
			break;
		case RESULT_TYPE.Normal_Gold:
			setVal(Niwatower.Get_Result_Gold());
			setValNum(Niwatower.Get_Result_Gold_Now());
			break;
		}
    }

    void Update()
    {
		if(waitTimer>0.0f)
		{
			waitTimer-=Time.deltaTime;
			return;
		}

		// Once end is set it stays true, so every later tick writes the final stored total and
		// zero.
		if(Library.getToush())end=true;


		// After the initial 1.5 second delay, later steps come every 0.06 seconds.
		waitTimer=0.06f;
		switch( type )
		{
		case RESULT_TYPE.End_Cristal:
			if(end){
			    setValNum(UserData.Cristal);
			    setVal(0);
			}
			else if (PlusNum >= 1)
			{
			    setVal(PlusNum - 1);
			    setValNum(NowNum + 1);
				Library.soundPlay("sound_Item",true);
			}
			else
			{
				// When the crystals run out, end is set, and the next tick shows UserData.Cristal.
				end=true;
			}
			break;
		case RESULT_TYPE.Normal_Cristal:
			if(end){
			    setValNum(UserData.Cristal);
			    setVal(0);
			}
			else if(PlusNum >= 1)
			{
			    setVal(PlusNum - 1);
			    setValNum(NowNum + 1);
				Library.soundPlay("sound_Item",true);
			}
			else
			{
				end=true;
			}
			break;

		case RESULT_TYPE.Normal_Gold:
			if(end){
			    setValNum(StageData.getMoney());
			    setVal(0);
			}
			else if(PlusNum >= 50)
			{
			    // Starting from PlusNum 120 and NowNum 0, the ticks go 70/50, then 20/100, then
			    // the remainder branch gives 0/120.
			    setVal(PlusNum - 50);
			    setValNum(NowNum + 50);
				Library.soundPlay("sound_Item",true);
			}
			else
			{
			    setValNum(NowNum + PlusNum);
			    setVal(0);
				end=true;
			}
			break;
		}
    }
}
