/*
 * Lists the saved player names in a dropdown, lets the user make the chosen one the current
 * player, or saves a typed new name with starting stats and makes it current. Start must run
 * first: it loads the names into players and playerListname and sends finished input to
 * SubmitName. onClickExists reads players as loaded in Start, while SubmitName grows
 * playerListname and saves it back as the full name list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerProfile : MonoBehaviour {

	public Dropdown Maindropdown;
	public GameObject playerName;
	public InputField input;
	private string[] players;
	public InputField ifield;
	List<string> playerListname;
	void Start () {

		Maindropdown.GetComponentInChildren<Text>().text = "Choose";
		players=PlayerPrefsX.GetStringArray("PlayerNames");
		// The option list is cleared before it is filled, so option i is players[i], which
		// onClickExists relies on.
		Maindropdown.options.Clear ();
		foreach(string item in players)
		{
			Dropdown.OptionData op=new Dropdown.OptionData();
			op.text=item;

			Maindropdown.options.Add(op);
		}
		InputField.SubmitEvent se = new InputField.SubmitEvent();
		se.AddListener(SubmitName);

		// SubmitName appends to this copy and saves all of it, so the stored list keeps the old
		// names plus the new one.
		playerListname=new List<string>();
		if(players!=null&&players.Length>0)
		{
			for(int i=0;i<players.Length;i++)
			{
				playerListname.Add(players[i]);
			}
		}

		// Assigning a new event replaces the field's previous end-edit event with one that calls
		// SubmitName.
		input.onEndEdit = se;
	}
	void Update()
	{
	}

	public void onClickCreate()
	{
		playerName.SetActive (true);
		ifield.gameObject.SetActive (true);
	}
	public void onClickExists()
	{
		// With no saved names there is no player to choose.
		if (players.Length == 0)
			return;
		playerName.SetActive (true);
		ifield.gameObject.SetActive (false);
		int value=Maindropdown.value;
		// Dropdown.value is the selected index, e.g. the third option gives 2 and so players[2].
		PlayerPrefs.SetString ("currentPlayer",players[value]);
		Debug.Log (PlayerPrefs.GetString ("currentPlayer"));
	}

	private void SubmitName(string arg0)
	{
		// An empty or taken name is not added, so no saved player is started over.
		if (arg0 == "" || playerListname.Contains(arg0))
			return;
		playerListname.Add(arg0);
		string[] playerListArray = playerListname.ToArray();
		PlayerPrefsX.SetStringArray ("PlayerNames",playerListArray);
		PlayerPrefs.SetString("currentPlayer",arg0);

		// Keys are prefixed with the name, e.g. "Ann" gives "AnnLevel" and "AnnMoney", so each
		// player keeps separate stats.
		PlayerPrefs.SetInt(arg0+"Level",1);
		PlayerPrefs.SetInt(arg0+"Money",1000);
		PlayerPrefs.SetInt(arg0+"Diamonds",10);
		PlayerPrefs.SetInt(arg0+"Experience",0);
		// A new float array is all zeros, so all twelve entries start at 0.
		float[] starNo=new float[12];
		PlayerPrefsX.SetFloatArray(arg0+"levelstar",starNo);

		bool[] skillData=new bool[6]{true,false,false,false,false,false};
		bool skill1locked=true;

		if(skill1locked)
		{
			PlayerPrefs.SetInt(arg0+"skillPtns",1);
			PlayerPrefs.SetInt(arg0+"Level",1);

		}
		PlayerPrefsX.SetBoolArray(arg0+"skills",skillData);
		PlayerPrefs.SetInt(arg0+"hSkill",1);
		PlayerPrefs.SetInt(arg0+"sSkill",0);
		PlayerPrefs.SetInt(arg0+"rSkill",0);

		string shipName="Drones/Hornet";
		// This key has no name prefix, so it is shared by every player.
		PlayerPrefs.SetInt(shipName,1);
		PlayerPrefs.SetInt(arg0+"energy",200);
		PlayerPrefs.SetString(arg0+"Ship",shipName);
		Debug.Log(arg0+"Ship"+shipName);
	}
}
