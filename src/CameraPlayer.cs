using UnityEngine;

/// <summary>
/// Follows the ball along z only; x is left alone because MainMenu tweens it for the shop.
/// </summary>
public class CameraPlayer : MonoBehaviour
{
	public Transform transformPlayer;
	public Transform transformGiftBox;
	private Vector3 startPosition;
	private Vector3 offset;
	private Vector3 lastPosition;
	private bool isFollowing = true;

	void Start()
	{
		startPosition = transform.position;
		offset = transform.position - transformPlayer.position;
	}

	void LateUpdate()
	{
		if (isFollowing)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, transformPlayer.position.z + offset.z);
		}
	}

	public void MoveToGiftBoxLocation()
	{
		lastPosition = transform.position;
		isFollowing = false;
		transform.position = transformGiftBox.position + offset;
	}

	public void BackToLastPos()
	{
		transform.position = lastPosition;
		isFollowing = true;
	}

	public void Reset()
	{
		transform.position = startPosition;
		isFollowing = true;
	}
}
