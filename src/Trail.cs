using UnityEngine;
/// <summary>
/// Move trail gameobject realtime
/// </summary>
public class Trail : MonoBehaviour {

	public Transform transformPlayer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position=transformPlayer.position;
	}
}
