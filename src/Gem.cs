using UnityEngine;

public class Gem : MonoBehaviour
{
	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.GetComponent<Player>() != null)
		{
			// Collected: hidden and no longer hit until Track re-uses it.
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
		}
	}

	public void Reset()
	{
		GetComponent<MeshRenderer>().enabled = true;
		GetComponent<Collider>().enabled = true;
	}
}
