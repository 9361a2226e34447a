/*
 * Fills the profile labels once at start from PlayerPrefs entries keyed by the current player's
 * name plus a suffix; missing entries show as 0. getCurrentPlayer returns that stored name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
  public Text Name;
  public Text Exp;
  public Text Lvl;
  public Text Money;
  public Text Diamo;


  // Use this for initialization
  void Start()
  {
    string pName = PlayerPrefs.GetString("currentPlayer");
    Name.text = pName;
    Lvl.text = PlayerPrefs.GetInt(pName + "Level").ToString();
    Money.text = PlayerPrefs.GetInt(pName + "Money").ToString();
    Diamo.text = PlayerPrefs.GetInt(pName + "Diamonds").ToString();
    Exp.text = PlayerPrefs.GetInt(pName + "Experience").ToString();
  }
  // Update is called once per frame
  void Update()
  {

  }

  public string getCurrentPlayer()
  {
    return PlayerPrefs.GetString("currentPlayer");
  }
}
