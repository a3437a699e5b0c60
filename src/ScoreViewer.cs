using UnityEngine;

public class ScoreViewer : MonoBehaviour {

    public tk2dTextMesh textScore;
	public int type;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame; type 0 is points, 1 the chicken count, 2 the clear level-up
		// value; other values keep the old text.
		if(type==0)textScore.text = StageData.ResultPoint + "点";
		else if(type==1)textScore.text = StageData.ChickenNum + "匹";
		else if(type==2)textScore.text = StageData.ClearLvUp + string.Empty;
        textScore.Commit();
	}
}
