/*
 * In edit mode, keys 1 to 6 end editing and send the game manager to a fixed flow. The up and down
 * arrows step through stage numbers that have a saved map file. The heading shows the current
 * flow, the selected number, and NotFound when the last search found no save. Key 2 sets the
 * selected number as the current stage before starting the game init flow.
 */
using UnityEngine;

/// <summary>
/// ステージエディタ表示系
/// </summary>
public class EditFlow : Editter
{
	//デバッグステージ番号:ローカルステージ名
	public int		DebugSelectStageNo = 0;
	/// <summary>
	/// Becomes false at the start of each search and true only when a save file is found for the
	/// chosen number.
	/// </summary>
	public bool		DebugSelectFlag = false;

	KeyCode		key_GotoWebTop = KeyCode.Alpha1;
	KeyCode		key_GotoGameInit = KeyCode.Alpha2;
	KeyCode		key_GotoAreaResult = KeyCode.Alpha3;
	KeyCode		key_GotoStageResult = KeyCode.Alpha4;
	KeyCode		key_GotoGameOver = KeyCode.Alpha5;
	KeyCode		key_GotoConguratulations = KeyCode.Alpha6;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isEditMode ()) {
			if(Input.GetKeyDown(key_GotoWebTop)){
				EndEdit();
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.WebMenu);
			}else if(Input.GetKeyDown(key_GotoGameInit)){
				EndEdit();
				StageData.setnowStage(DebugSelectStageNo);
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.GameInit);
			}else if(Input.GetKeyDown(key_GotoAreaResult)){
				EndEdit();
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.AreaResult);
			}else if(Input.GetKeyDown(key_GotoStageResult)){
				EndEdit();
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.StageResult);
			}else if(Input.GetKeyDown(key_GotoGameOver)){
				EndEdit();
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.GameOver);
			}else if(Input.GetKeyDown(key_GotoConguratulations)){
				EndEdit();
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.Conguratulation);
			}else if(Input.GetKeyDown(KeyCode.UpArrow)){
				SearchNextStage();
				UpdateText();
			}else if(Input.GetKeyDown(KeyCode.DownArrow)){
				SearchPrevStage();
				UpdateText();
			}
		}
	}


	protected override void OnBegin ()
	{
		UpdateText ();
		base.OnBegin ();
	}

	void UpdateText()
	{
		midashiText = "Now (" + GameManager.Instance.GetFlow ().ToString () + ")" +
					"\n[1]Web[2]Gini[3]Ares[4]Sres[5]Gover[6] cong" +
					"\n[UP,DOWN]JumpStageNo[" + DebugSelectStageNo + "]";
		if(DebugSelectFlag == false){
			midashiText += "NotFound";
		}

		CommitText ();
	}

	/// <summary>
	/// ステージ番号を見つける（上）
	/// </summary>
	private void SearchNextStage(){
		int i = 1;
		int newNo = 0;
		DebugSelectFlag = false;
		int safetyCnt = 100;
		// Stage numbers wrap within 0 to 999, so searching up from 998 checks 999, then 0, then 1.
		// The search stops at the first number with a save. After 100 misses, the selection still
		// moves to the last number checked, which is the start plus 100.
		for (i = 1; safetyCnt > 0; safetyCnt--) {
			int no = DebugSelectStageNo + i;
			if(no >= 1000){
				no -= 1000;
			}
			if(isExistStageSave(no) == true){
				newNo = no;
				DebugSelectFlag = true;
				break;
			}else{
				newNo = no;
			}
			//前方にSaveはあるかな？
			i++;
		}

		DebugSelectStageNo = newNo;
	}
	
	/// <summary>
	/// ステージ番号を見つける（下）
	/// </summary>
	private void SearchPrevStage(){
		int i = 1;
		int newNo = 0;
		DebugSelectFlag = false;
		int safetyCnt = 100;
		for (i = 1; safetyCnt > 0; safetyCnt--) {
			int no = DebugSelectStageNo - i;
			// Searching down wraps the other way, so from 1 it checks 0, then 999, then 998, with
			// the same 100-number limit.
			if(no < 0){
				no += 1000;
			}
			if(isExistStageSave(no) == true){
				newNo = no;
				DebugSelectFlag = true;
				break;
			}else{
				newNo = no;
			}
			//後方にSaveはあるかな？
			i++;
		}
		
		DebugSelectStageNo = newNo;
	}

	private bool isExistStageSave(int no)	
	{
		// A stage counts as available when the ES2 file at the path built for its number exists.
		string filepath = MapData.BuildFilePath (no);
		
		return ES2.Exists (filepath);
	}
}
