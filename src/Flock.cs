/*
 * Drives one enemy ship that flies with a flock owned by FlockCtrl and fires on timers. Start
 * turns the object's name into a type number that picks the firing pattern, the xp and money
 * reward and, on death, the explosion. Each Update steers from FlockCtrl's shared center, average
 * velocity and target and from the other ships, then clamps speed to the controller's limits. Once
 * hits push health below zero, the ship pays out through GameController once and is flagged for
 * FlockCtrl to destroy and unlist.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Flock : MonoBehaviour
{
  private PoolingSystem poolingSystem;
  /// <summary>
  /// Assigned by FlockCtrl right after instantiation; Update and steer read it every frame.
  /// </summary>
  internal FlockCtrl controller;
  public int health;
  public float timeBetweenFires = 1.5f;

  int xp;
  int typ;
  public bool dead;
  int money;

  private float timeTilNextFire;

  // read by FlockCtrl, which removes Flocks that are out of range
  public bool ofLvl;

	// Use this for initialization
	void Start ()
  {
    poolingSystem = PoolingSystem.Instance;
    //typ bestimmen
    string hName = name;
    // TrimEnd strips any of these characters from the end, so "12(Clone)" becomes "12"; a
    // non-integer remainder makes Int32.Parse throw.
    hName = hName.TrimEnd(new Char[] {'(','C','l','o','n','e',')'});
    typ = Int32.Parse(hName);
    if(typ < 20 && typ > 0) // enemy
    {
      float sRand = UnityEngine.Random.Range(timeBetweenFires - 1, timeBetweenFires + 1.5f);
      // Invoked by name, so the string must match the method. With the default 1.5, delay and
      // interval fall between 0.5 and 3.0 seconds.
      InvokeRepeating("shootLaser", sRand, sRand);
    }
    else if(typ > 10 && typ < 30)
    {
      // Types 1 to 19 take the first branch, so this runs only for 20 to 29.
      InvokeRepeating("shootLaserBig", 1.5f, timeBetweenFires);
    }
    xp = typ * 2;
    // The int Random.Range excludes its maximum: typ 5 gives xp 10 and money 12 to 16.
    money = (typ + 1) * 2 + UnityEngine.Random.Range(0, typ);
	}
	
	// Update is called once per frame
	void Update () 
  {
    // Health must drop below zero; a ship at exactly zero still lives. A dead ship pays only once.
    if(health < 0 && !dead)
    {
      dead = true;
      Destroyed();
    }
    Vector3 move = steer() * Time.deltaTime;
    if (move != Vector3.zero)
    {
      GetComponent<Rigidbody>().velocity += move;
    } 

    float speed = GetComponent<Rigidbody>().velocity.magnitude;

    if(speed > controller.maxVelocity)
    {
      GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * controller.maxVelocity;
    }
    else if(speed < controller.minVelocity)
    {
      // A zero velocity stays zero, as its normalized form is zero.
      GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * controller.minVelocity;
    }
	}

  private Vector3 steer()
  {
    Vector3 flockCenter = controller.flockCenter - transform.localPosition;
    Vector3 flockVelo = controller.flockVelocity - GetComponent<Rigidbody>().velocity;
    Vector3 follow = controller.target.localPosition - transform.localPosition;

    Vector3 separation = Vector3.zero;

    foreach (Flock flock in controller.flockList)
    {
      if (flock != this)
      {
        if(!flock.dead)
        {
          Vector3 relativePos = transform.localPosition - flock.transform.localPosition;
          // Dividing by squared distance gives a push of length 1/distance, so the nearest ships
          // dominate.
          separation += relativePos / relativePos.sqrMagnitude;
        }
        
      }
    }

    Vector3 randomize = new Vector3((UnityEngine.Random.value * 2) - 1, (UnityEngine.Random.value * 2) - 1, (UnityEngine.Random.value * 2) - 1);
    randomize.Normalize();

    return (controller.centerWeight * flockCenter + controller.velocityWeight * flockVelo + controller.separationWeight * separation + controller.followWeight * follow + controller.randomizeWeight * randomize);
  }

  // methode, falls man einen feind beschädigt
  private void OnCollisionEnter(Collision collision)
  {
    if(collision.gameObject.tag == "PlayerBullet")
    {
      
      health = health - collision.gameObject.GetComponent<laserMovement>().damage;

      PoolingSystemExtensions.DestroyAPS(collision.gameObject);
    }
    else if(collision.gameObject.tag == "Missile")
    {
      Debug.Log("Missile");
      // Any negative health makes the next Update run the death path.
      health = -1;
    }
  }

  // aus dem lvl raus
  public void outOfLvl()
  {
    ofLvl = true;
  }

  // flieger wurde zerstoert
  public void Destroyed()
  {
    string exp = "ExploS";
    //small
    if(typ > 15 && typ < 25)
    {
      exp = "ExploM";
    }
    //medium
    if(typ > 25 && typ < 35)
    {
      exp = "ExploM";
    }
    //big
    if(typ > 35)
    {
      exp = "ExploG";
    }
    //GigaBoss
    if(typ > 45)
    {
      // Later checks overwrite earlier ones, so typ 40 gets ExploG and typ 50 ExploGG.
      exp = "ExploGG";
    }

    GameObject explo = Instantiate(Resources.Load("animations/" + exp, typeof(GameObject))) as GameObject;
    explo.transform.position = transform.position;
    Destroy(explo, 0.8f);

    //Instantiate Text
    GameObject textObj = poolingSystem.InstantiateAPS("textPrefab", transform.position, Quaternion.identity);
    textObj.GetComponent<TextMesh>().text = money.ToString();

    GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
    gameController.GetComponent<GameController>().enemyDied();
    gameController.GetComponent<GameController>().getPlrCtrl().xpGained(xp);
    gameController.GetComponent<GameController>().getPlrCtrl().moneyGained(money);

    // markiert Flieger zum entfernen aus der Liste
    ofLvl = true;
  }

  
  void shootLaser()
  {
    poolingSystem.InstantiateAPS("minorEnemy", transform.position, transform.rotation);
  }

  void shootLaserBig()
  {
    Vector3 p2 = transform.position - new Vector3(0, 0.25f, 0);
    poolingSystem.InstantiateAPS("medEnemy", transform.position, transform.rotation);
    poolingSystem.InstantiateAPS("medEnemy", p2, transform.rotation);
  }

}
