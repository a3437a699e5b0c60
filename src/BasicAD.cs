/*
 * AreaDirecter subclass that declares its own empty Start and Update.
 */
using UnityEngine;

public class BasicAD : AreaDirecter {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
