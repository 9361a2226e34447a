/*
 * Checks the pilot menu against PlayerPrefs: a new pilot's starting values are stored under keys
 * built from its name, an empty or repeated name changes nothing, and picking a saved pilot makes
 * it currentPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
  [Fact]
  public void CreatingAPilotSavesItsStartingValuesAndListsIt()
  {
    newPilot("Ann");

    Assert.Equal("Ann", PlayerPrefs.GetString("currentPlayer"));
    // Each pilot key is the name plus a suffix, so "Ann" gives "AnnLevel".
    Assert.Equal(1, PlayerPrefs.GetInt("AnnLevel"));
    Assert.Equal(1000, PlayerPrefs.GetInt("AnnMoney"));
    Assert.Equal(10, PlayerPrefs.GetInt("AnnDiamonds"));
    Assert.Equal(1, PlayerPrefs.GetInt("AnnskillPtns"));
    Assert.Equal(1, PlayerPrefs.GetInt("AnnhSkill"));
    Assert.Equal(200, PlayerPrefs.GetInt("Annenergy"));
    Assert.Equal("Drones/Hornet", PlayerPrefs.GetString("AnnShip"));

    // An empty or taken name adds no pilot and starts none over.
    PlayerPrefs.SetInt("AnnMoney", 5000);
    run("type", "type Ann");
    Assert.Equal(5000, PlayerPrefs.GetInt("AnnMoney"));
    run("load menu");
    // A single dropdown entry shows that the retry did not list Ann twice.
    Assert.Equal(new[] { "Ann" }, all<Dropdown>()[0].options.Select(o => o.text));
  }

  [Fact]
  public void ChoosingASavedPilotMakesItCurrent()
  {
    // With no saved pilot, pressing Exists still leaves no NamePanel found.
    run("load menu", "press Exists");
    Assert.Null(GameObject.Find("NamePanel"));

    newPilot("Ann");
    run("type Bob", "load menu", "pick 0", "press Exists");

    Assert.Equal("Ann", PlayerPrefs.GetString("currentPlayer"));
  }
}
