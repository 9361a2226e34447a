/*
 * Drives the hangar scene through host commands for a fresh pilot, Ann, then checks the labels
 * shown and the pilot's PlayerPrefs keys, each named with the pilot's name in front. Between
 * presses, tests write keys such as skill points or level straight into PlayerPrefs to reach the
 * gates and caps the hangar checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HangarTests : GameTest
{
  [Fact]
  public void TheHangarShowsTheCurrentPilotsStats()
  {
    newPilot("Ann");
    PlayerPrefs.SetInt("AnnExperience", 30);
    run("load hangar");

    // Select(text) maps each label name to that label's text, so the expected values line up with
    // the labels in order: Name shows Ann, Level shows 1, and so on.
    Assert.Equal(new[] { "Ann", "1", "1000", "10", "30" }, new[] { "Name", "Level", "Money", "Diamonds", "Experience" }.Select(text));
  }

  [Fact]
  public void PagesShowOneAtATimeWithinTheirBounds()
  {
    newPilot("Ann");
    // Prev on the first page stays on Page1. Five Next presses from there stop at Page5, and only
    // Panel5 is then found by name.
    run("load hangar", "press Prev");
    Assert.Equal("Page1", Engine.selected.name);

    run("press Next", "press Next", "press Next", "press Next", "press Next");
    Assert.Equal("Page5", Engine.selected.name);
    Assert.Equal(new[] { 5 }, Enumerable.Range(1, 5).Where(i => GameObject.Find("Panel" + i) != null));
  }

  [Fact]
  public void APointBuysARankAndLightsItsPip()
  {
    newPilot("Ann");
    // A new pilot starts at Health rank 1 with one point, so one press gives rank 2 and leaves 0
    // points. The first of the six Annskills flags is set.
    run("load hangar", "press Health");

    Assert.Equal(2, PlayerPrefs.GetInt("AnnhSkill"));
    Assert.Equal("0", text("SkillPoints"));
    Assert.True(find<Image>("HealthRanks2").enabled);
    Assert.False(find<Image>("HealthRanks3").enabled);
    Assert.Equal(new[] { true, false, false, false, false, false }, PlayerPrefsX.GetBoolArray("Annskills"));

    // Shield needs both a point and pilot level 2. Buying it removes ShieldUnlock and sets the
    // second skills flag.
    PlayerPrefs.SetInt("AnnskillPtns", 1);
    PlayerPrefs.SetInt("AnnLevel", 2);
    run("press Shield");
    Assert.Equal(1, PlayerPrefs.GetInt("AnnsSkill"));
    Assert.Null(GameObject.Find("ShieldUnlock"));
    Assert.True(PlayerPrefsX.GetBoolArray("Annskills")[1]);
  }

  [Fact]
  public void GatesCapsAndAnEmptyPurseRefuseWhileEnergyAndKillHaveTheirOwnRules()
  {
    newPilot("Ann");
    // With no points a press is refused, and Health stays at rank 1.
    PlayerPrefs.SetInt("AnnskillPtns", 0);
    run("load hangar", "press Health");
    Assert.Equal(1, PlayerPrefs.GetInt("AnnhSkill"));

    // Rank 6 is treated as Health's cap. At this pilot level the other four skills refuse too, so
    // all 5 points stay.
    PlayerPrefs.SetInt("AnnskillPtns", 5);
    PlayerPrefs.SetInt("AnnhSkill", 6);
    run("press Health", "press Rockets", "press Ammo", "press Weapon", "press Energy");
    Assert.Equal(6, PlayerPrefs.GetInt("AnnhSkill"));
    Assert.Equal(5, PlayerPrefs.GetInt("AnnskillPtns"));

    // At level 9, Energy costs one point, giving rank 1 and 250 energy. Kill with Health at 6
    // changes nothing, so 5 points become 4.
    PlayerPrefs.SetInt("AnnLevel", 9);
    run("press Energy", "press Kill");
    Assert.Equal(1, PlayerPrefs.GetInt("AnneSkill"));
    Assert.Equal(250, PlayerPrefs.GetInt("Annenergy"));
    Assert.Equal(6, PlayerPrefs.GetInt("AnnhSkill"));
    Assert.Equal(4, PlayerPrefs.GetInt("AnnskillPtns"));

    // With Health at 2, Kill raises it to 3 without spending a point.
    PlayerPrefs.SetInt("AnnhSkill", 2);
    run("press Kill");
    Assert.Equal(3, PlayerPrefs.GetInt("AnnhSkill"));
    Assert.Equal(4, PlayerPrefs.GetInt("AnnskillPtns"));
  }
}
