using UnityEngine;

/// <summary>
/// Script of every laser and bullet: it flies along its own facing, and an enemy laser that meets
/// the player's ship spends a shield charge or deals its damage, then goes back to the pool.
/// </summary>
public class laserMovement : MonoBehaviour
{
  public int damage = 10;
  public float speed = 15;

  void Update()
  {
    transform.Translate(Vector3.right * speed * Time.deltaTime);
  }

  void OnCollisionEnter(Collision collision)
  {
    if (gameObject.tag == "PlayerBullet" || collision.gameObject.tag != "Player")
    {
      return;
    }
    GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    PlayerController plrCtrl = gameController.getPlrCtrl();
    if (plrCtrl.shieldsUp)
    {
      plrCtrl.playShield();
      gameController.shields--;
    }
    else
    {
      plrCtrl.Player.TakeDamage(damage);
    }
    PoolingSystemExtensions.DestroyAPS(gameObject);
  }
}
