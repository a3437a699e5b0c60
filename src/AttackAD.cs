/*
 * Empty Unity component; its Start and Update do nothing.
 */
using UnityEngine;

public class AttackAD : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
