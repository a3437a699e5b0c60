using UnityEngine;

/// <summary>
/// Writes the current area name once at start; later changes are not shown.
/// </summary>
public class StageNameSetter : MonoBehaviour {
	public tk2dTextMesh TextStageArea;

	// Use this for initialization
	void Start () {
		if (TextStageArea) {
			TextStageArea.text = StageManager.Instance.StageAreaName;
			TextStageArea.Commit();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
