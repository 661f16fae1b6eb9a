/*
 * A track tile that plays scale effects when landed on, can slide sideways with LeanTween, and
 * places the blade or spike obstacles held in its obstacles array. SetMoving and MovingMaxDistance
 * pick a range and a start position, then tween to one end. When that tween completes, Move tweens
 * to the other end and chains itself, alternating through moveDirection. Reset cancels those
 * tweens, shrinks the effects and deactivates the obstacles.
 */
using UnityEngine;

public class Tile : MonoBehaviour 
{
	public GameObject objectEffect1;
	public GameObject objectEffect2;
	public GameObject objectEffect3;
	public bool isSpike;
	public int type;
	/// <summary>
	/// Sideways speed in units per second, used to turn travel distances into tween durations.
	/// </summary>
	public float speedX = 4.0f;
	public GameObject[] obstacles;
	private bool isMoving;
	private int moveDirection;
	private float maxX;
	private float minX;
	private float timeJourney;

	void Start () 
	{
	}

	void Update ()
	{
	}

	public void PlayEfectNormal()
	{
		// Only type 1 tiles play effects; each tween scales from the current size, so without
		// Reset the effects stay enlarged.
		if(type == 1)
		{
			LeanTween.scale(objectEffect1, new Vector3(1.145f,1.145f,1.0f), 0.1f);
		}
	}

	public void PlayEfectBonus()
	{
		if(type == 1)
		{
			// The staggered durations of 0.15, 0.3 and 0.45 s make the effects finish one after
			// another.
			LeanTween.scale(objectEffect3, new Vector3(1.9f,1.9f,1.0f), 0.15f);
			LeanTween.scale(objectEffect2, new Vector3(1.5f,1.5f,1.0f), 0.3f);
			LeanTween.scale(objectEffect1, new Vector3(1.145f,1.145f,1.0f), 0.45f);
		}
	}

	private void Move()
	{
		// Tweens to the end given by moveDirection, then flips it so the next completion heads the
		// other way; a range of −2..2 at speedX 4 takes 1 s per leg.
		switch(moveDirection)
		{
			case -1:
				LeanTween.moveX(this.gameObject, minX, timeJourney)
					.setEaseInOutSine()
					.setOnComplete(Move);
				break;
			case 1:
				LeanTween.moveX(this.gameObject, maxX, timeJourney)
					.setEaseInOutSine()
					.setOnComplete(Move);
				break;
		}
		moveDirection *= -1;
	}

	public void SetMoving(bool value)
	{
		isMoving = value;
		if(value)
		{
			// With ints, Random.Range(0, 2) gives 0 or 1, and 0 is turned into −1, so the
			// direction is ±1 with equal odds.
			moveDirection = Random.Range(0, 2);
			if(moveDirection == 0)
			{
				moveDirection = -1;
			}
			// Three ranges, leaning left, centred and leaning right; timeJourney is the full span
			// divided by speedX, for example 4.5 / 4 = 1.125 s.
			switch(Random.Range(0, 3))
			{
				case 0:
					minX = -3.5f;
					maxX = 1.0f;
					timeJourney = 4.5f / speedX;
					break;
				case 1:
					minX = -2.0f;
					maxX = 2.0f;
					timeJourney = 4.0f / speedX;
					break;
				case 2:
					minX = -1.0f;
					maxX = 3.5f;
					timeJourney = 4.5f/ speedX;
					break;
			}
			// The start x stays at least 0.5 inside both ends, and the first leg lasts only the
			// remaining distance divided by speedX, so it runs at the same pace as the full legs
			// that follow.
			transform.position = new Vector3(Random.Range(minX+0.5f, maxX-0.5f), 0.0f, transform.position.z);
			switch(moveDirection)
			{
				case -1:
					LeanTween.moveX(this.gameObject, minX, 
						Mathf.Abs(minX - transform.position.x) / speedX)
						.setEaseInOutSine()
						.setOnComplete(Move);
					break;
				case 1:
					LeanTween.moveX(this.gameObject, maxX, 
						(maxX - transform.position.x) / speedX)
						.setEaseInOutSine()
						.setOnComplete(Move);
					break;
			}
			// Flipped so that the Move call on completion heads back to the other end.
			moveDirection *= -1;
		}
	}

	public void MovingMaxDistance()
	{
		isMoving = true;
		moveDirection = Random.Range(0, 2);
		if(moveDirection == 0)
		{
			moveDirection = -1;
		}
		minX = -3.75f;
		maxX = 3.75f;
		// The span −3.75..3.75 is 7.5 units, which is 1.875 s per leg at speedX 4.
		timeJourney = maxX * 2 / speedX;
		transform.position = new Vector3(Random.Range(minX+0.5f, maxX-0.5f), 0.0f, transform.position.z);
		switch(moveDirection)
		{
			case -1:
				LeanTween.moveX(this.gameObject, minX, 
					Mathf.Abs(minX - transform.position.x) / speedX)
					.setEaseInOutSine()
					.setOnComplete(Move);
				break;
			case 1:
				LeanTween.moveX(this.gameObject, maxX, 
					(maxX - transform.position.x) / speedX)
					.setEaseInOutSine()
					.setOnComplete(Move);
				break;
		}
		moveDirection *= -1;
	}

	public void ActivateBlade(int level, int directionBlade)
	{
		switch(level)
		{
			case 1:
				// The int overload of Range gives 1 to 6, and the second blade sits 7 to its left;
				// x 3 puts the blades at 3 and −4.
				float x = Random.Range(1, 7);
				obstacles[0].SetActive (true);
				obstacles[0].transform.position = new Vector3(x,0.2f,transform.position.z);
				obstacles[0].GetComponent<Blade>().SetDirection(directionBlade);
				obstacles[1].SetActive (true);
				obstacles[1].transform.position = new Vector3(x-7,0.2f,transform.position.z);
				obstacles[1].GetComponent<Blade>().SetDirection(directionBlade);
				break;
			case 2:
				// Three blades 14/3 ≈ 4.67 apart, starting from x in 4..6.5; x 5 gives 5, 0.33 and
				// −4.33.
				float step = 14.0f/3;
				x = Random.Range(4.0f, 6.5f);
				obstacles[0].SetActive (true);
				obstacles[0].transform.position = new Vector3(x,0.2f,transform.position.z);
				obstacles[0].GetComponent<Blade>().SetDirection(directionBlade);
				obstacles[1].SetActive (true);
				obstacles[1].transform.position = new Vector3(x-step,0.2f,transform.position.z);
				obstacles[1].GetComponent<Blade>().SetDirection(directionBlade);
				obstacles[2].SetActive (true);
				obstacles[2].transform.position = new Vector3(x-step*2,0.2f,transform.position.z);
				obstacles[2].GetComponent<Blade>().SetDirection(directionBlade);
				break;
		}
	}

	public void ActivateSpike(int level, int directionType)
	{
		switch(level)
		{
			case 1:
				obstacles[0].SetActive (true);
				// The int overload of Range puts the spike at a whole-number x from −3 to 3; its
				// direction is then chosen at random.
				obstacles[0].transform.position = new Vector3(Random.Range(-3, 4), 
					1.0f, transform.position.z);
				Spike p = obstacles[0].GetComponent<Spike>();
				if (Random.Range (0, 2) == 1) {
					p.SetDirection (1.0f);
				} else {
					p.SetDirection (-1f);
				}
				break;
			case 2:
				obstacles[0].SetActive (true);
				obstacles[0].transform.position = new Vector3(-2.5f, 
					1.0f, transform.position.z);
				obstacles[1].SetActive (true);
				obstacles[1].transform.position = new Vector3(2.5f, 
					1.0f, transform.position.z);
				// directionType sets the pair's directions: 0 toward each other, 1 both right, 2
				// apart, 3 both left; any other value leaves their velocities unchanged.
				switch(directionType)
				{
					case 0:
						obstacles[0].GetComponent<Spike>().SetDirection(1);
						obstacles[1].GetComponent<Spike>().SetDirection(-1);
						break;

					case 1:
						obstacles[0].GetComponent<Spike>().SetDirection(1);
						obstacles[1].GetComponent<Spike>().SetDirection(1);
						break;
					case 2:
						obstacles[0].GetComponent<Spike>().SetDirection(-1);
						obstacles[1].GetComponent<Spike>().SetDirection(1);
						break;
					case 3:
						obstacles[0].GetComponent<Spike>().SetDirection(-1);
						obstacles[1].GetComponent<Spike>().SetDirection(-1);
						break;
				}
				break;
		}
	}

	public void SetSpeed(float s)
	{
		speedX = s;
	}

	public void DeactivateObstacle()
	{
		// isSpike decides which component is stopped, so every entry must carry that component;
		// each one is stopped and then hidden.
		if(isSpike)
		{
			foreach(GameObject obs in obstacles)
			{
				obs.GetComponent<Spike>().SetDirection(0);
				obs.SetActive(false);
			}
		}
		else
		{
			foreach(GameObject obs in obstacles)
			{
				obs.GetComponent<Blade>().SetDirection(0);
				obs.SetActive(false);
			}
		}
	}

	public void Reset()
	{
		// Cancels the tweens on the tile itself, which ends the Move chain before the tile is
		// reused.
		LeanTween.cancel(this.gameObject);
		// Only objectEffect1 is checked, so a tile that sets it must also set the other two.
		if(objectEffect1 != null)
		{
			objectEffect1.transform.localScale = 
				objectEffect2.transform.localScale = 
				objectEffect3.transform.localScale = new Vector3(0.8f,0.8f,1.0f);
		}
		isMoving = false;
		DeactivateObstacle();
	}
}
