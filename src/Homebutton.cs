using UnityEngine;

/// <summary>
/// Has no behaviour of its own; the Home action is in AGUI.
/// </summary>
public class Homebutton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
