using UnityEngine;

/// <summary>
/// A platform the ball must land on. x is read live, since moving tiles move.
/// </summary>
public class PathPoint
{
	private Transform tile;
	private float radius;

	public PathPoint(Transform tile, float radius)
	{
		this.tile = tile;
		this.radius = radius;
	}

	public float GetPositionX()
	{
		return tile.position.x;
	}

	public float GetRadius()
	{
		return radius;
	}
}
