using UnityEngine;

/// <summary>
/// Track line that keeps up with the ball along z.
/// </summary>
public class LineTrack : MonoBehaviour
{
	public Transform transformPlayer;
	private Vector3 startPosition;

	void Start()
	{
		startPosition = transform.position;
	}

	void Update()
	{
		transform.position = new Vector3(startPosition.x, startPosition.y, transformPlayer.position.z + startPosition.z);
	}

	public void Reset()
	{
		transform.position = startPosition;
	}
}
