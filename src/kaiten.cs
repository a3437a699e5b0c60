using UnityEngine;

public class kaiten : moveBase
{
	public GameObject obj;
	private float Angle;
	private charaStatus status;

	// Use this for initialization
	void Start ()
	{
		// Reads the status from obj, so obj must be assigned before Start.
		status = (charaStatus)obj.GetComponent(typeof(charaStatus));
	}
	
	// Update is called once per frame
	void Update ()
	{
		//停止処理
		if(GameManager.isGameStop())return;

		// A random per-frame speed of 8 to 12 degrees per second makes the spin jitter.
		Angle -= Time.deltaTime * Random.Range(8,13);
		setAngleZ(gameObject.transform,Angle);
		// Removed once the tracked unit dies.
		if(status.getLife() <= 0)Destroy(gameObject);
	}
}
