/*
 * Ties a PlayerModel to its ship view and HUD. create() builds the model, loads saved level, XP,
 * skill points and energy per current player, and makes the ship view and a hidden shield under
 * the "Player" object. It then subscribes HUD refreshes to model events. GameController calls the
 * skill methods, takeEnergy to pay for skills, and saveStats on a win; the HUD images are found by
 * tag each time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerController : MonoBehaviour 
{
	MainShipViewPresenter playerShip;
	public GameObject playerView;
	GameObject healthBtn;
	GameObject shieldBtn;
	GameObject powerBtn;
	GameObject shield;

	public bool shieldsUp= false;

	public PlayerModel Player {get; set;}
	
	MainGUIViewPresenter MainGUI {get; set;}



	public void healthbtnClicked()
	{
		string curpl = PlayerPrefs.GetString("currentPlayer");
		int drop = PlayerPrefs.GetInt (curpl + "hSkill")*50;
	    // A negative damage heals, so hSkill 3 passes -150.
	    Player.TakeDamage(-drop);

        // Update the health and sisplay it in the HUD
		UpdateHitPointsUI(); 

		GameObject healthText =(GameObject)Instantiate (Resources.Load ("animations/healthA", typeof(GameObject)));
		healthText.transform.SetParent (GameObject.FindGameObjectWithTag ("Player").transform);
		healthText.transform.localPosition = Vector3.zero;
		Destroy (healthText, 1.0f);
	}
	
	/// <summary>
	/// Child 2 of the Player object holds six missile children; the first nMissiles are shown. The
	/// group stays up for 1 + intNSec seconds before deaHoming hides it, so 4 gives 5 s.
	/// </summary>
	public void homingBtnClicked(int nMissiles,int intNSec)
	{
		Transform projHoming = GameObject.FindGameObjectWithTag ("Player").transform.GetChild (2);
		projHoming.gameObject.SetActive (true);
		for(int i =0; i < 6; i++)
		{
			if(i<nMissiles)
			{
				projHoming.GetChild(i).gameObject.SetActive(true);
			}
			else
				projHoming.GetChild(i).gameObject.SetActive(false);
		}
		float sec = 1.0f + intNSec;
		Invoke ("deaHoming", sec);
	}

	public void deaHoming()
	{
		GameObject.FindGameObjectWithTag ("Player").transform.GetChild (2).gameObject.SetActive (false);
	}
	
	public void shieldBtnClicked()
	{
		Debug.Log ("shield");
		shield.SetActive (true);
		shieldsUp = true;
	}

	public void deaShield()
	{
		shieldsUp = false;
		shield.SetActive (false);
	}


	public void playShield()
	{
		shield.GetComponent<AudioSource> ().Play ();
	}

	public void ammoBtnClicked()
	{
		playerView.GetComponent<MainShipViewPresenter>().triShootOn ();
	}
	
	public void powerBtnClicked()
	{
		// The effect lives 10 s, matching the 10 s after which GameController calls
		// InvpowerBtnClicked.
		GameObject powerText =(GameObject)Instantiate (Resources.Load ("animations/powerA", typeof(GameObject)));
		powerText.transform.SetParent (GameObject.FindGameObjectWithTag ("Player").transform);
		powerText.transform.localPosition = Vector3.zero;
		Destroy (powerText, 10.0f);
		playerView.GetComponent<MainShipViewPresenter>().overload ();
		Debug.Log ("overload");
	}

	public void InvpowerBtnClicked()
	{
		playerView.GetComponent<MainShipViewPresenter>().notoverload ();
		Debug.Log ("not overload");
	}
	
	public void killallBtnClicked()
	{
		// Each Enemy-tagged object needs a Flock, or the assignment has nothing to write to.
		GameObject[] en = GameObject.FindGameObjectsWithTag ("Enemy");

		for (int i =0; i<en.Length;i++) {
			en[i].GetComponent<Flock>().health = -1;
		}
		Debug.Log ("kill all");
	}

	public void create()
	{
		// The model must exist before loadStats writes into it.
		Player = new PlayerModel();
		loadStats ();

		playerView = new GameObject("playerView");
	    playerView.AddComponent<MainShipViewPresenter>();
		playerView.GetComponent<MainShipViewPresenter> ().create ();

		GameObject.FindGameObjectWithTag ("Player").transform.GetChild (2).gameObject.SetActive (false);

		Player.XPGained += OnPlayerGainedXP;

		Player.LevelUp += OnPlayerLevelUp;

		// This runs before DamageTaken is subscribed, so OnDamageTaken is not raised for it.
		Player.TakeDamage (1);
		Player.DamageTaken += OnDamageTaken;

		Player.EnergyTaken += OnEnergyTaken;

		Player.Died += (s,e) => { OnPlayerDied(); };
		shield = (GameObject) Instantiate(Resources.Load("Shield22",typeof(GameObject)));
		shield.transform.SetParent (GameObject.FindGameObjectWithTag ("Player").transform);
		shield.transform.localPosition = Vector3.zero;
		shield.SetActive (false);
	}

	void Update()
	{
	}
	
	
	// Presenter methods
    internal bool Alive()
    {
        // Zero HP counts as dead.
        return Player.HitPoints > 0;
    }

	public void saveStats()
	{
		string curpl = PlayerPrefs.GetString("currentPlayer");
		PlayerPrefs.SetInt(curpl+"Level",Player.Level);

		// Money adds to the stored total (500 saved plus 120 earned gives 620), while level, XP
		// and skill points are overwritten.
		int money = PlayerPrefs.GetInt(curpl+"Money")+Player.Money;
			Debug.Log(money.ToString());
		PlayerPrefs.SetInt(curpl+"Money",money);
		PlayerPrefs.SetInt(curpl+"Experience", Player.XP);
		PlayerPrefs.SetInt (curpl + "skillPtns", Player.skillPtns);
	}

	public void loadStats()
	{
		string curpl = PlayerPrefs.GetString("currentPlayer");
		Player.Level = PlayerPrefs.GetInt(curpl+"Level");
		Player.XP = PlayerPrefs.GetInt (curpl + "Experience");
		Player.skillPtns = PlayerPrefs.GetInt (curpl + "skillPtns");

		// The saved energy sets both current and maximum, so the bar starts full.
		int en = PlayerPrefs.GetInt(curpl+"energy");
		Player.EnergyPoints = en;
		Player.MaxEnergyPoints = en;
		Debug.Log(en.ToString());
		UpdateLevelAndXPUI ();
	}

    public void xpGained(int xp)
    {
		Player.AddXp(xp);
    }

	public void takeEnergy(int drain)
	{
		Debug.Log ("energy " + drain);
		Player.TakeEnergy (drain);
	}
    public void moneyGained(int m)
    {
        Player.AddMoney(m);
    }

    private void UpdateHitPointsUI()
    {
        Image healthBar = GameObject.FindGameObjectWithTag("Healthbar").GetComponent<Image>();
        // The float cast keeps the ratio fractional, as 300/600 gives 0.5.
        healthBar.fillAmount = (float)Player.HitPoints/Player.MaxHitPoints;
    }

    private void UpdateLevelAndXPUI()
    {	
		Image expBar = GameObject.FindGameObjectWithTag("LevelProg").GetComponent<Image>();
		expBar.fillAmount = (float)Player.XP / Player.NxtLvlPoints;

        GameObject.FindGameObjectWithTag("LevelInd").GetComponent<Text>().text = Player.Level.ToString();
		GameObject.FindGameObjectWithTag("MoneyTxt").GetComponent<Text>().text = "$ "+Player.Money.ToString();

    }

    private void OnPlayerDied()
    {
		playerView.GetComponent<MainShipViewPresenter>().died ();
    }

    public void OnPlayerGainedXP(object sender, EventArgs args)
    {
        UpdateLevelAndXPUI();
    }

    public void OnDamageTaken(object sender, EventArgs args)
    {
        UpdateHitPointsUI();
		playerView.GetComponent<MainShipViewPresenter>().onHit();
		Debug.Log ("hp left " + Player.HitPoints);
    }

    public void OnPlayerLevelUp(object sender, EventArgs args)
    {
		UpdateLevelAndXPUI();
		UpdateHitPointsUI();
    }

	public void OnEnergyTaken(object sender, EventArgs args)
	{
		GameObject energyBar = GameObject.FindGameObjectWithTag("energyBar");
		float energyRatio = (float)Player.EnergyPoints / Player.MaxEnergyPoints;

		Debug.Log (energyRatio);
		energyBar.GetComponent<Image>().fillAmount = energyRatio;
	}
}
