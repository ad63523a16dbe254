/*
 * Checks gameplay rules by setting state directly (PlayerPrefs, cash, positions, tags, environment
 * variables), driving the scene through typed command lines and then asserting on UI text, static
 * flags, log lines or recorded ad requests. Do runs the engine for N seconds on "wait N" and
 * passes every other line to the program. That is why asserts come after a wait whenever the
 * result settles over frames. Each test starts from a freshly laid scene with the fly and rope
 * flags cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Flight = NormalFlyingManager.NormalFlyState;

// The rules and branches that play rests on.
public class Rules : SceneTest
{
	[Fact]
	public void FreeSpinReturnsAfter24HoursAndTheCountdownShowsWhatIsLeft()
	{
		DailySpinUIController spin = Get<DailySpinUIController>("DailySpin");
		// The last spin is stored as DateTime.ToBinary text. Here it was 5h20m10s ago, so 24h
		// minus that leaves 18h39m50s, which shows as "18" and ":39".
		PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-5).AddMinutes(-20).AddSeconds(-10).ToBinary().ToString());
		Do("DailySpinManager.CheckatStart", "wait 0.1");
		Assert.Equal("18", spin.HR.text);
		Assert.Equal(":39", spin.Min.text);
		Assert.True(spin.BuyPanel.activeSelf);
		// A full 24 hours back leaves nothing on the countdown, so the free panel shows.
		PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-24).ToBinary().ToString());
		Do("DailySpinManager.CheckatStart", "wait 0.1");
		Assert.Equal("00", spin.HR.text);
		Assert.True(spin.FreeSpinPanel.activeSelf);
	}

	[Fact]
	public void PaidSpinNeedsAHundredCashAndLeavesTheFreeSpin()
	{
		// At 99 cash the buy is refused with a Warning popup, and the cash stays the same.
		Constants.SetTotalCash(99);
		Do("DailySpin.ButtonPressed buySpin");
		Assert.Equal("Warning", Find("PopUp(Clone)").GetComponent<PopUp>().title.text);
		Assert.Equal(99, Constants.GetTotalCash());
		Constants.SetTotalCash(1);
		// The popup is dismissed and given time to close before the second press, so Find sees no
		// leftover clone.
		Do("PopUp(Clone).PopUpAction", "wait 0.3", "DailySpin.ButtonPressed buySpin");
		Assert.Null(Find("PopUp(Clone)"));
		Assert.Equal("0", Get<TopBarUI>("TopBar").cashText.text);
		Do("wait 5");
		Assert.True(Get<DailySpinManager>("DailySpinManager").isSpinAvailable);
	}

	[Fact]
	public void FighterDiesOnlyBelowZero()
	{
		// Two hits of 50 leave the bar at exactly zero, and the fighter is still alive.
		Do("Fighter Player.Damage 50", "Fighter Player.Damage 50");
		Assert.False(Player.getDeathInfo());
		Assert.Equal(0f, Get<Image>("Health Bar").fillAmount);
		Do("Fighter Player.Damage 1");
		Assert.True(Player.getDeathInfo());
	}

	[Fact]
	public void FeetAndRightHandNeverHurtTheFighter()
	{
		// The collisions leave the bar full and print no "plays" line.
		Do("RHand.OnCollisionEnter Fighter Player", "RFoot.OnCollisionEnter Fighter Player");
		Assert.Equal(1f, Get<Image>("Health Bar").fillAmount);
		Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("Fighter Player plays"));
	}

	[Fact]
	public void FlightLandsOnlyOnFloorOrRoof()
	{
		Transform fighter = Find("Fighter Player").transform;
		NormalFlyingManager flight = Get<NormalFlyingManager>("Fighter Player");
		Do("Fighter Player.OnNormalFlyDown", "wait 1.1", "Fighter Player.OnNormalFlyUp");
		// A building collision at this height keeps the fighter in FlyIdle.
		fighter.position = new Vector3(0, 21.5f, 15);
		Do("wait 0.5", "Fighter Player.OnCollisionEnter Building");
		Assert.Equal(Flight.FlyIdle, flight.currentNFS);
		Assert.True(PlayerInputCtrl.isFly);
		// Moving lower and away starts Landing, but only the Roof trigger ends flying.
		fighter.position = new Vector3(30, 11.5f, 0);
		Do("wait 0.5");
		Assert.Equal(Flight.Landing, flight.currentNFS);
		Do("Fighter Player.OnTriggerEnter Roof");
		Assert.False(PlayerInputCtrl.isFly);
	}

	[Fact]
	public void RopeTakesOnlyABuildingOnTheRopeAreaLayer()
	{
		GameObject building = Find("Building");
		// With the tag removed, rope mode turns on but no rope is made.
		building.tag = "Untagged";
		Do("wait 1", "PlayerInputCtrl.RopeBtnPressed", "wait 0.1");
		Assert.True(PlayerInputCtrl.isRope);
		Assert.False(RopeController.isRopeCreated);
		building.tag = "Building";
		// With the tag back but layer 0, both flags end false.
		building.layer = 0;
		Do("wait 0.1");
		Assert.False(PlayerInputCtrl.isRope || RopeController.isRopeCreated);
	}

	[Fact]
	public void GamePlaySceneDropsTheBannerAndShowsNoAdUnlessAllowed()
	{
		Do("LaodingScene.startScene GamePlayScene false Unity", "wait 1.5");
		Assert.Equal(new[] { "banner removed" }, Ads);
	}

	[Fact]
	public void FailedLookupsKeepTheStoredCountryAndErrorsAreLogged()
	{
		PlayerPrefs.SetString("Country", "GB");
		// A lookup at "0,0" leaves the stored country as it was.
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", "0,0");
		Do("WWWFormScore.getGeographicalCoordinates", "wait 0.1");
		Assert.Equal("GB", PlayerPrefs.GetString("Country"));
		Environment.SetEnvironmentVariable("WWW_PROXY", "127.0.0.1:1");
		Do("WWWFormScore.getGeographicalCoordinates", "WWWFormScore.PushData", "wait 0.1");
		Assert.Equal("GB", PlayerPrefs.GetString("Country"));
		Assert.Contains(Engine.Printed, line => line.StartsWith("Error: Loading Error"));
	}
}
