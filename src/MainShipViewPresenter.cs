using UnityEngine;

/// <summary>
/// The player ship's view: its gun, its explosions, and hiding the ship once it is destroyed.
/// </summary>
public class MainShipViewPresenter : MonoBehaviour
{
  GameObject ship;
  bool triShoot;
  float timeBetweenShots = 0.5f;

  public void create()
  {
    ship = GameObject.FindGameObjectWithTag("Player");
    InvokeRepeating("shoot", timeBetweenShots, timeBetweenShots);
  }

  // Fires one pooled bullet along the ship's facing, or three, 15 degrees apart, with the ammo skill.
  void shoot()
  {
    PoolingSystem.Instance.InstantiateAPS("playerLaser", ship.transform.position, ship.transform.rotation);
    if (triShoot)
    {
      PoolingSystem.Instance.InstantiateAPS("playerLaser", ship.transform.position, ship.transform.rotation * Quaternion.Euler(0, 0, 15));
      PoolingSystem.Instance.InstantiateAPS("playerLaser", ship.transform.position, ship.transform.rotation * Quaternion.Euler(0, 0, -15));
    }
  }

  public void triShootOn()
  {
    triShoot = true;
  }

  // While overloaded the gun fires twice as often.
  public void overload()
  {
    CancelInvoke("shoot");
    InvokeRepeating("shoot", timeBetweenShots / 2, timeBetweenShots / 2);
  }

  public void notoverload()
  {
    CancelInvoke("shoot");
    InvokeRepeating("shoot", timeBetweenShots, timeBetweenShots);
  }

  public void onHit()
  {
    GameObject explo = explosion("ExploS");
    Destroy(explo, 0.8f);
  }

  public void died()
  {
    CancelInvoke("shoot");
    explosion("ExploG");
    ship.SetActive(false);
  }

  GameObject explosion(string exp)
  {
    GameObject explo = Instantiate(Resources.Load("animations/" + exp, typeof(GameObject))) as GameObject;
    explo.transform.position = ship.transform.position;
    return explo;
  }
}
