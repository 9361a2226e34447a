/*
 * Runs one level. Start picks music and a background, builds the player, and fills the skill
 * labels, timer and HP. It also pauses time while a skill picker is shown, and onClickStart
 * resumes play. Enemies and power-ups come from repeating timers whose rates follow
 * LevelData.LevelNr. chooseSkill binds each picked skill to a slot button that calls useSkill,
 * which pays 100 energy through PlayerController. Update counts the timer down, keeps the shield
 * HUD in step, and ends the level by a boss on levels 3, 6, 9 and 12, by victory, by death or by a
 * downed boss, and then a kill ratio fed by enemyDied sets stars saved per player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public PlayerController plrCtrl;
	public GameObject BackgroundCtrl;
	private GameObject pwrUp1;
	/// <summary>
	/// Set once a winning end has run, so GameOver and saveStats, which adds to the stored money,
	/// run once and not every frame.
	/// </summary>
	private bool saved = false;
	public GameObject sPanel;

	EnemyController enyCtrl;
	/// <summary>
	/// Both counters start at 1, so the star ratio never divides by zero; GameOver subtracts 1 to
	/// show real kills.
	/// </summary>
	public int spawnedEnemies = 1;
	private int killedEnemies = 1;
	private int lvl = LevelData.LevelNr;

	Level currLevel;

	public AudioClip[] otherClip;
	public AudioClip[] endClip;
	private PoolingSystem poolingSystem;

	public GameObject comboText;
	int combo =0;
	public bool bossDown =false;
	public bool bossSpawn =false;
	private int enT=0;
	/// <summary>
	/// cSkills is the number of slots the ship allows; uSkills counts skills picked so far and is
	/// the index of the next free slot button.
	/// </summary>
	private int cSkills = 0;
	private int uSkills = 0;

	private List<KeyValuePair<Button, Button>> skills;

	float prevTime;
	string curPlr;
	/// <summary>
	/// Shield charges; Update drops an active shield once this is below 1.
	/// </summary>
	public int shields=1;

	float timeLeft;
	float starRatio = 0;
	string state;
	bool shieldActive =false;
	public Text[] skillTexts;

	float repTime = 0;
	public Text timeTex;
	public Text stateLabel;
	public GameObject gomveOverScreen;
	public GameObject[] starCont;

	public GameObject SkillCanvas;
	public GameObject SkillBtns;

	private bool endSpurt;
	public Text killedEtext;
	private static Dictionary<string, int> bs;


	void Start () {
		poolingSystem = PoolingSystem.Instance;
		sPanel.SetActive (false);
		int k = Random.Range(0, otherClip.Length);
		GameObject.FindWithTag ("mplayer").GetComponent<AudioSource>().clip = otherClip[k];
		GameObject.FindWithTag ("mplayer").GetComponent<AudioSource>().Play ();
		curPlr = PlayerPrefs.GetString ("currentPlayer");

		// With a time scale of 0, Time.deltaTime is 0, so the countdown in Update holds until
		// onClickStart sets it back to 1.
		Time.timeScale = 0;
		gomveOverScreen.SetActive (false);

		// create() must run before Player is read further down.
		GameObject playerObj = new GameObject ();
		playerObj.AddComponent<PlayerController> ();
		plrCtrl = playerObj.GetComponent<PlayerController> ();
		plrCtrl.create ();
		enyCtrl = new EnemyController ();

		lvl = LevelData.LevelNr;
		// Integer division: lvl/7 is whole, so levels 1-6 spawn every 2 s, 7-13 every 1 s, 14-20
		// every 0.67 s and so on.
		repTime = 2f/(1 + lvl/7);
		endSpurt = false;

		InvokeRepeating ("SpawnEnemies", 0.0f, repTime);
		// Power-ups come more often as the level rises; e.g. level 4 spawns one every 20 s, level 8
		// every 10 s. A level of 0 would divide by zero.
		InvokeRepeating ("SpawnPowerUps", 0.0f, 80.0f/lvl);
		initBG ();

		initSkillSys ();
		initPlayerStats ();
		// Labels follow the skill effects: hSkill 2 shows "+ 100", the heal healthbtnClicked
		// gives; rSkill 2 shows "5 sec", the 1 + 2*2 seconds homingBtnClicked keeps rockets up.
		int healthBonus = PlayerPrefs.GetInt (curPlr + "hSkill")*50;
		skillTexts [0].text = "+ " + healthBonus;

		int shieldBonus = PlayerPrefs.GetInt (curPlr + "sSkill");
		skillTexts [1].text = (shieldBonus).ToString() + " chrgs";

		int rocketBonus = PlayerPrefs.GetInt (curPlr + "rSkill")*2+1;
		skillTexts [2].text = (rocketBonus).ToString() + " sec";

		timeLeft = ((lvl*20)+30);

		int HPbonus= PlayerPrefs.GetInt (curPlr + "shipBonus");
	    // HP and max HP both take Level*250 + shipBonus, so the bar starts full; level 2 with
	    // bonus 100 gives 600.
	    plrCtrl.Player.HitPoints =((plrCtrl.Player.Level) * 250)+HPbonus;
		plrCtrl.Player.MaxHitPoints = ((plrCtrl.Player.Level) * 250)+HPbonus;
		Debug.Log("HP "+plrCtrl.Player.HitPoints);
		Debug.Log("maxHP "+plrCtrl.Player.MaxHitPoints);
	}

	/// <summary>
	/// Handler for the six choice buttons. It writes the pick order on the button ("2" for the
	/// second pick), binds slot button uSkills to useSkill and parents a scaled icon to that slot.
	/// The button is then disabled, so each skill is picked once.
	/// </summary>
	public void chooseSkill(string skill, Button btn)
	{
		btn.GetComponentsInChildren<Text> () [0].text = (uSkills+1).ToString ();
		// GetComponentsInChildren returns only active buttons by default, so the index counts the
		// slots initSkillSys switched on.
		SkillBtns.GetComponentsInChildren<Button> () [uSkills].onClick.AddListener (() => useSkill (skill));
		GameObject skillObj = Instantiate (Resources.Load (skill), SkillBtns.GetComponentsInChildren<Button> () [uSkills].transform.position, transform.rotation) as GameObject;
		skillObj.transform.localScale = new Vector3(0.02F, 0.02F, 0.02F);
		skillObj.transform.position =skillObj.transform.position + new Vector3(0.01F, 0.15F, 0);
		skillObj.transform.SetParent (SkillBtns.GetComponentsInChildren<Button> () [uSkills].transform);
		if (string.Equals("shield",skill))
		{
			Debug.Log("shields "+shields);
			sPanel.SetActive (true);
			updateShieldUI ();
		}
		uSkills++;
		btn.interactable = false;
	}

	/// <summary>
	/// Enables the first shields+3 Image components under sPanel and disables the rest; shields 2
	/// leaves images 0 to 4 on, and the first three stay on whatever shields holds.
	/// </summary>
	void updateShieldUI()
	{
		sPanel.GetComponentsInChildren<Image> () [0].GetComponent<Image> ().enabled = true;
		sPanel.GetComponentsInChildren<Image> () [1].GetComponent<Image> ().enabled = true;
		sPanel.GetComponentsInChildren<Image> () [2].GetComponent<Image> ().enabled = true;
		for (int i = 0; i < sPanel.GetComponentsInChildren<Image> ().Length; i++) 
		{
			if (i < shields + 3) 
			{
				sPanel.GetComponentsInChildren<Image> () [i].GetComponent<Image> ().enabled = true;
			}
			else
			{
				sPanel.GetComponentsInChildren<Image> () [i].GetComponent<Image> ().enabled = false;
			}
		}
		Debug.Log ("shieldslenght" + sPanel.GetComponentsInChildren<Image> ().Length);
	}

	/// <summary>
	/// A skill needs at least 100 energy and costs 100. With less energy, or with a name not
	/// listed, nothing happens and nothing is paid.
	/// </summary>
	public void useSkill(string skill)
	{
		Debug.Log(plrCtrl.Player.EnergyPoints);
	    if (	plrCtrl.Player.EnergyPoints < 100)
			return;
		switch (skill) 
		{
			case "health":
			plrCtrl.healthbtnClicked();
			plrCtrl.takeEnergy (100);
				break;
			case "shield":
			if (shieldActive)
			{
				Debug.Log ("shield asctive");
				return;
			}
			Debug.Log("shields "+shields);
			plrCtrl.shieldBtnClicked();
			plrCtrl.takeEnergy (100);
			shieldActive = true;
			// Charges refill to 1 + sSkill each time a shield starts, so sSkill 2 gives 3.
			shields = 1 + PlayerPrefs.GetInt (curPlr + "sSkill");
				break;
			case "overload":
			plrCtrl.powerBtnClicked();
			plrCtrl.takeEnergy (100);
			Invoke ("deaOL", 10f);
				break;
			case "rockets":
			// rSkill 2 shows two missiles for 1 + 4 = 5 s.
			plrCtrl.homingBtnClicked(PlayerPrefs.GetInt (curPlr + "rSkill"),PlayerPrefs.GetInt (curPlr + "rSkill")*2);
			plrCtrl.takeEnergy (100);
				break;
			case "kill":
			plrCtrl.killallBtnClicked();
			plrCtrl.takeEnergy (100);
				break;
			case "ammo":
			plrCtrl.ammoBtnClicked();
			plrCtrl.takeEnergy (100);
				break;
		}
	}

	void deaOL()
	{
		plrCtrl.InvpowerBtnClicked ();
	}
	
	// Update is called once per frame
	void Update () {
		// shields is public and may change between frames, so the panel is redrawn every frame
		// while a shield is up.
		if (shieldActive)
		{
			updateShieldUI();
		}
		if (shields < 1 && plrCtrl.Alive())
		{
			shieldActive = false;
		    plrCtrl.deaShield();
			updateShieldUI();
		}
		// The first spawn timer keeps running; with repTime 2 this one adds a spawn every 6 s.
		if (timeLeft <30 && !endSpurt) 
		{
			endSpurt = true;
			InvokeRepeating ("SpawnEnemies", 00.0f, repTime*3.0f);
		}
		Button[] skillBtns = SkillCanvas.GetComponentsInChildren<Button> ();

		// Once every skill slot for the ship is filled, the start button (index 6) opens and the
		// six choice buttons lock; the lookup finds nothing once Start has hidden the canvas.
		if (cSkills == uSkills && SkillCanvas.activeSelf) 
		{
			skillBtns[6].interactable = true;
			for (int i = 0; i < 6; i++) 
			{
				skillBtns[i].interactable = false;
			}
		}
		// The last step takes the timer just below zero, as 0.01 - 0.016 = -0.006, which is what
		// the ending check tests.
		if (timeLeft > 0) 
		{
			timeLeft -=Time.deltaTime;
		}
		timeTex.text = timeLeft.ToString ("####0.0");
		if (timeLeft < 0f && plrCtrl.Alive() && !saved) 
		{
			// This is set before the boss check, so on boss levels the star block already runs
			// while the boss lives.
			starRatio =(float)killedEnemies/spawnedEnemies;
			gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [0].clip = endClip [2];
			gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [1].clip = endClip [3];
			// A boss appears at (16, -5, 0) instead of a win. CancelInvoke by name stops both
			// spawn timers. A timeLeft of 0 is not below 0 and is not counted down, so this branch
			// won't fire again and the level ends through bossDown.
			if (lvl == 3) 
			{
				bossSpawn = true;
				GameObject enemy = Instantiate(Resources.Load("Enemies/Boss/41Boss", typeof(GameObject))) as GameObject;
				enemy.transform.position = new Vector3(16.0f, -5, 0);
				bossSpawn = true;
				CancelInvoke ("SpawnEnemies");
				timeLeft = 0f;
			} else if (lvl == 6) 
			{
				bossSpawn = true;
				GameObject enemy = Instantiate(Resources.Load("Enemies/Boss/42Boss", typeof(GameObject))) as GameObject;
				enemy.transform.position = new Vector3(16.0f, -5, 0);
				bossSpawn = true;
				CancelInvoke ("SpawnEnemies");
				timeLeft = 0f;
			} 
			else if (lvl == 9) 
			{
				bossSpawn = true;

				GameObject enemy = Instantiate(Resources.Load("Enemies/Boss/51Boss", typeof(GameObject))) as GameObject;
				enemy.transform.position = new Vector3(16.0f, -5, 0);
				bossSpawn = true;
				CancelInvoke ("SpawnEnemies");
				timeLeft = 0f;
			} 
			else if (lvl == 12) 
			{
				bossSpawn = true;
				GameObject enemy = Instantiate(Resources.Load("Enemies/Boss/52Boss", typeof(GameObject))) as GameObject;
				enemy.transform.position = new Vector3(16.0f, -5, 0);
				bossSpawn = true;
				CancelInvoke ("SpawnEnemies");
				timeLeft = 0f;
			} 
			else if (!saved)
			{
				Debug.Log ("saved");

				gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [0].clip = endClip [2];
				gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [1].clip = endClip [3];
				// GameOver pauses time; saved then blocks a second saveStats.
				GameOver ();
				saved = true;
				state = "Victory";
				stateLabel.text =state ;
				plrCtrl.saveStats ();
				starRatio =(float)killedEnemies/spawnedEnemies;
			}
		}
		else if (!plrCtrl.Alive()) 
		{
			// This runs every frame after death, keeping the ratio at 0 so no stars are set or
			// saved.
			starRatio = 0;
			state = "GameOver";
			stateLabel.text = state;
			gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [0].clip = endClip [0];
			gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [1].clip = endClip [1];
			GameOver ();		
		} 
		else if (bossSpawn && bossDown && !saved) 
		{
			// bossDown is public and is not set in this class.
			Debug.Log ("boss");
			gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [0].clip = endClip [2];
			gomveOverScreen.GetComponentsInChildren<AudioSource> (true) [1].clip = endClip [3];
			GameOver ();
			starRatio =(float)killedEnemies/spawnedEnemies;
			state = "Success";
			stateLabel.text =state ;
			plrCtrl.saveStats ();
			starRatio =(float)killedEnemies/spawnedEnemies;
			saved = true;
		}

		// Ratios of exactly 0.4 or 0.7 match none of the bands and set no stars. A ratio of 0 (play
		// or death) shows and saves none. The chosen band is written to the pilot's saved array
		// every frame from then on, at index lvl-1.
		if(starRatio>0.4f && starRatio<0.7f)
		{
			// The counters start at 1, so the ratio is (kills+1)/(spawns+1). For example, 20 kills
			// of 39 spawns gives 21/40 = 0.525, and 2 stars are stored at index lvl-1.
			starCont[0].gameObject.SetActive(true);
			starCont[1].gameObject.SetActive(true);
			starCont[2].gameObject.SetActive(false);
			float[] levelsStar = PlayerPrefsX.GetFloatArray(curPlr + "levelstar");
			levelsStar[lvl-1] = 2;
			PlayerPrefsX.SetFloatArray(curPlr + "levelstar", levelsStar);
		} 
		else if (starRatio>0.7f)
		{
			starCont[0].gameObject.SetActive(true);
			starCont[1].gameObject.SetActive(true);
			starCont[2].gameObject.SetActive(true);
			float[] levelsStar = PlayerPrefsX.GetFloatArray(curPlr + "levelstar");
			levelsStar[lvl-1] = 3;
			PlayerPrefsX.SetFloatArray(curPlr + "levelstar", levelsStar);
		}
		else if (starRatio>0 && starRatio<0.4f)
		{
			starCont[0].gameObject.SetActive(true);
			starCont[1].gameObject.SetActive(false);
			starCont[2].gameObject.SetActive(false);
			float[] levelsStar = PlayerPrefsX.GetFloatArray(curPlr + "levelstar");
			levelsStar[lvl-1] = 1;
			PlayerPrefsX.SetFloatArray(curPlr + "levelstar", levelsStar);
		}
		else if(!plrCtrl.Alive())
		{
			starCont[0].gameObject.SetActive(false);
			starCont[1].gameObject.SetActive(false);
			starCont[2].gameObject.SetActive(false);
		}
	}
	
	public PlayerController getPlrCtrl()
	{
		return plrCtrl;
	}

	public void onClickStart()
	{
		Time.timeScale = 1;
		SkillCanvas.gameObject.SetActive (false);
	}
	/// <summary>
	/// A kill within 3 s of the previous one raises combo and shows a pooled message at (0, 5, 0).
	/// Combo 9 to 11 shows "multi kill", 12 or more the top text, and any lower value "combo kill".
	/// </summary>
	public void enemyDied()
	{
		killedEnemies += 1;
		float newTime = Time.time;
		float delta = newTime -prevTime;
		if(delta < 3f)
		{
			// Each combo kill schedules its own reset, even mid-streak, so after one fires the
			// next quick kill takes combo from -1 to 0.
			Invoke("minusMult", 2f);
			string  killmessage = "combo kill !";
			combo += 1;
			if (combo > 8 && combo < 12)
				killmessage = "multi kill !";
			else if (combo >= 12)
				killmessage = "bloody marveleous !";
			GameObject textObj = poolingSystem.InstantiateAPS("textPrefab", new Vector3 (0, 5, 0f),  Quaternion.identity);
			textObj.GetComponent<TextMesh>().text = killmessage;
		}
		prevTime = Time.time;
	}

	public void minusMult()
	{
		combo = -1;
	}

	public void GameOver()
	{
		GameObject.FindWithTag ("mplayer").GetComponent<AudioSource>().Stop();
		// The lookup includes inactive objects because the screen is still hidden; the count drops
		// the starting 1.
		gomveOverScreen.GetComponentsInChildren<Text>(true) [1].text=(killedEnemies - 1).ToString();
		gomveOverScreen.GetComponentsInChildren<Text>(true) [0].text=(plrCtrl.Player.Money).ToString();
		gomveOverScreen.SetActive (true);
		Time.timeScale = 0;
	}

	public void createPups()
	{
	}

	public void SpawnPowerUps()
	{

		// The offset -randP spans -9 to 10, so the power-up appears 25 units along +x.
		int randP = Random.Range(-10, 10);
		Vector3 rPos = new Vector3 (-25,randP,0);
		   // Range(0, 90) never gives 90, so pool key "1", "2" or "3" is always chosen, each 30
		   // times in 90.
		   randP = Random.Range(0, 90);
			if (randP <30)
				randP =1;
			else if (randP >=30&& randP < 60)
				randP =2;
			else if (randP >=60 && randP < 90)
				randP = 3;
		pwrUp1 = poolingSystem.InstantiateAPS (randP.ToString (), transform.position-rPos, transform.rotation);
	}

	/// <summary>
	/// Picks two digits and a flock size by level band (1-3, 4, 5-6, 7-8, 9-14, 15-20, 21 up) and
	/// joins them as enT = randE*10 + randE1; 2 and 3 give 23. A level below 1 matches no band and
	/// passes 0 for both.
	/// </summary>
	public void SpawnEnemies()
	{
		int randE = 0;
		int randE1 =0;
		int size=0;
		if (lvl < 4) {
			randE =1;
			randE1 =Random.Range (1, 4);
			size = Random.Range (2, 4);
		} else if (lvl > 3 && lvl < 5) {
			int rt=Random.Range(0, 200);
			if(rt<100)
			       randE =1;
			else
					randE =2;
			randE1 =Random.Range (1, 4);
			size = Random.Range (3, 5);
			Debug.Log(randE.ToString());
		} else if (lvl > 4 && lvl < 7) {
			int rt=Random.Range(0, 200);
			if(rt<100)
				randE =1;
			else
				randE =2;
			randE1 =Random.Range (1, 4);
			size = Random.Range (3, 5);
		} else if (lvl > 6 && lvl < 9) {
			randE = Random.Range (1, 3);
			randE1 =Random.Range (1, 3);
			size = Random.Range (3, 5);

		} else if (lvl > 8 && lvl < 15) {
			randE = Random.Range (1, 3);
			randE1 =Random.Range (1, 4);
			size = Random.Range (5, 7);
		} else if (lvl > 14 && lvl < 21) {
			randE = Random.Range (1, 4);
			randE1 =Random.Range (1, 4);
			size = Random.Range (2, 4);
		} 
		else if (lvl > 20) 
		{
			randE = Random.Range (2, 4);
			randE1 =Random.Range (2, 4);
			size = Random.Range (2, 6);
		} 
		enT = randE*10+randE1;
		for (int i =0; i<1; i++) 
		{
			enyCtrl.createSpawner (enT, size, lvl);
		}
	}


	void initBG()
	{
		// Integer Range gives 0 to 7, so rounding keeps it whole, and the other seven of the first
		// eight children are switched off.
		float randBG = Random.Range (0, 8);
		for (int i=0; i<8; i++) 
		{
			if(i != System.Math.Round(randBG,1))
			{
				BackgroundCtrl.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	void initSkillSys()
	{
		SkillCanvas.gameObject.SetActive (true);
		// Indexes count the buttons active now; Update re-reads the array after the toggles below.
		Button[] skillBtns = SkillCanvas.GetComponentsInChildren<Button>();
		skillBtns [0].onClick.AddListener (() => chooseSkill ("health", skillBtns[0]));
		skillBtns [1].onClick.AddListener (() => chooseSkill ("shield", skillBtns[1]));
		skillBtns [2].onClick.AddListener (() => chooseSkill ("rockets", skillBtns[2]));
		skillBtns [3].onClick.AddListener (() => chooseSkill ("overload", skillBtns[3]));
		skillBtns [4].onClick.AddListener (() => chooseSkill ("ammo", skillBtns[4]));
		skillBtns [5].onClick.AddListener (() => chooseSkill ("kill", skillBtns[5]));
		string currentShip = PlayerPrefs.GetString(curPlr+"Ship");
		// 'D' gives 1 slot, 'F' 2, 'C' 3. Any other character leaves 0, which already equals
		// uSkills, so Update locks the choices at once.
		switch (currentShip[0]) 
		{
			case 'D':
					cSkills = 1;
				break;
			case 'F':
					cSkills = 2;
				break;
			case 'C':
					cSkills = 3;
				break;
		}
		for (int i =0; i< cSkills; i++) {
			SkillBtns.transform.GetChild (i).gameObject.SetActive (true);
		}
		bool[] playerSkills = PlayerPrefsX.GetBoolArray (curPlr + "skills");
		for (int i = 0; i < 6; i++) {
			
			// An owned skill shows its choice button and hides its partner six places on; an
			// unowned one does the reverse.
			if (playerSkills [i]) {
				skillBtns [i].gameObject.SetActive (true);
				skillBtns [i+6].gameObject.SetActive (false);
			} else {
				skillBtns [i].gameObject.SetActive (false);
				skillBtns [i+6].gameObject.SetActive (true);
			}
		}
	}

	void initShipStats()
	{
		
	}

	void initPlayerStats()
	{
		curPlr = PlayerPrefs.GetString("currentPlayer");
		shields = 1 + PlayerPrefs.GetInt (curPlr + "sSkill");
	}
}
