/*
 * Builds the menu, hangar and level scenes in code. Each public method first empties the engine
 * with Engine.Unload, then creates named objects through make, text and button and stores them in
 * the fields of the scene's scripts. A button gets the script method it is wired to as its click
 * listener, so Host can press it by name. Level also registers the level's assets before building
 * its controller, ship and HUD.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as the engine's scene files hold them: the objects and inspector
/// fields that the scripts use, the buttons that the scene wires to a script, and the level's assets.
/// </summary>
public static class Scenes
{
  /// <summary>
  /// Each skill name gets a button with a Text label child, and a second button named with "Locked"
  /// after it.
  /// </summary>
  static readonly string[] skills = { "health", "shield", "rockets", "overload", "ammo", "kill" };

  public static void Menu()
  {
    Engine.Unload();
    PlayerProfile profile = make("PlayerProfile", null, typeof(PlayerProfile)).GetComponent<PlayerProfile>();
    profile.Maindropdown = make("Pilots", null, typeof(Dropdown)).GetComponent<Dropdown>();
    text("Label", profile.Maindropdown.transform);
    profile.playerName = make("NamePanel", null);
    profile.input = make("PilotName", profile.playerName.transform, typeof(InputField)).GetComponent<InputField>();
    profile.ifield = profile.input;
    // The name panel and the pilot name field inside it start inactive.
    profile.playerName.SetActive(false);
    // The method group is bound to this profile, so pressing "Create" calls onClickCreate on the
    // PlayerProfile made above.
    button("Create", profile.onClickCreate);
    button("Exists", profile.onClickExists);
  }

  public static void Hangar()
  {
    Engine.Unload();
    PlayerManager manager = make("PlayerManager", null, typeof(PlayerManager)).GetComponent<PlayerManager>();
    manager.Name = text("Name");
    manager.Lvl = text("Level");
    manager.Money = text("Money");
    manager.Diamo = text("Diamonds");
    manager.Exp = text("Experience");
    PanelCtrl panel = make("PanelCtrl", null, typeof(PanelCtrl)).GetComponent<PanelCtrl>();
    // Page1 to Page5 are buttons with no click handler, paired by index with Panel1 to Panel5.
    panel.indicators = Enumerable.Range(1, 5).Select(i => button("Page" + i, null)).ToArray();
    panel.panels = Enumerable.Range(1, 5).Select(i => make("Panel" + i, null)).ToArray();
    button("Next", panel.onPageNext);
    button("Prev", panel.onPagePrev);
    panel.shipPrev = make("ShipPreview", null, typeof(Image));
    panel.skillptns = text("SkillPoints");
    string[] rows = { "Health", "Shield", "Rockets", "Ammo", "Weapon", "Energy" };
    // Six rows of rank pips beside the pages, as the panel looks into every row whichever page shows.
    panel.skillInd = rows.Select(r => make(r + "Ranks", null)).ToArray();
    foreach (GameObject row in panel.skillInd)
    {
      for (int j = 0; j < 7; j++)
      {
        // Seven images per row, named after the row with an index from 0, as in HealthRanks0 to
        // HealthRanks6.
        make(row.name + j, row.transform, typeof(Image));
      }
    }
    panel.skillBtn = rows.Select(r => make(r + "Unlock", null)).ToArray();
    button("Health", panel.incHealth);
    button("Shield", panel.incShield);
    button("Rockets", panel.incRkts);
    button("Ammo", panel.incAmmo);
    // Kill has a button but no entry in rows, so it gets no rank row or unlock object.
    button("Kill", panel.incKill);
    button("Weapon", panel.incWeapon);
    button("Energy", panel.incEnergy);
  }

  public static void Level(int n)
  {
    Engine.Unload();
    LevelData.LevelNr = n;
    assets();
    GameObject controller = make("GameController", null, typeof(GameController));
    // laserMovement finds the controller by this tag.
    controller.tag = "GameController";
    GameController game = controller.GetComponent<GameController>();
    game.BackgroundCtrl = make("BackgroundPreFab", null);
    for (int i = 1; i <= 8; i++)
    {
      make("Background" + i, game.BackgroundCtrl.transform);
    }
    game.sPanel = make("ShieldPanel", null);
    for (int i = 1; i <= 10; i++)
    {
      // i from 1 to 3 gives ShieldFrame1 to ShieldFrame3, and i from 4 to 10 gives ShieldCharge1
      // to ShieldCharge7.
      make(i <= 3 ? "ShieldFrame" + i : "ShieldCharge" + (i - 3), game.sPanel.transform, typeof(Image));
    }
    game.otherClip = new AudioClip[] { new AudioClip(), new AudioClip() };
    game.endClip = new AudioClip[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
    game.skillTexts = new Text[] { text("HealthBonus"), text("ShieldBonus"), text("RocketBonus") };
    game.timeTex = text("Time");
    game.stateLabel = text("State");
    game.gomveOverScreen = make("EndScreen", null);
    make("EndSound", game.gomveOverScreen.transform, typeof(AudioSource));
    make("EndVoice", game.gomveOverScreen.transform, typeof(AudioSource));
    text("MoneyEarned", game.gomveOverScreen.transform);
    text("Kills", game.gomveOverScreen.transform);
    game.starCont = Enumerable.Range(1, 3).Select(i => make("Star" + i, game.gomveOverScreen.transform, typeof(Image))).ToArray();
    game.SkillCanvas = make("SkillCanvas", null);
    foreach (string skill in skills)
    {
      text(skill + "Label", button(skill, null, game.SkillCanvas.transform).transform);
    }
    foreach (string skill in skills)
    {
      button(skill + "Locked", null, game.SkillCanvas.transform);
    }
    // Start begins not interactable, so "press Start" prints that it cannot be pressed until
    // something makes it interactable.
    button("Start", game.onClickStart, game.SkillCanvas.transform).interactable = false;
    game.SkillBtns = make("SkillSlots", null);
    for (int i = 1; i <= 3; i++)
    {
      button("Slot" + i, null, game.SkillBtns.transform).gameObject.SetActive(false);
    }
    game.killedEtext = text("KilledEnemies");
    game.comboText = make("ComboText", null);
    make("Music", null, typeof(AudioSource)).tag = "mplayer";
    GameObject ship = make("Ship", null, typeof(Rigidbody), typeof(SphereCollider));
    ship.tag = "Player";
    // The ship starts at x = -8, opposite the Target that assets() places at x = 8.
    ship.transform.position = new Vector3(-8, 0, 0);
    make("Exhaust", ship.transform);
    make("Cannon", ship.transform);
    GameObject homing = make("HomingLaunchers", ship.transform);
    for (int i = 1; i <= 6; i++)
    {
      make("Launcher" + i, homing.transform);
    }
    make("Healthbar", null, typeof(Image)).tag = "Healthbar";
    make("LevelProgress", null, typeof(Image)).tag = "LevelProg";
    make("Energy", null, typeof(Image)).tag = "energyBar";
    text("PilotLevel").gameObject.tag = "LevelInd";
    text("Cash").gameObject.tag = "MoneyTxt";
  }

  // The level's assets, which its scripts load by path or from the pool.
  static void assets()
  {
    // Each asset is an object of this scene, registered under the path the scripts load it by.
    Resources.Add("Shield22", make("Shield22", null, typeof(AudioSource)));
    Resources.Add("Enemies/enemySpawner", make("enemySpawner", null, typeof(FlockCtrl)));
    Resources.Add("Enemies/Target", target("Target", null, new Vector3(8, 0, 0)));
    foreach (int typ in new int[] { 11, 12, 13, 21, 22, 23, 31, 32, 33 })
    {
      // Health grows with the type's tens digit through integer division: types 11 to 13 get 30,
      // 21 to 23 get 40, and 31 to 33 get 50.
      Resources.Add("Pups/" + typ, enemy(typ.ToString(), 20 + typ / 10 * 10));
    }
    // Each boss gets a spawner named like "41Boss" that leads one ship of 400 health, with its own
    // target at (-4, 5, 0) relative to the spawner. The ship and the spawner are both registered
    // under Enemies/Boss.
    foreach (string boss in new string[] { "41", "42", "51", "52" })
    {
      FlockCtrl spawner = make(boss + "Boss", null, typeof(FlockCtrl)).GetComponent<FlockCtrl>();
      spawner.bossFight = true;
      spawner.flockSize = 1;
      spawner.target = target("BossTarget", spawner.transform, new Vector3(-4, 5, 0)).transform;
      GameObject ship = enemy(boss, 400);
      Resources.Add("Enemies/Boss/" + boss, ship);
      spawner.prefab = ship.GetComponent<Flock>();
      Resources.Add("Enemies/Boss/" + boss + "Boss", spawner.gameObject);
    }
    Resources.Add("textPrefab", make("textPrefab", null, typeof(TextMesh)));
    Resources.Add("minorEnemy", laser("minorEnemy", 2));
    Resources.Add("medEnemy", laser("medEnemy", 5));
    GameObject bullet = laser("playerLaser", 10);
    // laserMovement returns at once for the PlayerBullet tag, so the player's own shots never
    // damage the player's ship.
    bullet.tag = "PlayerBullet";
    Resources.Add("playerLaser", bullet);
  }

  static GameObject target(string name, Transform parent, Vector3 position)
  {
    TargetMovement movement = make(name, parent, typeof(TargetMovement)).GetComponent<TargetMovement>();
    movement.bound = new Vector3(6, 5, 0);
    movement.speed = 4;
    movement.transform.localPosition = position;
    return movement.gameObject;
  }

  // An enemy ship faces left, toward the player, and its body keeps to the game's plane.
  static GameObject enemy(string name, int health)
  {
    GameObject ship = make(name, null, typeof(Flock), typeof(Rigidbody), typeof(SphereCollider));
    ship.tag = "Enemy";
    ship.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
    ship.GetComponent<Flock>().health = health;
    ship.transform.rotation = Quaternion.Euler(0, 0, 180);
    return ship;
  }

  static GameObject laser(string name, int damage)
  {
    GameObject shot = make(name, null, typeof(laserMovement), typeof(SphereCollider));
    shot.GetComponent<laserMovement>().damage = damage;
    // With a radius of 0.3 against a ship collider's default of 0.5, a shot touches a ship once
    // their centres are closer than 0.8.
    shot.GetComponent<SphereCollider>().radius = 0.3f;
    return shot;
  }

  static GameObject make(string name, Transform parent, params Type[] components)
  {
    GameObject o = new GameObject(name, components);
    o.transform.SetParent(parent);
    return o;
  }

  static Text text(string name, Transform parent = null)
  {
    return make(name, parent, typeof(Text)).GetComponent<Text>();
  }

  static Button button(string name, UnityAction onClick, Transform parent = null)
  {
    Button b = make(name, parent, typeof(Button)).GetComponent<Button>();
    // A null handler leaves a button that Host can find by name but that does nothing when
    // pressed.
    if (onClick != null)
    {
      b.onClick.AddListener(onClick);
    }
    return b;
  }
}
