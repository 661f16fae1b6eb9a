using UnityEngine;

public class Blade : MonoBehaviour
{
	private float speed = 3.0f;
	private int direction;

	void Update()
	{
		if (direction != 0)
		{
			// Wraps over a 14-unit span, from x = -7 to 7.
			float x = transform.position.x + speed * direction * Time.deltaTime;
			if (x > 7.0f)
			{
				x -= 14.0f;
			}
			else if (x < -7.0f)
			{
				x += 14.0f;
			}
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// 1 moves right, -1 left, 0 stops.
	/// </summary>
	public void SetDirection(int d)
	{
		direction = d;
	}
}
