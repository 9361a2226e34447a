/*
 * Empty class with only a parameterless constructor; holds no state.
 */
using UnityEngine;

public class shipModel
{

  public shipModel()
  {
  }
}
