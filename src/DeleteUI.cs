using UnityEngine;

/// <summary>
/// Behaviour with empty Start and Update methods.
/// </summary>
public class DeleteUI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
