/*
 * Keeps the scenery ahead of the player by recycling it. A coroutine started in Start runs every
 * 0.25 s and moves the water plane and the dirt so they stay at least 16 and 18 units ahead. It
 * also pushes children that fall 5 units behind the player 40 units forward. The children form a
 * ring in hierarchy order, and childCounter marks the next one to test. Reset puts everything back
 * in its Start layout.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

public class River : MonoBehaviour 
{
	public Transform transformPlayer; 
	public Transform transformWater; 
	public Transform transformDirt;
	private Transform[] transformChild;
	private Vector3[] initialPosition;
	private int childCount;
	private int childCounter;

	void Start ()
	{
		List<Transform> childList = GetComponentsInChildren<Transform>().ToList(); //All childs of this  
		childList.RemoveAt(0);  //initial count is parent  
		transformChild= new Transform[childList.Count];
		initialPosition = new Vector3[transformChild.Length];
		for(int i=0;i < transformChild.Length; i++)  
		{
			transformChild[i] = childList[i] ;
			// Starting world positions, which Reset restores.
			initialPosition[i] = transformChild[i].position;
		}
		childCount = transformChild.Length ;
		StartCoroutine(CheckDistance());
	}

	void Update () 
	{

	}

	private IEnumerator CheckDistance()
	{
		while(true)
		{
			if(transformWater.position.z - transformPlayer.position.z < 16.0f)
			{
				transformWater.position = new Vector3(0.0f, -6.0f, transformPlayer.position.z + 16.0f);
			}

			if(transformDirt.position.z - transformPlayer.position.z < 18.0f)
			{
				transformDirt.position = new Vector3(0.0f, -7.36f, transformPlayer.position.z + 18.0f);
			}

			// Loops instead of moving one child per tick, because several children can fall behind
			// within 0.25 s; a child at z 3 with the player at 10 moves to 43. Only the child at
			// childCounter is tested, so a later child that is behind waits until the ones before
			// it have moved.
			while(transformChild[childCounter].position.z < transformPlayer.position.z - 5.0f)
			{
				Vector3 tempPos = transformChild[childCounter].position;
				transformChild[childCounter].position = new Vector3(tempPos.x, tempPos.y, tempPos.z + 40.0f);
				childCounter++;
				if(childCounter == childCount)
				{
					childCounter = 0;
				}
			}
			yield return new WaitForSeconds(0.25f);
		}

	}

	public void Reset()
	{
		// Needs Start to have run first, because it walks the arrays filled there.
		childCounter = 0;
		transformWater.position = new Vector3(0.0f, -6.0f, 16.0f);
		transformDirt.position = new Vector3 (0.0f, -7.36f, 18.0f);
		for(int i=0;i < transformChild.Length; i++)  
		{
			transformChild[i].position = initialPosition[i];
		}
	}
}
