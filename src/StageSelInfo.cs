/*
 * Fills a stage info panel with the stage name and its shadow, a "Stage N" label, difficulty
 * stars, the continue button and the clear icon. The data comes from StageManager's settings,
 * UserData and StageData. Setup sets StageNo and redraws, and Update also redraws when the current
 * stage changes. MyData keeps a copy of the drawn values.
 */
using UnityEngine;

public class StageSelInfo : MonoBehaviour {
	public tk2dButton ButtonNewGame;
	public tk2dButton ButtonContinue;

	[System.Serializable]
	public class StageSelData{
		public string	Name;
		public int		No;
		public int		Difficulty;
		public bool		ExistSave;
		public int		LoopCount;
		public bool		Clear;
		public bool		Unlock;

		public StageSelData(){
			// Placeholder values are used until updateStr overwrites the name, number and
			// difficulty.
			Name		= "？？？？";
			No			= 0;
			Difficulty	= 1;
			ExistSave	= false;
			LoopCount	= 0;
			Clear		= false;
			Unlock		= true;
		}
	}

	public tk2dTextMesh	TextName;
	public tk2dTextMesh TextNameShadow;
	public tk2dTextMesh	TextNo;

	public tk2dSprite	ClearIcon;

	public GameObject[] stars;
	public int StarCount;
	public GameObject StarRoot;

	public int StageNo;

	public StageSelInfo.StageSelData MyData;

	// Use this for initialization
	void Start () {

		updateStr ();
	}
	
	/// <summary>
	/// Starting at -1 means the first frame redraws whenever the current stage differs from this
	/// page.
	/// </summary>
	private int mSeenStage = -1;

	// Update is called once per frame
	void Update () {
		// Redraws once each time the current stage changes to another page.
		if (StageNo != UserData.Instance.getnowStage() && mSeenStage != UserData.Instance.getnowStage()) {
			updateStr();
		}
		mSeenStage = UserData.Instance.getnowStage();
	}

	private void updateStr(){
		
		//違反しないようにした...のはいいけど場所移動してないで！
		StageSetting setting=null;
		setting = StageManager.Instance.Setting;
		
		MyData.Name = setting.get_stageNames(StageNo);
		MyData.No = StageNo;
		
		MyData.Difficulty = setting.get_Difficulty(StageNo);

		TextName.text = MyData.Name;
		TextName.Commit();

		TextNameShadow.text = MyData.Name;
		TextNameShadow.Commit();
		
		// Stages are shown counting from one, so StageNo 0 reads "Stage1".
		TextNo.text   = "Stage" + (MyData.No+1);
		TextNo.Commit();
		
		// Star i is shown only when i is below Difficulty, so a difficulty of 3 with five stars
		// shows the first three.
		for (int i = 0; i < stars.Length; i++) {
			if(i>= MyData.Difficulty){
				stars[i].active = false;
			}else{
				stars[i].active = true;
			}
		}
		
		CountinueCheck (StageNo);

		if (UserData.Instance.get_ClearStage (StageNo)) {
			// The clear icon is shown by scaling it to 1. Nothing here scales it back down for an
			// uncleared stage.
			ClearIcon.scale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
	}

	public void Setup(int stageno){
		StageNo = stageno;
		
		updateStr ();
	}
	
	private GameObject CreateStart()
	{
		GameObject ret = null;
		GameObject star_pf= Resources.Load("UI/Common/Star") as GameObject;
		if (star_pf) {
			GameObject star = Instantiate( star_pf ) as GameObject;
			if(star){
				star.transform.parent = StarRoot.transform;
			}
		}
		
		return ret;
	}
	
	/// <returns>The star position.</returns>
	private Vector3 GetStarPosition(int index){
		// Stars sit 15 units apart along x, so index 2 lands at x 30.
		return new Vector3(15.0f*index, 0.0f, 0.0f );
	}
	
	/// <param name="stageNo">Stage number.</param>
	private void CountinueCheck (int stageNo){
		bool bLoadSkip=false;
		// For stage 0, the stage-0 save is loaded first. If that leaves nowArea at 0, the continue
		// button is treated as unavailable.
		if (stageNo == 0) {
			StageData.Instance.LoadStage(0);
			if(StageData.nowArea==0)bLoadSkip=true;
		}
		if ( !bLoadSkip && StageData.Instance.ExistStage (stageNo)) {
			// Moving to z -1 brings the continue button forward. Otherwise it is scaled to zero
			// and deactivated.
			ButtonContinue.transform.localPosition = new Vector3 (ButtonContinue.transform.localPosition.x, ButtonContinue.transform.localPosition.y, -1.0f);
		} else {
			ButtonContinue.transform.localScale = new Vector3 (0.0f, 0.0f, 0.0f);
			ButtonContinue.transform.gameObject.active = false;
		}
	}

}
