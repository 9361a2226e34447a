/*
 * ScriptableObject asset holding one ship's editable stats, cost, flags and description, with
 * defaults for new assets.
 */
using UnityEngine;
using System;

[Serializable]
public class shipObject : ScriptableObject
{
  public String shipName = "Weapon Name Here";
  public int cost = 50;
  public float fireRate = 0.5f;
  public int damage = 10;
  public float armor = 0f;

  public String description;
  public bool missile;
  public bool anti_missile;
  public bool unlocked;
}
