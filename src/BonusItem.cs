/*
 * Shows a bonus pickup that stays hidden for a second and then hops up and falls back to its
 * starting height. It then squashes and springs back, rests, and finally shrinks away while
 * drifting diagonally until it destroys itself. A single step counter drives the sequence. Every
 * timing test reads one running timer, and the whole sequence freezes while the game is stopped.
 */
using UnityEngine;

public class BonusItem : moveBase
{
	public StageManager.BonusType BonusType;
	private const float WAIT_TIME = 1.0f;
	/// <summary>
	/// Compared against the same timer as WAIT_TIME, so the upward hop lasts only from about 1.0 s
	/// to 1.4 s.
	/// </summary>
	private const float UP_MOVE_TIME = 1.4f;

	/// <summary>
	/// Counts from Start and is never reset, so each threshold (1.0, 1.4, 5.0 s) is measured from
	/// spawn.
	/// </summary>
	private float timer;
	/// <summary>
	/// Landing height: the fall ends once the item gets back to this y.
	/// </summary>
	private float baseY;
	public  float speed;

	private const int STEP_WAIT = 0;
	private const int STEP_JUMP = 1;
	private const int STEP_DOWN = 2;
	private const int STEP_PUSH = 3;
	private const int STEP_PUSH_TURN = 4;
	private const int STEP_PUSH_WAIT = 5;
	private const int STEP_PUSH_ERASE = 6;
	private int step;

	void Start()
	{
		timer = 0;
		baseY = transform.localPosition.y;
		// Adds 0 to 2 to the inspector speed, so items spawned together move apart.
		speed += Random.Range(0.0f, 2.0f);

		tk2dSprite sprite = (tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite));
		// Zero sprite scale keeps the item invisible until STEP_WAIT ends.
		sprite.scale = new Vector3(0, 0, 0);
	}

	void Update()
	{
	
		//停止処理
		if(GameManager.isGameStop())return;


		float scaleAdd = Time.deltaTime * 6;

		switch(step)
		{
		case STEP_WAIT:
			if(timer > WAIT_TIME)
			{
				step = STEP_JUMP;

				tk2dSprite sprite2 = (tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite));
				sprite2.scale = new Vector3(1, 1, 1);
			}
			break;
		case STEP_JUMP:
			if(timer < UP_MOVE_TIME)
			{
				RotMove(90.0f, speed, true);
			}
			else
			{
				step = STEP_DOWN;
			}
			break;
		case STEP_DOWN:
			if(transform.localPosition.y > baseY)
			{
				// Falls at two thirds of the rising speed, so the descent takes longer than the
				// hop.
				RotMove(270.0f, speed * (2.0f / 3.0f), true);
			}
			else
			{
				step = STEP_PUSH;
			}
			break;
		case STEP_PUSH:
			float scaleX = transform.localScale.x;
			float scaleY = transform.localScale.y - scaleAdd;
			setScale(scaleX, scaleY);

			// The shift is per frame, not per second, while y scale shrinks 6 per second down to
			// 0.5.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 4, transform.localPosition.z);

			if(scaleY <= 0.5f)
			{
				step = STEP_PUSH_TURN;
			}
			break;
		case STEP_PUSH_TURN:
			scaleX = transform.localScale.x;
			scaleY = transform.localScale.y + Time.deltaTime * 1.0f;
			setScale(scaleX, scaleY);

			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 4.0f / 6.0f, transform.localPosition.z);
			
			if(scaleY >= 1.0f)
			{
				step = STEP_PUSH_WAIT;
			}
			break;
		case STEP_PUSH_WAIT:
			// Five seconds after spawn, not five seconds after the bounce.
			if(timer >= 5.0f)
			{
				step = STEP_PUSH_ERASE;
			}
			break;
		case STEP_PUSH_ERASE:
			// Both axes shrink at 1 per second, so a scale of 1 vanishes in about 1 s.
			scaleX = transform.localScale.x - Time.deltaTime * 1.0f;
			scaleY = transform.localScale.y - Time.deltaTime * 1.0f;
			setScale(scaleX, scaleY);
			RotMove(45.0f, Time.deltaTime * 2.0f, true);

			if(scaleX <= 0.0f)
			{
				DestroyObject (gameObject);
			}
			break;
		default:
			break;
		}
		timer += Time.deltaTime;
	}
}
