using UnityEngine;

/// <summary>
/// Hook for a Twitter button; Twitter currently does nothing.
/// </summary>
public class TwitterButton : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	public void Twitter() {
	}
}
