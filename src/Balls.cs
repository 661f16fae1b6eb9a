/*
 * Marks unlocked balls and animates one unlock. Start swaps the locked view (child 1) for the
 * unlocked one (child 0) on each unlocked child from index 1. UnlockBall chains three scale tweens
 * whose callbacks read currentBallIndex. The chain ends in Finish, which reveals child 0 with
 * particles and optional sound.
 */
using UnityEngine;

public class Balls : MonoBehaviour {

	public GameData gameData;
	AudioSource audioOpenBox;
	int currentBallIndex;
	// Use this for initialization
	void Start () {
		audioOpenBox=GetComponent<AudioSource>();
		for (int i = 1; i < transform.childCount; i++) {
			if(gameData.IsBallUnlocked(i))
			{
				Destroy(transform.GetChild(i).GetChild(1).gameObject);
				transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Unlocks the ball by index.
	/// </summary>
	public void UnlockBall(int index)
	{
		currentBallIndex=index;
		// Shrinks to 0.6 in 0.4s, pulses to 0.7 for six ping-pong loops of 0.06s, then returns to
		// 1 in 0.15s before Finish.
		LeanTween.scale(transform.GetChild(currentBallIndex).GetChild(1).gameObject,new Vector3(0.6f,0.6f,0.6f),0.4f).setOnComplete(Scale);
	}
	void Scale()
	{
		LeanTween.scale(transform.GetChild(currentBallIndex).GetChild(1).gameObject,new Vector3(0.7f,0.7f,0.7f),0.06f).setLoopPingPong(6).setOnComplete(ScaleFinish);
	}
	void ScaleFinish()
	{
		LeanTween.scale(transform.GetChild(currentBallIndex).GetChild(1).gameObject,Vector3.one,0.15f).setOnComplete(Finish);
	}
	void Finish()
	{
		if(gameData.IsSoundActivate())
		{
			audioOpenBox.Play();
		}
		transform.GetChild(currentBallIndex).GetChild(0).gameObject.SetActive(true);
		transform.GetChild(currentBallIndex).GetChild(0).GetComponent<ParticleSystem>().Play();
		transform.GetChild(currentBallIndex).GetChild(1).gameObject.SetActive(false);
	}
}
