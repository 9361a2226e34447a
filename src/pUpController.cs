/*
 * Builds an enemy flock from spawner and target prefabs. The spawner's FlockCtrl gets the Flock
 * prefab "Pups/" plus the type number, the target, a flock size and a speed that falls with level.
 */
using UnityEngine;
using System.Collections.Generic;
public class pUpController : MonoBehaviour
{

	List<GameObject> Spawners;
	pUpModel pUp { get; set;}

	public void createSpawner(int typ, int size, int lvl)
	{
		GameObject spawner = (GameObject)Instantiate (Resources.Load("Enemies/enemySpawner",typeof(GameObject)));
		GameObject target = (GameObject)Instantiate (Resources.Load ("Enemies/Target", typeof(GameObject)));
		spawner.GetComponent<FlockCtrl> ().prefab = (Flock)Resources.Load ("Pups/"+typ.ToString(),typeof(Flock));
		spawner.GetComponent<FlockCtrl> ().target = target.transform;
		// Integer division: levels 1-4 give 10, and 5-9 give 9.
		spawner.GetComponent<FlockCtrl> ().minVelocity = 10- lvl/5;
		spawner.GetComponent<FlockCtrl> ().flockSize = size;
	}
}
