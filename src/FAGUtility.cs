/*
 * Empty Unity component; its Start and Update do nothing.
 */
using UnityEngine;

public class FAGUtility : MonoBehaviour {
    
	void Start() 
	{
	}
	
	void Update() 
	{
	}
}
