/*
 * Empty Unity component; its Start and Update do nothing.
 */
using UnityEngine;

public class DeffenceAD : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
