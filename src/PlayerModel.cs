using System;

/// <summary>
/// The pilot in play: hit points, energy, experience, level and money, with the events that
/// PlayerController shows in the HUD.
/// </summary>
public class PlayerModel
{
  public int HitPoints { get; set; }
  public int MaxHitPoints { get; set; }
  public int Level { get; set; }
  public int XP { get; set; }
  public int Money { get; set; }
  public int EnergyPoints { get; set; }
  public int MaxEnergyPoints { get; set; }
  public int skillPtns;

  // Each level needs 100 points more than the one before.
  public int NxtLvlPoints
  {
    get
    {
      return Level * 100;
    }
  }

  public event EventHandler DamageTaken;
  public event EventHandler Died;
  public event EventHandler EnergyTaken;
  public event EventHandler XPGained;
  public event EventHandler LevelUp;

  // A negative amount heals, never above MaxHitPoints, and raises no DamageTaken.
  public void TakeDamage(int amount)
  {
    HitPoints = Math.Min(HitPoints - amount, MaxHitPoints);
    if (amount > 0)
    {
      DamageTaken?.Invoke(this, EventArgs.Empty);
    }
    if (HitPoints <= 0)
    {
      Died?.Invoke(this, EventArgs.Empty);
    }
  }

  public void TakeEnergy(int drain)
  {
    EnergyPoints -= drain;
    EnergyTaken?.Invoke(this, EventArgs.Empty);
  }

  // What is left over a level's points carries over to the next level.
  public void AddXp(int xp)
  {
    XP += xp;
    while (XP >= NxtLvlPoints)
    {
      XP -= NxtLvlPoints;
      Level++;
      skillPtns++;
      LevelUp?.Invoke(this, EventArgs.Empty);
    }
    XPGained?.Invoke(this, EventArgs.Empty);
  }

  public void AddMoney(int money)
  {
    Money += money;
  }
}
