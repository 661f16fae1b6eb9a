/*
 * Moves an obstacle back and forth along x between −4 and 4 while spinning it about y.
 * SetDirection starts or stops it, and entering another Obstacle trigger reverses its velocity.
 */
using UnityEngine;

public class Spike : MonoBehaviour 
{
	public Rigidbody rigid_body;
	private string tagObstacle = "Obstacle";
	private float speed = 5.0f;
	private float direction  = 1f;

	void Start () {
		rigid_body.angularVelocity = new Vector3(0.0f, 720.0f, 0.0f);
	}

	void Update ()
	{

	}

	void FixedUpdate()
	{
		// Velocity is set only at the edges, so between them the spike keeps whatever SetDirection
		// or a bounce gave it.
		if(rigid_body.position.x >= 4.0f)
		{
			rigid_body.velocity = new Vector3 (-speed, 0.0f, 0.0f);
		}
		else if(rigid_body.position.x <= -4.0f)
		{
			rigid_body.velocity = new Vector3 (speed, 0.0f, 0.0f);
		}
	}

	void OnTriggerEnter(Collider coll) 
	{
		if(coll.gameObject.tag.Equals(tagObstacle))
		{
			rigid_body.velocity *= -1;
		}
	}

	/// <summary>
	/// A value of 0 stops the horizontal motion, which DeactivateObstacle relies on before hiding
	/// the spike.
	/// </summary>
	public void SetDirection(float d)
	{
		direction = d;
		rigid_body.velocity = new Vector3 (speed * direction, 0.0f, 0.0f);
	}

	public void SetPosition(Vector3 pos)
	{
		rigid_body.position = pos;
	}
}
