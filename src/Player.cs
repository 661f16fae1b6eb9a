/*
 * Drives a bouncing ball through the IDLE, WAITING, PLAYING and GAME_OVER states. On mobile,
 * touches start play and steer a target x. In PLAYING, each frame the ball follows a sine arc
 * forward while easing toward that target. Path points queued by AddPathPoint or InsertPathPoint
 * are judged one per landing and removed when the landing succeeds. A miss or an Obstacle trigger
 * calls GameOver, which may offer a second chance. Reset, SecondChance and the landing code share
 * speed, jumpTime and currentPosZ, which together fix where each arc starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour 
{
	/// <summary>
	/// Values held in playerStatus; Update only moves the ball in PLAYING, and HandleInput only
	/// reacts in WAITING and PLAYING.
	/// </summary>
	public const int IDLE = -1;
	public const int WAITING = 0;
	public const int PLAYING = 1;
	public const int GAME_OVER = 2;

	public GameData gameData;
	public Ads ads;
	public GameMenu gameMenu;
	public GameOverMenu gameOverMenu;
	public Track track;

	private string tagGem = "Gem";
	private string tagObstacle = "Obstacle";
	private Rigidbody rigid_body;
	private AudioSource audioLanding;
	private AudioSource audioGem;
	private AudioSource audioGameover;
	/// <summary>
	/// Sounds for a streak of perfect landings; the counter is increased before use, so indices 1
	/// to 5 play as the streak grows and index 5 repeats after that, which leaves index 0 unplayed
	/// by this code.
	/// </summary>
	private AudioSource[] audioLandingPerfect = new AudioSource[6];
	private List<PathPoint> listPathPoint = new List<PathPoint>();
	/// <summary>
	/// Perfect-landing streak that picks the perfect sound and sets the achievement flags; a
	/// non-perfect bonus landing or Reset sets it back to 0.
	/// </summary>
	private int perfectLandingCounter;
	public bool isPerfectL5;
	public bool isPerfectL10;
	public bool isPerfectL15;
	public bool isPerfectL20;
	//Touch Controller
	private float currentTouchX;
	private float deltaX;
	/// <summary>
	/// World units moved per pixel of horizontal drag, set by SetSteeringSensitivity.
	/// </summary>
	private float screenToWorld;
	private float dragDirection;
	/// <summary>
	/// Target x that MovePlayer eases toward; drags add to it, and Reset and SecondChance set it
	/// back to 0.
	/// </summary>
	private float new_x_pos;
	private float xVelocity;
	//Jump Controller
	private float y_max = 2.5f;
	private float fallingSpeed;
	private bool isTouchOnPlaying;
	private bool is2ndChanceUsed;
	public int playerStatus;
	/// <summary>
	/// Scales both arc progress and spin; it starts at 0.8 and grows with each successful landing.
	/// </summary>
	private float speed = 0.8f;
	/// <summary>
	/// Z at the start of the current arc; each landing adds 6, the z distance the arc covers while
	/// jumpTime goes from 0 to 0.5.
	/// </summary>
	public float currentPosZ;
	/// <summary>
	/// Arc progress: 0 to 0.5 is one jump from take-off to landing, which is an angle of 0 to 180
	/// degrees.
	/// </summary>
	private float jumpTime;
	private Vector3 lastPos;

	void Start () 
	{
		rigid_body = GetComponent<Rigidbody>();
		// Expects at least nine AudioSource components in a fixed order: landing uses the first
		// one, then come gem at 1, game over at 2, and six perfect-landing sounds at indices 3 to
		// 8.
		AudioSource[] aud = GetComponents<AudioSource> ();
		audioLanding = GetComponent<AudioSource>();
		audioGem = aud [1];
		audioGameover = aud [2];
		for (int i = 0; i < 6; i++) 
		{
			audioLandingPerfect[i] = aud [i + 3];
		}
		// Needs gameData to be assigned, because the touch sensitivity is read from it here.
		SetSteeringSensitivity();
		playerStatus = IDLE;
	}

	void Update () 
	{
		// Touch input is read only on mobile platforms; elsewhere nothing in this class starts
		// play or steers.
		if (Application.isMobilePlatform) 
		{
			HandleInput ();
		}
		switch (playerStatus)
		{
			case PLAYING:
				MovePlayer();
				// Spins the ball about x at 720 degrees per second times speed, which is 576 at
				// the starting speed of 0.8.
				transform.Rotate(-720 * speed * Time.deltaTime, 0.0f, 0.0f);
				
				break;
			case GAME_OVER:
				break;
		}
		
	}

	void OnTriggerEnter(Collider coll) 
	{
		// Triggers are ignored outside PLAYING, so a ball that is falling after GameOver cannot
		// collect gems or end the game a second time.
		if (playerStatus == PLAYING) 
		{
			if(coll.gameObject.tag.Equals(tagGem))
			{
				if (gameData.IsSoundActivate ()) 
				{
					audioGem.Play ();
				}
				gameMenu.AddGem (1);
			}
			else if(coll.gameObject.tag.Equals(tagObstacle))
			{
				// true marks a hit while airborne, which GameOver turns into an upward launch with
				// gravity on.
				GameOver (true);
			}
		}
		
	}

	private void HandleInput()
	{
		switch(playerStatus)
		{
			case WAITING:
				// The first new touch starts the run and records its x as the base for the next
				// drag; it also starts the track colour change and the second-chance timer.
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Began)
					{
						currentTouchX = Input.GetTouch(0).position.x;
						SetPlayerStatus(PLAYING);
						gameMenu.HideInstruction ();
						if (gameData.IsSoundActivate ()) 
						{
							gameMenu.audioStartGame.Play ();
						}
						track.StartColorChanging();
						gameOverMenu.StartTimer2Chance ();
					}
				}
				break;
			case PLAYING:
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					switch(touch.phase)
					{
						case TouchPhase.Began:
							// Began and Ended only rebase currentTouchX, so lifting a finger and
							// touching again elsewhere does not make the ball jump in x.
							currentTouchX = touch.position.x;
							break;

						case TouchPhase.Moved :
							// The pixel distance since the last sample, times screenToWorld and
							// signed by the drag direction, is added to the target x; for example,
							// 90 px to the right at 0.0111 per pixel adds about 1.0.
							deltaX = Mathf.Abs(currentTouchX - touch.position.x);
							if(touch.position.x > currentTouchX)
							{
								dragDirection = 1;
							}
							else if(touch.position.x < currentTouchX)
							{
								dragDirection = -1;
							}
							currentTouchX = touch.position.x;
							new_x_pos += deltaX * screenToWorld * dragDirection;
							break;
						case TouchPhase.Ended:
							currentTouchX = touch.position.x;
							break;
					}
				}
				break;
		}
	}

	private void MovePlayer()
	{
		jumpTime += Time.deltaTime * speed;
		// Lerp clamps its fraction to 0..1, so the angle is 360 times jumpTime; y peaks at 2.9
		// when jumpTime is 0.25 and is back to 0.4 at 0.5.
		float angle = Mathf.Lerp(0, 360, jumpTime);
		float new_y_pos = 0.4f + y_max * Mathf.Sin(angle * Mathf.Deg2Rad);

		// SmoothDamp eases x toward new_x_pos with a smoothing time of 0.075 s, while z advances
		// 12 units per unit of jumpTime, which is 6 per jump.
		transform.position = new Vector3 (Mathf.SmoothDamp(transform.position.x, new_x_pos, ref xVelocity, 0.075f), new_y_pos, currentPosZ + Mathf.Lerp(0.0f, 12.0f, jumpTime));
		// Past 180 degrees the ball has come back down, so the landing is judged against the
		// oldest queued path point; the list must not be empty at this point.
		if (angle > 180)
		{
			// The landing window is the point's x plus or minus (radius + 0.3); for example, x 1
			// with radius 0.5 accepts 0.2 < playerX < 1.8. perfectLeft and perfectRight mark a
			// bonus perfect within 0.2 of that x.
			float deltaLeftPoint = listPathPoint [0].GetPositionX () + listPathPoint [0].GetRadius () + 0.3f;
			float deltaRightPoint = listPathPoint [0].GetPositionX () - listPathPoint [0].GetRadius() - 0.3f;
			float perfectLeft = listPathPoint [0].GetPositionX () + 0.2f;
			float perfectRight = listPathPoint [0].GetPositionX () - 0.2f;
			// This is advanced before the check, so after a miss currentPosZ already lies 6 units
			// further on.
			currentPosZ += 6.0f;

			Debug.Log ("Radius: " + listPathPoint [0].GetRadius ());
			float playerX = transform.position.x;
			if (playerX > deltaRightPoint && playerX < deltaLeftPoint) 
			{
				// Subtracting 0.5 instead of zeroing keeps the overshoot, so z stays continuous: P
				// + 12j becomes (P + 6) + 12(j − 0.5).
				jumpTime -= 0.5f;
				// Grows by 0.0025 per landing while below 1.0; starting from 0.8, that takes about
				// 80 landings.
				if(speed < 1.0f)
				{
					speed += 0.0025f;
				}
				if (gameData.IsSoundActivate ())
				{
					audioLanding.Play ();
				}
				//normal
				if (listPathPoint [0].GetRadius () > 3.0f) 
				{
					Debug.Log("playerX: " + playerX);
					// On wide points (radius over 3), a landing counts as perfect within 0.2 of x
					// = 0, ±2 or ±4, whatever the point's own x is; a non-perfect landing here
					// reports 1 but keeps the streak.
					if ((playerX > -0.2f && playerX < 0.2f) || 
						(playerX > -2.2f && playerX < -1.8f) || 
						(playerX > 1.8f && playerX < 2.2f) ||
						(playerX > -4.2f && playerX < -3.8f) ||
						(playerX > 3.8f && playerX < 4.2f)
					   ) 
					{
						perfectLandingCounter++;
						if (gameData.IsSoundActivate ()) 
						{
							if (perfectLandingCounter < 6) {
								audioLandingPerfect [perfectLandingCounter].Play ();
							} else {
								audioLandingPerfect [5].Play ();
							}
						}
						// The first argument is 0 for a perfect landing and 1 for a plain one; the
						// second is true in the bonus branch.
						track.OnPlayerLanded (0, false);
					} 
					else
					{
						track.OnPlayerLanded (1, false);
					}
				}
				//bonus
				else
				{
					if ((playerX > perfectRight && playerX < perfectLeft)) 
					{
						perfectLandingCounter++;
						if (gameData.IsSoundActivate ())
						{
							if (perfectLandingCounter < 6) 
							{
								audioLandingPerfect [perfectLandingCounter].Play ();
							} 
							else 
							{
								audioLandingPerfect [5].Play ();
							}
						}
						track.OnPlayerLanded (0, true);
					} 
					else 
					{
						// Only the bonus branch breaks the streak when the landing is off-centre.
						perfectLandingCounter = 0;
						track.OnPlayerLanded (1, true);
					}
				}
				lastPos = transform.position;
				// Dropping the landed point makes the next jump judge the next point in the queue.
				listPathPoint.RemoveAt (0);
			} 
			else
			{
				// Outside the window the run ends; the achievement check below still runs, with
				// the counter unchanged.
				GameOver (false);
			}
			//Achievement;
			switch (perfectLandingCounter) 
			{
				case 5:
					isPerfectL5 = true;
					break;
				case 10:
					isPerfectL10 = true;
					break;
				case 15:
					isPerfectL15 = true;
					break;
				case 20:
					isPerfectL20 = true;
					break;
			}
		}
	}

	private void GameOver(bool isPlayerJump)
	{
		// Setting GAME_OVER first stops trigger handling at once and stops MovePlayer from the
		// next Update.
		playerStatus = GAME_OVER;
		if (gameData.IsSoundActivate ()) 
		{
			audioGameover.Play ();
		}
		// Negative and scaled by speed: at 0.8 it is −(1 / 0.2 × 2.5) = −12.5, and at 1.0 it is
		// −10.
		fallingSpeed = - (1.0f / (speed / 4.0f) * 2.5f);
		gameOverMenu.StopTimer2Chance ();
		// A second chance is offered once per run, only if the menu allows it and there are at
		// least 300 gems or a rewarded video is ready; the gem count is saved before the offer is
		// shown.
		if(!is2ndChanceUsed && gameOverMenu.Is2ChanceUseable())
		{
			if(gameMenu.GetGem() >= 300 || ads.IsRewardedVideoReady())
			{
				gameData.SetGem (gameMenu.GetGem ());
				is2ndChanceUsed = true;
				gameOverMenu.Show2ndChance ();
			}
			else
			{
				gameOverMenu.ShowMenu ();
				is2ndChanceUsed = false;
			}
		}
		else
		{
			gameOverMenu.ShowMenu ();
			is2ndChanceUsed = false;
		}

		if (!isPlayerJump) 
		{
			// A missed landing drops the ball straight down at the falling speed with gravity off;
			// an obstacle hit turns gravity on and throws the ball up at that speed first.
			rigid_body.velocity = new Vector3 (0, fallingSpeed, 0);
			rigid_body.angularVelocity = new Vector3 (720 * speed, 0, 0);
		} 
		else
		{
			rigid_body.useGravity = true;
			rigid_body.velocity = new Vector3 (0, -fallingSpeed, 0);
			rigid_body.angularVelocity = new Vector3 (720 * speed, 0, 0);
		}
	}

	public void SecondChance()
	{
		// After a missed landing, currentPosZ was already advanced by 6, so subtracting 18
		// restarts 12 units behind where the failed jump began; play resumes on the next touch
		// from WAITING.
		currentPosZ -= 18.0f;
		jumpTime = 0.0f;
		new_x_pos = 0.0f;
		rigid_body.useGravity = false;
		rigid_body.velocity = Vector3.zero;
		rigid_body.angularVelocity = Vector3.zero;
		rigid_body.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		transform.position = new Vector3 (0.0f, 0.4f, currentPosZ);
		transform.rotation = Quaternion.Euler (new Vector3(-30.0f, 180.0f, 0.0f));
		playerStatus = WAITING;
	}

	public void SetSteeringSensitivity()
	{
		Debug.Log ("TouchSensitivity: " + gameData.GetTouchSensitivity ());
		// Computes Lerp(12, 24, sensitivity) / Screen.width, so the full screen width maps to 12
		// to 24 world units; for example, 1080 px at sensitivity 0 gives about 0.0111 per pixel.
		// Call it again after the sensitivity changes.
		screenToWorld = (1/(Screen.width/Mathf.Lerp(12.0f, 24.0f, gameData.GetTouchSensitivity())));
	}

	public int GetPlayerStatus()
	{
		return playerStatus;
	}

	public void SetPlayerStatus(int value)
	{
		playerStatus = value;
	}

	public void AddPathPoint(PathPoint value)
	{
		// Appends to the back of the queue, whose points are judged one per landing.
		listPathPoint.Add (value);
	}

	public void InsertPathPoint(PathPoint value)
	{
		// Puts the point first, so it is judged at the very next landing.
		listPathPoint.Insert (0, value);
	}

	public void Reset(int status)
	{
		// Restores the starting speed, position, rotation and flags, and empties the path queue,
		// so points must be added again before the first landing; status picks the state to resume
		// in.
		speed = 0.8f;
		currentPosZ = 0.0f;
		jumpTime = 0.0f;
		new_x_pos = 0.0f;
		perfectLandingCounter = 0;
		rigid_body.useGravity = false;
		rigid_body.velocity = Vector3.zero;
		rigid_body.angularVelocity = Vector3.zero;
		rigid_body.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		listPathPoint.Clear ();
		transform.position = new Vector3 (0.0f, 0.4f, 0.0f);
		transform.rotation = Quaternion.Euler (new Vector3(-30.0f, 180.0f, 0.0f));
		playerStatus = status;
		is2ndChanceUsed = false;
		isPerfectL5 = isPerfectL10 = isPerfectL15 = isPerfectL20 = false;
	}
}
