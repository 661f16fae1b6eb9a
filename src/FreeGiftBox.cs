using UnityEngine;

public class FreeGiftBox : MonoBehaviour
{
	public GameOverMenu gameOverMenu;
	public Transform transformLid;
	public ParticleSystem particle;
	private Vector3 lidStartPosition;
	private bool isAnimating;

	void Start()
	{
		lidStartPosition = transformLid.position;
	}

	void Update()
	{
		if (isAnimating)
		{
			// Wobbles 10 degrees either way around z.
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(Time.time * 20.0f) * 10.0f);
		}
	}

	public void StartAnimation()
	{
		isAnimating = true;
	}

	public void StopAnimation()
	{
		isAnimating = false;
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Lifts the lid, then lets the game over menu award the gift.
	/// </summary>
	public void OpenGift()
	{
		LeanTween.moveY(transformLid.gameObject, lidStartPosition.y + 1.0f, 0.5f).setOnComplete(gameOverMenu.ShowGiftMenu);
	}

	public void PlayParticleSystem()
	{
		particle.Play();
	}

	public void Reset()
	{
		transformLid.position = lidStartPosition;
	}
}
