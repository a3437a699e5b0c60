using UnityEngine;

/// <summary>
/// AGUI subclass whose button handler only calls the base one.
/// </summary>
public class AGUITest : AGUI
{
	void Start() 
	{
	
	}
	
	void Update()
	{
	
	}
	
	protected override void OnPushButton (tk2dButton source)
	{
		base.OnPushButton (source);
	}
}
