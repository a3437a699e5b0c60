using UnityEngine;

/*
	ルートを作るためのマップ情報をデータに持つクラス
	戦闘画面外で使うクラス
 */
[System.Serializable]
public class MapStage : MonoBehaviour
{
	public MapTable mTable;
	public int width = 64;
	public int height = 64;
	public int column = 1;
	public int row = 1;
	
	void Awake() {
	}
		
	// Use this for initialization
	void Start () {
		// This reads the grid in Start, so MapGrid.Instance must already be set by its own Awake.
		mTable = MapGrid.Instance.getMapTable();
	}
	
	// Update is called once per frame
	void Update () {
	}

}
