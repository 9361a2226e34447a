/*
 * Spawns a flock of Flock ships and keeps the state they share. Start creates flockSize ships at
 * random points, parents them here and hands each this controller. Each Update removes dead or
 * departed ships, flags GameController when a boss flock is empty, and recomputes the average
 * position and velocity that every ship's steering reads.
 */
using UnityEngine;
using System.Collections;

public class FlockCtrl : MonoBehaviour
{

  public Flock prefab;
  internal Vector3 flockCenter;
  internal Vector3 flockVelocity;
  public Transform target;

  public ArrayList delflockList;

  public bool bossFight;

  //flocking behavior params (change to scale)
  public float minVelocity = 1f;
  public float maxVelocity = 8f;

  public int flockSize = 20;
  public float centerWeight = 1f;
  public float velocityWeight = 1f;
  public float separationWeight = 1f;
  public float followWeight = 1f;
  public float randomizeWeight = 1f;

  public ArrayList flockList = new ArrayList();




  // Use this for initialization
  void Start()
  {




    for (var i = 0; i < flockSize; i++)
    {

      Vector3 initPosSpace = new Vector3(20, 6, 0);
      Vector3 endPosSpace = new Vector3(30, -6, 0);
      // Random.Range(0, 0) is 0, so ships start on the z = 0 plane within x 20..30 and y -6..6.
      Vector3 flockPos = new Vector3(Random.Range(initPosSpace.x, endPosSpace.x),
                                     Random.Range(initPosSpace.y, endPosSpace.y),
                                     Random.Range(initPosSpace.z, endPosSpace.z));
      var f = Instantiate(prefab, flockPos, prefab.transform.rotation) as Flock;
      GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
      gameController.GetComponent<GameController>().spawnedEnemies++;
      // Parenting makes localPosition relative to this object, the frame Flock.steer and
      // flockCenter share.
      f.transform.parent = transform;
      f.controller = this;
      flockList.Add(f);
    }



  }

  // Update is called once per frame
  void Update()
  {
    delflockList = new ArrayList();
    Vector3 center = Vector3.zero;
    Vector3 velocity = Vector3.zero;
    int counted = 0;

    foreach (Flock f in flockList)
    {
      if (f.dead)
      {
        delflockList.Add(f);
      }
      else
      {
        // Ships leaving the level still count toward this frame's averages.
        counted++;
        center += f.transform.localPosition;
        velocity += f.GetComponent<Rigidbody>().velocity;
        if(f.ofLvl)
        {
          delflockList.Add(f);
        }
      }
    }

    // Removal runs in a second loop because changing an ArrayList inside its own foreach throws.
    foreach(Flock f in delflockList)
    {
      Destroy(f.gameObject);
      flockList.Remove(f);
    }

    // A boss fight is won once the boss's flock is gone.
    if (bossFight && flockList.Count == 0)
    {
      GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().bossDown = true;
    }

    // Averages over the ships counted above; with none left they stay at zero.
    flockCenter = center / Mathf.Max(counted, 1);
    flockVelocity = velocity / Mathf.Max(counted, 1);



  }

}
