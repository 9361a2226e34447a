using UnityEngine;

/// <summary>
/// Holds no state; Start and Update are empty, so attaching it changes nothing.
/// </summary>
public class GameModel : MonoBehaviour
{
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
}
