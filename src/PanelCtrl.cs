/*
 * Runs a paged skill menu whose state lives in PlayerPrefs under keys prefixed with the current
 * player's name. Only the panel at pageIdx is shown, reapplied every frame from Update. Most inc
 * methods check a level gate, a rank cap and the skill-point balance, then spend a point, raise a
 * rank and call updatePnls, which refreshes the point label, lights one pip per rank and saves
 * which skills have any rank as a bool array. Missing PlayerPrefs entries read as 0, so a fresh
 * player has no ranks or points.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelCtrl : MonoBehaviour
{

  /// <summary>
  /// Kept in 0..4 by the page buttons, so indicators and panels need at least five entries.
  /// </summary>
  public int pageIdx = 0;
  public Button[] indicators;
  public GameObject[] panels;

  public GameObject shipPrev;

  //skilling
  public Text skillptns;
  public GameObject[] skillV;
  public GameObject[] skillBtn;
  public GameObject[] skillInd;

  void Start()
  {

    for (int i = 0; i < panels.Length; i++)
    {
      // All panels start hidden; the next Update's setIndicator shows the current one.
      panels[i].SetActive(false);
    }

    skillCount();

    string currPlr = PlayerPrefs.GetString("currentPlayer");
    String curShip = PlayerPrefs.GetString(currPlr + "Ship");
    // The stored ship value names a sprite under Resources.
    shipPrev.GetComponent<Image>().sprite = Resources.Load<Sprite>(curShip);

    // Needs six skillInd groups with at least seven Images each; every pip starts hidden here,
    // since updatePnls only ever enables pips.
    for (int i = 0; i < 6; i++)
    {
      // Results include an Image on the group object itself if it has one; updatePnls lights pips
      // from index 1.
      Image[] inds = skillInd[i].GetComponentsInChildren<Image>();
      for (int j = 0; j < 7; j++)
      {
        inds[j].enabled = false;
      }
    }
    updatePnls();
  }

  void Update()
  {
    setIndicator();
  }

  public void onPageNext()
  {
    if (pageIdx < 4)
    {
      pageIdx++;
    }
  }

  public void onPagePrev()
  {
    if (pageIdx > 0)
    {
      pageIdx--;
    }
  }

  // Skilling
  public void setIndicator()
  {
    // Select keeps the current page's button highlighted; it is called every frame.
    indicators[pageIdx].Select();

    for (int i = 0; i < panels.Length; i++)
    {

      panels[i].SetActive(false);
      if (i == pageIdx)
      {
        panels[pageIdx].SetActive(true);
      }
    }
  }

  public void incHealth()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    // Buying stops once the rank exceeds 5, so it peaks at 6; health has no level gate.
    if (PlayerPrefs.GetInt(currPlr + "hSkill") > 5 || PlayerPrefs.GetInt(currPlr + "skillPtns") < 1)
    {
      return;
    }
    Debug.Log(PlayerPrefs.GetInt(currPlr + "hSkill").ToString());
    PlayerPrefs.SetInt(currPlr + "hSkill", PlayerPrefs.GetInt(currPlr + "hSkill") + 1);
    PlayerPrefs.SetInt(currPlr + "skillPtns", PlayerPrefs.GetInt(currPlr + "skillPtns") - 1);

    updatePnls();
  }

  public void updatePnls()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");

    skillCount();

    bool[] skillsSet = new bool[6];
    skillsSet[1] = false;
    skillsSet[2] = false;
    skillsSet[3] = false;
    skillsSet[4] = false;
    skillsSet[5] = false;

    //SetActives
    Image[] imgs0 = skillInd[0].GetComponentsInChildren<Image>();
    // Pip i is lit for each rank 1..n, e.g. rank 3 lights images 1, 2 and 3.
    for (int i = 1; i < PlayerPrefs.GetInt(currPlr + "hSkill") + 1; i++)
    {
      skillsSet[0] = true;
      imgs0[i].enabled = true;
    }

    Image[] imgs1 = skillInd[1].GetComponentsInChildren<Image>();
    for (int i = 1; i < PlayerPrefs.GetInt(currPlr + "sSkill") + 1; i++) //to start at 1, i+1
    {
      skillsSet[1] = true;
      // For every skill but health, having any rank hides its purchase button.
      skillBtn[1].gameObject.SetActive(false);
      imgs1[i].enabled = true;
    }

    Image[] imgs2 = skillInd[2].GetComponentsInChildren<Image>();
    for (int i = 1; i < PlayerPrefs.GetInt(currPlr + "rSkill") + 1; i++)
    {
      imgs2[i].enabled = true;
      skillsSet[2] = true;
      skillBtn[2].gameObject.SetActive(false);
    }

    Image[] imgs3 = skillInd[3].GetComponentsInChildren<Image>();
    for (int i = 1; i < PlayerPrefs.GetInt(currPlr + "aSkill") + 1; i++)
    {
      imgs3[i].enabled = true;
      skillsSet[3] = true;
      skillBtn[3].gameObject.SetActive(false);
    }

    Image[] imgs4 = skillInd[4].GetComponentsInChildren<Image>();
    for (int i = 1; i < PlayerPrefs.GetInt(currPlr + "wSkill") + 1; i++)
    {
      imgs4[i].enabled = true;
      skillsSet[4] = true;
      skillBtn[4].gameObject.SetActive(false);
    }

    Image[] imgs5 = skillInd[5].GetComponentsInChildren<Image>();
    for (int i = 1; i < PlayerPrefs.GetInt(currPlr + "eSkill") + 1; i++)
    {
      imgs5[i].enabled = true;
      skillsSet[5] = true;
      skillBtn[5].gameObject.SetActive(false);
    }

    // Entry k is true when the k-th key (hSkill, sSkill, rSkill, aSkill, wSkill, eSkill) is at
    // least 1.
    PlayerPrefsX.SetBoolArray(currPlr + "skills", skillsSet);
  }

  public void incShield()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    // Needs stored Level 2 or higher, at most rank 5 before buying and one free point.
    if (PlayerPrefs.GetInt(currPlr + "Level") < 2 || PlayerPrefs.GetInt(currPlr + "sSkill") > 5 || PlayerPrefs.GetInt(currPlr + "skillPtns") < 1)
    {
      return;
    }
    Debug.Log("shield+1");
    PlayerPrefs.SetInt(currPlr + "sSkill", PlayerPrefs.GetInt(currPlr + "sSkill") + 1);
    PlayerPrefs.SetInt(currPlr + "skillPtns", PlayerPrefs.GetInt(currPlr + "skillPtns") - 1);
    updatePnls();
  }

  public void incRkts()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    // Same checks as incShield, but gated at level 6.
    if (PlayerPrefs.GetInt(currPlr + "Level") < 6 || PlayerPrefs.GetInt(currPlr + "rSkill") > 5 || PlayerPrefs.GetInt(currPlr + "skillPtns") < 1)
    {
      return;
    }
    Debug.Log("rhts+1");
    PlayerPrefs.SetInt(currPlr + "rSkill", PlayerPrefs.GetInt(currPlr + "rSkill") + 1);
    PlayerPrefs.SetInt(currPlr + "skillPtns", PlayerPrefs.GetInt(currPlr + "skillPtns") - 1);
    updatePnls();
  }

  public void incAmmo()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    if (PlayerPrefs.GetInt(currPlr + "Level") < 5 || PlayerPrefs.GetInt(currPlr + "aSkill") > 5 || PlayerPrefs.GetInt(currPlr + "skillPtns") < 1)
    {
      return;
    }
    Debug.Log("ahts+1");
    PlayerPrefs.SetInt(currPlr + "aSkill", PlayerPrefs.GetInt(currPlr + "aSkill") + 1);
    PlayerPrefs.SetInt(currPlr + "skillPtns", PlayerPrefs.GetInt(currPlr + "skillPtns") - 1);
    updatePnls();
  }

  public void incKill()
  {
    Debug.Log("health+1");
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    // No level gate or point cost applies here, and the panels are not redrawn; ranks still end
    // at 6, as updatePnls lights at most six pips.
    if (PlayerPrefs.GetInt(currPlr + "hSkill") > 5)
    {
      return;
    }
    PlayerPrefs.SetInt(currPlr + "hSkill", PlayerPrefs.GetInt(currPlr + "hSkill") + 1);
  }

  public void incWeapon()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    Debug.Log("ahts");
    // This log runs on every press, even when the checks refuse the purchase.
    if (PlayerPrefs.GetInt(currPlr + "Level") < 8 || PlayerPrefs.GetInt(currPlr + "wSkill") > 5 || PlayerPrefs.GetInt(currPlr + "skillPtns") < 1)
    {
      return;
    }
    Debug.Log("ahts+1");
    PlayerPrefs.SetInt(currPlr + "skillPtns", PlayerPrefs.GetInt(currPlr + "skillPtns") - 1);
    PlayerPrefs.SetInt(currPlr + "wSkill", PlayerPrefs.GetInt(currPlr + "wSkill") + 1);
    updatePnls();
  }

  public void incEnergy()
  {
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    Debug.Log("energy");
    if (PlayerPrefs.GetInt(currPlr + "Level") < 9 || PlayerPrefs.GetInt(currPlr + "eSkill") > 5 || PlayerPrefs.GetInt(currPlr + "skillPtns") < 1)
    {
      return;
    }
    Debug.Log("energy+1");
    PlayerPrefs.SetInt(currPlr + "eSkill", PlayerPrefs.GetInt(currPlr + "eSkill") + 1);
    // Each rank also adds 50 to the stored energy value.
    PlayerPrefs.SetInt(currPlr + "energy", PlayerPrefs.GetInt(currPlr + "energy") + 50);
    PlayerPrefs.SetInt(currPlr + "skillPtns", PlayerPrefs.GetInt(currPlr + "skillPtns") - 1);
    updatePnls();
  }

  // label update

  public void skillCount()
  {

    // Called from Start and every updatePnls, so the label follows each purchase.
    String currPlr = PlayerPrefs.GetString("currentPlayer");
    int skPt = PlayerPrefs.GetInt(currPlr + "skillPtns");
    Debug.Log(skPt.ToString());
    skillptns.text = skPt.ToString();
  }
}
