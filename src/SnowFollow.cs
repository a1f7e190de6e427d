using UnityEngine;

public class SnowFollow : MonoBehaviour 
{
	public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Keeps this object 7 units above the target and moves with it, without rotating.
		transform.position = new Vector3(target.position.x, target.position.y+7.0f, target.position.z);
	}
}
