using UnityEngine;

/// <summary>
/// Scene component with empty start and update hooks.
/// </summary>
public class Scenecontroller : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
