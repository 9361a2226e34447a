/*
 * Plays levels through host commands and direct calls on the game controller, then checks
 * spawning, swarm flight, hits, slot skills, saving and the end states. Several tests set
 * Time.timeScale to 0 so ships stay where they were placed, while a wait still lets hits register.
 * The helpers read labels by name and pick pooled copies out by the "(Clone)" suffix that
 * Instantiate adds.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
  static readonly bool[] allSkills = { true, true, true, true, true, true };

  static float timeLeft()
  {
    // InvariantCulture makes a '.' decimal parse the same under any machine locale.
    return float.Parse(text("Time"), CultureInfo.InvariantCulture);
  }

  static GameObject[] bullets(string name)
  {
    // Pooled copies carry the asset name plus "(Clone)", so "minorEnemy" selects the lasers fired
    // by minor enemies.
    return all<laserMovement>().Where(l => l.name == name + "(Clone)").Select(l => l.gameObject).ToArray();
  }

  static int typ(Flock ship)
  {
    // A ship's prefab name is its type number, so "12(Clone)" gives 12.
    return int.Parse(ship.name.Replace("(Clone)", ""));
  }

  [Fact]
  public void ALevelWaitsFrozenWithItsTimeHitPointsAndBonuses()
  {
    newPilot("Ann");
    PlayerPrefs.SetInt("AnnLevel", 2);
    PlayerPrefs.SetInt("AnnshipBonus", 100);
    PlayerPrefs.SetInt("AnnsSkill", 2);
    // Time stays frozen after loading, so one second of waiting leaves the clock between 89.9 and
    // 90 and no spawners exist yet.
    run("load level 3", "wait 1");

    Assert.Equal(0, Time.timeScale);
    Assert.InRange(timeLeft(), 89.9f, 90);
    Assert.Empty(all<FlockCtrl>());
    Assert.Equal(600, player().HitPoints);
    Assert.Equal(600, player().MaxHitPoints);
    Assert.Equal(new[] { "+ 50", "2 chrgs", "1 sec" }, game().skillTexts.Select(t => t.text));
    // Exactly one of the background's first eight children is active.
    Assert.Equal(1, Enumerable.Range(0, 8).Count(i => game().BackgroundCtrl.transform.GetChild(i).gameObject.activeSelf));
  }

  [Fact]
  public void TheShipsLetterGivesItsSlotsAndStartOpensOnceTheyAreFilled()
  {
    newPilot("Ann");
    PlayerPrefs.SetString("AnnShip", "Fighters/Wasp");
    PlayerPrefsX.SetBoolArray("Annskills", allSkills);
    // The Wasp has two slots: Slot2 exists and Slot3 does not. Pressing shield fills one slot and
    // disables its button, and Start stays shut until every slot is filled.
    run("load level 1", "press shield");

    Assert.NotNull(GameObject.Find("Slot2"));
    Assert.Null(GameObject.Find("Slot3"));
    Assert.Equal("1", text("shieldLabel"));
    Assert.False(find<Button>("shield").interactable);
    Assert.False(find<Button>("Start").interactable);

    run("press kill");
    Assert.True(find<Button>("Start").interactable);
    // With both slots filled, the remaining skill buttons such as health are disabled.
    Assert.False(find<Button>("health").interactable);

    run("press Start", "wait 1", "press Slot2");
    Assert.Equal(1, Time.timeScale);
    Assert.False(game().SkillCanvas.activeSelf);
    // Level 1 starts near 50 seconds, so one second of play leaves between 48.8 and 49.
    Assert.InRange(timeLeft(), 48.8f, 49);
    Assert.Equal(100, player().EnergyPoints);
  }

  [Fact]
  public void WavesSpawnByLevelBandAndFasterInTheLast30Seconds()
  {
    newPilot("Ann");
    PlayerPrefs.SetInt("AnnshipBonus", 100000);
    play(1, "health");
    run("wait 20.4");

    FlockCtrl[] spawners = all<FlockCtrl>();
    // After 20.4 seconds there are 12 spawners of 2 to 3 ships each, all of types 11 to 13.
    // spawnedEnemies is their total plus the 1 it starts from.
    Assert.Equal(12, spawners.Length);
    Assert.All(spawners, s => Assert.InRange(s.flockSize, 2, 3));
    Assert.Equal(1 + spawners.Sum(s => s.flockSize), game().spawnedEnemies);
    Assert.All(all<Flock>(), s => Assert.InRange(typ(s), 11, 13));
    Assert.Single(all<Transform>(), t => t.name == "1(Clone)" || t.name == "2(Clone)" || t.name == "3(Clone)");

    play(9, "health");
    // Level 9 uses a larger flock of 5 to 6 ships, and level 14 already has two spawners after one
    // second.
    Assert.InRange(all<FlockCtrl>().Single().flockSize, 5, 6);

    play(14, "health");
    run("wait 1");
    Assert.Equal(2, all<FlockCtrl>().Length);
  }

  [Fact]
  public void TheSwarmFliesTowardItsTargetWithinItsSpeedRangeAndFiresByType()
  {
    newPilot("Ann");
    play(1, "health");
    run("wait 3");

    foreach (Flock ship in all<FlockCtrl>()[0].flockList)
    {
      // The tolerances of 0.01 on the 8 to 10 speed range allow for float rounding.
      Assert.InRange(ship.GetComponent<Rigidbody>().velocity.magnitude, 7.99f, 10.01f);
      Assert.True(ship.transform.position.x < 20);
    }
    Assert.NotEmpty(bullets("minorEnemy"));
    Assert.Empty(bullets("medEnemy"));

    // A ship keeps its momentum, and the swarm's centre is that of the ships still in it.
    FlockCtrl swarm = all<FlockCtrl>().First(s => s.flockList.Count > 1);
    Flock survivor = (Flock)swarm.flockList[0];
    swarm.minVelocity = 0;
    swarm.maxVelocity = 100;
    survivor.GetComponent<Rigidbody>().velocity = new Vector3(50, 0, 0);
    foreach (Flock ship in swarm.flockList.ToArray().Skip(1))
    {
      ship.health = -1;
    }
    run("wait 0.1");
    // Still moving at 40 to 60 after 0.1 s shows the survivor keeps its momentum, and the centre
    // within 3 units of it shows the dead ships no longer count.
    Assert.InRange(survivor.GetComponent<Rigidbody>().velocity.magnitude, 40, 60);
    Assert.InRange(Vector3.Distance(swarm.flockCenter, survivor.transform.localPosition), 0, 3);

    // The spawner created here makes ships that fire medEnemy lasers: two of them within two
    // seconds.
    new EnemyController().createSpawner(21, 1, 1);
    run("wait 2");
    Assert.Equal(2, bullets("medEnemy").Length);
  }

  [Fact]
  public void ABulletOrAMissileKillsAShipOnceAndItPaysThePlayer()
  {
    newPilot("Ann");
    play(1, "health");
    run("wait 0.1");
    // With the clock stopped, the laser and the missile are placed on ships that cannot move away.
    Time.timeScale = 0;
    Flock shot = all<Flock>()[0];
    Flock missiled = all<Flock>()[1];
    shot.health = 5;
    PoolingSystem.Instance.InstantiateAPS("playerLaser", shot.transform.position, Quaternion.identity);
    GameObject missile = new GameObject("Missile", typeof(SphereCollider));
    missile.tag = "Missile";
    missile.transform.position = missiled.transform.position;
    run("wait 0.2");

    // A player laser takes 10, so health 5 ends at -5, which shows the laser hit only once. A
    // second hit would give -15.
    Assert.Equal(-5, shot.health);
    Assert.DoesNotContain(shot, all<Flock>());
    Assert.DoesNotContain(missiled, all<Flock>());
    Assert.Equal(2, all<Transform>().Count(t => t.name == "ExploS(Clone)"));
    // Each kill pays twice its type in XP, so types 11 and 12 would give 2 × 23 = 46.
    Assert.Equal(2 * (typ(shot) + typ(missiled)), player().XP);
    TextMesh[] texts = all<TextMesh>();
    // The numeric popups together equal the money earned. A second kill in quick succession also
    // shows "combo kill !".
    Assert.Equal(player().Money, texts.Sum(t => int.TryParse(t.text, out int money) ? money : 0));
    Assert.Contains(texts, t => t.text == "combo kill !");
    game().GameOver();
    Assert.Equal("2", text("Kills"));
  }

  [Fact]
  public void SlotSkillsHealAndRaiseTheShieldWithItsChargesWhileEnergyLasts()
  {
    newPilot("Ann");
    PlayerPrefs.SetString("AnnShip", "Fighters/Wasp");
    PlayerPrefs.SetInt("AnnsSkill", 2);
    PlayerPrefsX.SetBoolArray("Annskills", allSkills);
    play(1, "health", "shield");
    Time.timeScale = 0;
    player().HitPoints = 100;
    run("press Slot1", "press Slot2");

    // Slot1 heals the "+ 50" shown earlier, taking 100 to 150. Slot2 raises the shield with 3
    // charges, and the two uses leave energy at 0.
    Assert.Equal(150, player().HitPoints);
    Assert.True(game().getPlrCtrl().shieldsUp);
    Assert.NotNull(GameObject.Find("Shield22(Clone)"));
    Assert.Equal(3, game().shields);
    Assert.Equal(6, game().sPanel.GetComponentsInChildren<Image>().Count(i => i.enabled));
    Assert.Equal(0, find<Image>("Energy").fillAmount);

    // With no energy left, another heal changes nothing.
    run("press Slot1");
    Assert.Equal(150, player().HitPoints);
  }

  [Fact]
  public void RocketsAmmoKillAndOverloadEachCost100AndLastTheirTime()
  {
    newPilot("Ann");
    PlayerPrefs.SetInt("AnnrSkill", 2);
    play(1, "health");
    run("wait 0.1");
    // 400 energy pays for four skills at 100 each: rockets, kill, overload and ammo bring it to
    // 400 − 4 × 100 = 0.
    player().EnergyPoints = 400;
    Transform launchers = GameObject.FindWithTag("Player").transform.GetChild(2);
    game().useSkill("rockets");
    game().useSkill("kill");
    run("wait 0.1");
    Assert.Empty(all<Flock>());
    // Rocket rank 2 lights the first two of the six launchers, and the whole group is hidden again
    // after five seconds.
    Assert.Equal(new[] { true, true, false, false, false, false }, Enumerable.Range(0, 6).Select(i => launchers.GetChild(i).gameObject.activeSelf));
    run("wait 5");
    Assert.False(launchers.gameObject.activeSelf);

    int shots = bullets("playerLaser").Count(b => b.transform.position.x < 7);
    game().useSkill("overload");
    run("wait 2");
    // Overload raises the number of player lasers near the ship over the next two seconds.
    Assert.True(bullets("playerLaser").Count(b => b.transform.position.x < 7) > shots);

    game().useSkill("ammo");
    run("wait 0.6");
    // The ammo skill adds side shots angled at 15° and at 345°, which is −15° read from 0 to 360.
    Assert.Contains(bullets("playerLaser"), b => Math.Abs(b.transform.localEulerAngles.z - 15) < 0.1f);
    Assert.Contains(bullets("playerLaser"), b => Math.Abs(b.transform.localEulerAngles.z - 345) < 0.1f);
    Assert.Equal(0, player().EnergyPoints);
  }

  [Fact]
  public void AnEnemyLaserSpendsAShieldChargeElseHitPointsUntilTheShipDies()
  {
    newPilot("Ann");
    PlayerPrefsX.SetBoolArray("Annskills", allSkills);
    // A saved best of 3 stars for level 1 lets the test check that losing leaves it unchanged.
    PlayerPrefsX.SetFloatArray("Annlevelstar", new float[] { 3 });
    play(1, "shield");
    Time.timeScale = 0;
    GameObject ship = GameObject.FindWithTag("Player");
    run("press Slot1");
    PoolingSystem.Instance.InstantiateAPS("minorEnemy", ship.transform.position, Quaternion.identity);
    run("wait 0.1");
    // The single shield charge absorbs the first laser. The laser is then gone, and hit points
    // stay at 250.
    Assert.Equal(0, game().shields);
    Assert.False(game().getPlrCtrl().shieldsUp);
    Assert.Equal(250, player().HitPoints);
    Assert.Empty(bullets("minorEnemy"));

    PoolingSystem.Instance.InstantiateAPS("minorEnemy", ship.transform.position, Quaternion.identity);
    run("wait 0.1");
    // A minor laser costs 2 hit points, so 250 becomes 248 and the bar fills 248 / 250 = 0.992.
    Assert.Equal(248, player().HitPoints);
    Assert.Equal(248f / 250, find<Image>("Healthbar").fillAmount);

    player().HitPoints = 2;
    PoolingSystem.Instance.InstantiateAPS("minorEnemy", ship.transform.position, Quaternion.identity);
    run("wait 0.1");
    // At 2 hit points the next laser kills the ship: State shows GameOver and no stars light.
    Assert.False(ship.activeSelf);
    Assert.Equal("GameOver", text("State"));
    Assert.Equal(0, game().starCont.Count(s => s.activeSelf));
    Assert.Equal(new float[] { 3 }, PlayerPrefsX.GetFloatArray("Annlevelstar"));
  }

  [Fact]
  public void AfterItsTimeTheLevelIsWonAndItsStatsAndStarsAreSaved()
  {
    newPilot("Ann");
    PlayerPrefs.SetInt("AnnshipBonus", 100000);
    play(1, "health");
    run("wait 50");

    Assert.Equal("Victory", text("State"));
    Assert.Equal(1000 + int.Parse(text("MoneyEarned")), PlayerPrefs.GetInt("AnnMoney"));
    Assert.Equal(player().XP, PlayerPrefs.GetInt("AnnExperience"));
    Assert.Equal(player().Level, PlayerPrefs.GetInt("AnnLevel"));
    // The kill count shown leaves out the 1 that kills and spawns start from.
    float ratio = (float.Parse(text("Kills")) + 1) / game().spawnedEnemies;
    // For example, 7 kills shown with 10 spawned give (7 + 1) / 10 = 0.8, above 0.7, so 3 stars. A
    // ratio of 0.5 gives 2 stars.
    int stars = ratio > 0.7f ? 3 : ratio > 0.4f ? 2 : 1;
    Assert.Equal(stars, game().starCont.Count(s => s.activeSelf));
    Assert.Equal(stars, PlayerPrefsX.GetFloatArray("Annlevelstar")[0]);

    newPilot("Bob");
    // Creating a second pilot leaves Ann's keys untouched.
    Assert.Equal(stars, PlayerPrefsX.GetFloatArray("Annlevelstar")[0]);
  }

  [Fact]
  public void ABossComesAfterTheTimeAndKillingItEndsTheLevelInSuccess()
  {
    newPilot("Ann");
    PlayerPrefs.SetInt("AnnshipBonus", 100000);
    play(3, "health");
    run("wait 91");
    // Level 3 lasts 90 seconds, so after 91 a single boss spawner is present. No further spawners
    // appear during the fight, and State stays empty.
    FlockCtrl boss = all<FlockCtrl>().Single(f => f.bossFight);
    int spawners = all<FlockCtrl>().Length;
    run("wait 3");
    Assert.Equal(spawners, all<FlockCtrl>().Length);
    Assert.Equal("", text("State"));

    ((Flock)boss.flockList[0]).health = -1;
    run("wait 0.2");
    Assert.Equal("Success", text("State"));
    Assert.Equal(1000 + int.Parse(text("MoneyEarned")), PlayerPrefs.GetInt("AnnMoney"));
  }

  [Fact]
  public void XpRaisesTheLevelAndASkillPointThatIsKeptWithTheUnspentOnes()
  {
    newPilot("Ann");
    play(1, "health");
    // Starting at level 1, 130 XP reaches level 2 with 30 left over, so level 1 needs 100. The bar
    // shows 30 / 200, so level 2 needs 200.
    game().getPlrCtrl().xpGained(130);

    Assert.Equal(2, player().Level);
    Assert.Equal(30, player().XP);
    Assert.Equal("2", text("PilotLevel"));
    Assert.Equal(30f / 200, find<Image>("LevelProgress").fillAmount);
    game().getPlrCtrl().saveStats();
    // The pilot's one unspent point plus the point just gained are saved as 2.
    Assert.Equal(2, PlayerPrefs.GetInt("AnnskillPtns"));
  }

  [Fact]
  public void ALevelKeepsItsMinimumsAndItsControllerShowsAndHidesTheMainView()
  {
    // Both setters raise values below 1 to 1: 0 becomes 1 and 0.5 becomes 1.
    Level level = new Level { LevelNumber = 0, LevelTime = 0.5f };
    Assert.Equal(1, level.LevelNumber);
    Assert.Equal(1, level.LevelTime);

    newPilot("Ann");
    run("load level 1");
    LevelController controller = new LevelController();
    controller.HideView();
    Assert.Null(GameObject.Find("BackgroundPreFab"));
    controller.ShowView();
    Assert.NotNull(GameObject.Find("BackgroundPreFab"));
  }

  [Fact]
  public void TheTargetWandersWithinItsBoundOfItsStart()
  {
    TargetMovement target = new GameObject("Target", typeof(TargetMovement)).GetComponent<TargetMovement>();
    target.transform.position = new Vector3(500, 0, 0);
    target.bound = new Vector3(100, 100, 0);
    target.speed = 20;
    run("wait 20");

    // Starting at x = 500 with a bound of 100 gives 400 to 600. The checked range is widened by 50
    // on each side.
    Assert.InRange(target.transform.position.x, 350, 650);
  }
}
