/*
 * Flies the object forward at a fixed speed while turning it toward a random point near its start.
 * When it is within 10 units of that point, a new one is picked; Start must record the start
 * position first.
 */
using UnityEngine;

public class TargetMovement : MonoBehaviour
{
	public Vector3 bound;
	public float speed = 100;

	private Vector3 initialPosition;
	private Vector3 nextMovementPoint;

	void Start ()
	{
		initialPosition = this.transform.position;
		CalculateNextMovementPoint ();
	}

	void CalculateNextMovementPoint ()
	{
		// The bound gives the reach on each side, e.g. start x 50 with bound x 20 picks x in 30 to
		// 70; z is fixed at 0.
		float posX = Random.Range(initialPosition.x - bound.x, initialPosition.x + bound.x);
		float posY = Random.Range(initialPosition.y - bound.y, initialPosition.y + bound.y);
		float posZ = 0;  
		
		nextMovementPoint = new Vector3 (posX, posY, posZ);
	}
	
	void Update ()
	{
		transform.Translate (Vector3.forward * speed * Time.deltaTime);
		
		// Each frame turns only part of the way toward the target, so the path curves.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (nextMovementPoint - transform.position), 1 * Time.deltaTime);
		
		if (Vector3.Distance (nextMovementPoint, transform.position) <= 10) {
			CalculateNextMovementPoint ();
		}
	}
}
