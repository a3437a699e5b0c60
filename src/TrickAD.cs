/*
 * Empty Unity component; its Start and Update do nothing.
 */
using UnityEngine;

public class TrickAD : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
