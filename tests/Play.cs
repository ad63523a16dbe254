using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;
using Flight = NormalFlyingManager.NormalFlyState;

// One test for each thing the game does, driven by the example's typed lines.
public class Play : SceneTest
{
	[Fact]
	public void DailySpinGivesTheFreeSpinsRewardThenCountsDown()
	{
		DailySpinUIController spin = Get<DailySpinUIController>("DailySpin");
		Assert.True(spin.FreeSpinPanel.activeSelf);
		Do("DailySpin.ButtonPressed Play", "wait 5");
		string reward = spin.rewardText2.text;
		// Takes the first run of digits in the reward text, so a text such as "500 Cash" gives
		// 500.
		int amount = int.Parse(Regex.Match(reward, @"\d+").Value);
		// Only the prize that the text names may be nonzero; the other totals must be 0, so the
		// test expects no cash or missiles before the spin.
		Assert.Equal(reward.Contains("Cash") ? amount : 0, Constants.GetTotalCash());
		Assert.Equal(reward.Contains("Missile") ? amount : 0, PlayerPrefs.GetInt("TotalMissile"));
		// The spin used the stored one.
		Assert.Equal(reward.Contains("pin") ? 1 : 0, PlayerPrefs.GetInt("TotalSpins"));
		Do("DailySpin.rewardOK", "wait 0.1");
		Assert.True(spin.ClaimPanel.activeSelf);
		Assert.Equal("23", spin.HR.text);
		Assert.True(spin.BuyPanel.activeSelf);
		Do("DailySpin.ClaimPanelOff", "DailySpin.ButtonPressed Exit", "DailySpin.BackSpin");
		// Assert.Equal compares the whole list, so after all these steps the only request may be
		// one AdMob interstitial.
		Assert.Equal(new[] { "AdMob interstitial" }, Ads);
		Assert.False(spin.gameObject.activeSelf);
	}

	[Fact]
	public void EveryPopUpActionDoesItsWorkAndCloses()
	{
		// This total covers every purchase in order: 110000 + 100 (Congrats) - 2000 - 5000 - 9000
		// - 1500 - 10000 - 25000 gives 57600 before Vehicle_4's 55000, and the list ends at 2800.
		Constants.SetTotalCash(110000);
		Do("DailySpin.PurchaseSpingByPlay", "PopUp(Clone).setPopUp Store Offer OK StoreButton", "PopUp(Clone).showRewardedAd");
		Assert.NotNull(Find("Video Button"));
		Assert.Equal(new[] { "Unity Ads rewarded video" }, Ads);
		var actions = new (string action, int cash)[]
		{
			("StoreButton", 0), ("watch_video", 0), ("Congrats", 100), ("Close", 0), ("MissilePack0", -2000),
			("MissilePack1", -5000), ("MissilePack2", -9000), ("Vehicle_1", -1500), ("Vehicle_2", -10000),
			("Vehicle_3", -25000), ("Vehicle_4", -55000), ("Notification", 100), ("FreeSpinVideo", 0),
			("IncCash", 100), ("ok", 0), ("FreeCashOk", 100), ("playSpin", -100),
		};
		foreach (var (action, cash) in actions)
		{
			int before = Constants.GetTotalCash();
			// The StoreButton pop-up was already opened by the setup steps above, so the loop
			// opens no second one for it.
			if (action != "StoreButton")
				Do("DailySpin.PurchaseSpingByPlay", "PopUp(Clone).setPopUp Title Message OK " + action);
			// A second tap before the pop-up is gone does nothing.
			Do("wait 0.1", "PopUp(Clone).PopUpAction", "PopUp(Clone).PopUpAction", "wait 0.3");
			// Each action must change cash by exactly its listed amount, counted from the total
			// just before it.
			Assert.Equal(before + cash, Constants.GetTotalCash());
			Assert.Null(Find("PopUp(Clone)"));
		}
		Assert.NotNull(Find("Store Panel"));
		Assert.Equal(28, PlayerPrefs.GetInt("TotalMissile"));
		Assert.All(Get<VehicleSelection>("Vehicle Selection").locks, vehicleLock => Assert.False(vehicleLock.activeSelf));
		// One rewarded video comes from the showRewardedAd step; exactly one more must come from
		// the loop's actions.
		Assert.Equal(2, Ads.FindAll(ad => ad == "Unity Ads rewarded video").Count);
		Assert.Contains("analytics Close Panel", Ads);
		// int.ToString() writes plain digits with no group separators, so the top bar must show
		// the same form.
		Assert.Equal(Constants.GetTotalCash().ToString(), Get<TopBarUI>("TopBar").cashText.text);
		Assert.False(Get<DailySpinUIController>("DailySpin").buyspinBtn.interactable);
	}

	[Fact]
	public void GameOverStopsTheMusicAsksForTheVideoAndGoesHome()
	{
		PlayerPrefs.SetInt("Music", 0);
		Do("UIManager.GameOver", "wait 0.1");
		Assert.False(Get<AudioSource>("SoundController").isPlaying);
		Assert.False(Get<AudioSource>("Game Over").isPlaying);
		// The order matters: the skippable video is asked for before the two analytics events.
		Assert.Equal(new[] { "Unity Ads skippable video", "analytics GameOver Selected Mission", "analytics GameOverUI Screen" }, Ads);
		// This test leaves Time.timeScale at 0; the loading steps must still reach the Loading
		// object and a loaded MainMenu.
		Time.timeScale = 0;
		Do("Game Over.showLoadingScreen", "wait 1.5");
		Assert.NotNull(Find("Loading"));
		// SceneManager.LoadSceneAsync raises progress by 0.05 a frame, so the "Scene loaded" line
		// appears after 20 frames.
		Assert.Contains("Scene loaded: MainMenu", Engine.Printed);
	}

	[Fact]
	public void LoadingFillsTheBarAndShowsOneAdOnTheWay()
	{
		Image bar = Get<LaodingScene>("LaodingScene").LoadingBar;
		Do("LaodingScene.startScene MainMenu true Unity", "wait 0.2");
		// The bar must be partly filled, neither empty nor half full, at this point.
		Assert.InRange(bar.fillAmount, 0.1f, 0.49f);
		Assert.Equal(new[] { "banner" }, Ads);
		Do("wait 1");
		Assert.Equal(1f, bar.fillAmount);
		// The skippable video is added after the banner, and exactly once over the whole load.
		Assert.Equal(new[] { "banner", "Unity Ads skippable video" }, Ads);
		Assert.Contains("Scene loaded: MainMenu", Engine.Printed);
	}

	[Fact]
	public void FighterLosesHealthOnTheBarThenDiesIntoGameOver()
	{
		Do("Fighter Player.Damage 30");
		// A damage of 30 leaving 0.7 means the bar's full scale is 100: 1 - 30 / 100 = 0.7,
		// checked to 3 decimal places.
		Assert.Equal(0.7f, Get<Image>("Health Bar").fillAmount, 3);
		// 30 + 80 = 110 is past the 100 that a full bar holds, so this hit kills.
		Do("Fighter Player.Damage 80", "wait 0.1");
		Assert.True(Fighter.GetBool("Death"));
		Assert.NotNull(Find("Game Over"));
		Assert.Null(Find("Health Bar"));
		Do("wait 2");
		Assert.Null(Find("Fighter Player"));
	}

	[Fact]
	public void CombatModeSwitchesWeaponsShootsAndMeleeStrikes()
	{
		GameObject[] weapons = Get<GunCS>("Gun").weapons;
		ParticleSystem fire = weapons[4].GetComponent<ParticleSystem>();
		Do("Fighter Player.ChangePlayerMode 1 2", "Fighter Player.SwitchMyWeapon 2 4", "Fighter Player.shoot true");
		Assert.True(Fighter.GetBool("CombatMode"));
		Assert.Equal(2f, Fighter.GetFloat("ShootType"));
		// Only weapons[4] may be active; every other weapon must be hidden.
		Assert.Equal(new[] { weapons[4] }, Array.FindAll(weapons, weapon => weapon.activeSelf));
		Assert.True(fire.isPlaying);
		Assert.Equal(3f, Fighter.GetFloat("CombatType"));
		Do("Fighter Player.StartRunning 1", "Fighter Player.shoot false");
		Assert.False(fire.isPlaying);
		Assert.Equal(4f, Fighter.GetFloat("RunType"));
		Assert.Equal(4f, Fighter.GetFloat("CombatType"));
		Do("Fighter Player.ChangePlayerMode 0 0", "Fighter Player.StartWalking 0.5", "Fighter Player.punch true",
			"Fighter Player.PunchRightEventActive", "Fighter Player.kick true", "Fighter Player.KickLeftEventActive", "Fighter Player.evade");
		// Back in melee mode, weapons[3] replaces weapons[4] as the only active weapon.
		Assert.Equal(new[] { weapons[3] }, Array.FindAll(weapons, weapon => weapon.activeSelf));
		Assert.Equal(0.5f, Fighter.GetFloat("MeleeType"));
		Assert.True(Fighter.GetBool("Punch") && Fighter.GetBool("Kick") && Fighter.GetBool("Evading"));
		Assert.True(Player.RightHandCollider.enabled && Player.LeftFootCollider.enabled);
		Do("Fighter Player.StartIdle 0", "Fighter Player.PunchRightEventDisable");
		// StartIdle must clear Melee and Evading, and the disable event turns the right hand's
		// collider off again.
		Assert.False(Fighter.GetBool("Melee") || Fighter.GetBool("Evading") || Player.RightHandCollider.enabled);
	}

	[Fact]
	public void FirstWeaponPickedUpShowsItsButton()
	{
		Do("Fighter Player.OnControllerColliderHit Bat Pickup");
		Assert.Null(Find("Bat Model"));
		Assert.NotNull(Find("Bat Button"));
		// Both pickups set their prefs, but only the first weapon picked up shows a button.
		Do("Fighter Player.OnControllerColliderHit Gun Pickup", "wait 1.1");
		Assert.Equal(1, PlayerPrefs.GetInt("GetBatWeapon"));
		Assert.Equal(1, PlayerPrefs.GetInt("GetGunWeapon"));
		Assert.Null(Find("Gun Button"));
		Assert.Null(Find("Bat Pickup"));
	}

	[Fact]
	public void JumpArmsTheFeetAndLandsFromARoof()
	{
		ETCAxis axis = Get<ETCButton>("Jump Button").axis;
		Do("Fighter Player.JumpUp Jump Button");
		Assert.Equal(9.2f, axis.gravity);
		Assert.True(Fighter.GetBool("Jump"));
		// The NavMeshAgent stays off while airborne and is on again after JumpResponse false.
		Assert.False(Get<NavMeshAgent>("Fighter Player").enabled);
		Assert.False(Player.LeftFootCollider.enabled);
		Do("wait 1.1");
		Assert.True(Player.LeftFootCollider.enabled);
		Do("Fighter Player.JumpResponse false");
		Assert.False(Player.LeftFootCollider.enabled);
		Assert.True(Get<NavMeshAgent>("Fighter Player").enabled);
		// Raising the fighter before the second jump makes the Roof hit a landing from height,
		// which sets gravity 6 instead of 9.2.
		Find("Fighter Player").transform.position = new Vector3(30, 10, 0);
		Do("Fighter Player.JumpUp Jump Button", "Fighter Player.OnControllerColliderHit Roof");
		Assert.Equal(6f, axis.gravity);
		Assert.True(Fighter.GetBool("JumpFlyLand"));
	}

	[Fact]
	public void ClimbMovesUpAndDownAndOntoTheRoof()
	{
		Transform fighter = Find("Fighter Player").transform;
		Do("Fighter Player.ClimbPos", "Fighter Player.ClimbUp 1", "Fighter Player.ClimbUp 1", "Fighter Player.ClimbDown 0.5");
		// The net climb is 1 + 1 - 0.5 steps, checked to 3 decimal places.
		Assert.Equal(0.02f, fighter.position.y, 3);
		Assert.True(Fighter.GetBool("isClimbing"));
		Assert.Equal(0.5f, Fighter.GetFloat("ClimbType"));
		Do("Fighter Player.ClimbRoof", "Fighter Player.SetClimbedValue");
		Assert.True(Fighter.GetBool("Climbed") && Player.IsClimbed);
		Do("wait 1.1");
		Assert.False(Player.IsClimbed);
	}

	[Fact]
	public void FlightTakesOffFliesAndLandsOnTheFloor()
	{
		Transform fighter = Find("Fighter Player").transform;
		NormalFlyingManager flight = Get<NormalFlyingManager>("Fighter Player");
		Do("Fighter Player.OnNormalFlyDown", "wait 2");
		Assert.True(fighter.position.y > 3);
		// PlayerInputCtrl.isFly is static, so its value carries over to any later test unless it
		// is cleared.
		Assert.True(PlayerInputCtrl.isFly && flight.flyEffectL.activeSelf);
		Assert.NotNull(Find("Start Fly Effect(Clone)"));
		Do("Fighter Player.FlyingModes 1");
		Assert.Equal(Flight.FlyingForward, flight.currentNFS);
		Do("Fighter Player.FlyingModes 2");
		Assert.True(Fighter.GetBool("IsNormalIdle"));
		Do("Fighter Player.OnNormalFlyUp", "wait 2");
		Assert.Equal(Flight.Landing, flight.currentNFS);
		Assert.False(flight.flyEffectL.activeSelf);
		Do("Fighter Player.OnCollisionEnter Floor", "wait 0.5");
		Assert.Equal(Flight.Normal, flight.currentNFS);
		// The floor hit must end the landing: isFly and IsNormalFlyLand clear and the agent is on
		// again.
		Assert.False(PlayerInputCtrl.isFly || Fighter.GetBool("IsNormalFlyLand"));
		Assert.True(Get<NavMeshAgent>("Fighter Player").enabled);
	}

	[Fact]
	public void RopeFliesTheFighterToTheBuildingAndEnds()
	{
		LineRenderer line = Get<LineRenderer>("Main Camera");
		GameObject controls = Get<PlayerInputCtrl>("PlayerInputCtrl").playerUIController;
		Do("wait 1", "PlayerInputCtrl.RopeBtnPressed", "wait 0.1");
		Assert.True(RopeController.isRopeCreated && line.enabled && Fighter.GetBool("Fly"));
		Assert.Equal(10f, line.GetPosition(1).z, 3);
		// The fighter's target sits 1.5 below the rope's end point.
		Assert.Equal(line.GetPosition(1).y - 1.5f, PlayerCtrl.targetPosition.y, 3);
		Assert.False(controls.activeSelf);
		Assert.NotNull(Find("Rope Hit Point"));
		Do("wait 1");
		Assert.True(Vector3.Distance(Find("Fighter Player").transform.position, line.GetPosition(0)) < 0.2f);
		Do("wait 2");
		// Vector3 defines no Equals, so Assert.Equal compares the three floats exactly through the
		// struct's default equality.
		Assert.Equal(PlayerCtrl.targetPosition, Find("Fighter Player").transform.position);
		Assert.False(RopeController.isRopeCreated || PlayerInputCtrl.isRope || line.enabled);
		Assert.True(controls.activeSelf);
	}

	[Fact]
	public void HitsHurtEnemyFighterAndVehicleWithEffectAndSound()
	{
		Do("LHand.OnCollisionEnter Gangster", "LHand.OnCollisionEnter Fighter Player", "LHand.OnCollisionEnter Vehicle Body");
		Assert.Equal(0, Get<Gangster>("Gangster").health);
		// 0.95 on the 100 scale means one hand hit takes 5 health from the fighter.
		Assert.Equal(0.95f, Get<Image>("Health Bar").fillAmount, 3);
		Assert.Equal(99, Get<PlayerController>("Vehicle").health);
		Assert.Equal(3, Engine.Printed.FindAll(line => line.StartsWith("Fighter Player plays Hit")).Count);
		// GameObject.Find returns only the first match, so the three effect clones are counted
		// through FindObjectsOfType instead.
		Assert.Equal(3, Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Hit Effect(Clone)").Length);
		Do("wait 2.1");
		Assert.Null(Find("Gangster"));
		Assert.Null(Find("Hit Effect(Clone)"));
	}

	[Fact]
	public void PickupBobsInTheAirButRestsNearTheFloor()
	{
		Transform pickup = Find("Floating Pickup").transform;
		Do("wait 0.48");
		// Checked to 2 decimal places, the pickup is at 8 after 0.48 and at 7 one second later.
		Assert.Equal(8f, pickup.position.y, 2);
		Do("wait 1");
		Assert.Equal(7f, pickup.position.y, 2);
		pickup.position = new Vector3(0, 2, 0);
		Do("wait 0.5");
		// Placed at height 2, the pickup must stay exactly there.
		Assert.Equal(2f, pickup.position.y);
	}

	[Fact]
	public void CameraFollowsBumpsOffTheBuildingAndSwitchesInFlight()
	{
		Transform camera = Find("Main Camera").transform, fighter = Find("Fighter Player").transform;
		Do("wait 2");
		// With the fighter at the origin facing +z, the camera must settle within 0.05 of this
		// point.
		Assert.True(Vector3.Distance(camera.position, new Vector3(0, 2.5f, -3)) < 0.05f);
		fighter.position = new Vector3(0, 0, 8);
		// In the Quaternion stub, Euler(0, 180, 0) is a half turn about y, so the fighter faces
		// -z.
		fighter.rotation = Quaternion.Euler(0, 180, 0);
		Do("wait 2");
		Assert.Equal(10f, camera.position.z, 2);
		// Turned back on before its look-at object is there, the camera waits for it.
		GameObject lookAt = Find("CameraLookAt");
		lookAt.SetActive(false);
		// The flag is set and cleared around the two SwitchCam steps so that the camera switches
		// to the flying camera and back.
		PlayerInputCtrl.isFly = true;
		Do("Main Camera.SwitchCam");
		PlayerInputCtrl.isFly = false;
		Do("Main Camera.SwitchCam", "wait 0.5");
		fighter.position = Vector3.zero;
		fighter.rotation = Quaternion.identity;
		lookAt.SetActive(true);
		Do("wait 2");
		Assert.True(Vector3.Distance(camera.position, new Vector3(0, 2.5f, -3)) < 0.05f);
		Do("Fighter Player.OnNormalFlyDown", "Main Camera.SwitchCam");
		Assert.True(Get<SmoothFollow>("Main Camera").enabled);
		Assert.False(Get<SmoothCameraFollowBumper>("Main Camera").enabled);
	}

	[Fact]
	public void LocationFindsTheCountryAndSubscribeSendsIt()
	{
		// LocationService reads this as latitude 33.7 and longitude 73.1, which lie inside
		// WebStandIn's Pakistan box (23.6 to 37.1, 60.9 to 77.8), so geocoding answers PK.
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", "33.7,73.1");
		Do("WWWFormScore.getGeographicalCoordinates", "wait 0.1");
		Assert.Equal("PK", PlayerPrefs.GetString("Country"));
		Assert.Equal("Coutry PK", Get<WWWFormScore>("WWWFormScore").Status.text);
		Do("WWWFormScore.PushData", "wait 0.1");
		// With no stored email, the first push must reach the path with no query string.
		Assert.Equal("/xee/subscribe.php", WebStandIn.Received[^1]);
		PlayerPrefs.SetString("PlayerGPS", "player@example.com");
		Do("WWWFormScore.PushData", "wait 0.1");
		Assert.Equal("/xee/subscribe.php?name=Zennetor&email=player%40example.com&city=PK", WebStandIn.Received[^1]);
		Assert.Contains("Successplayer@example.com", Engine.Printed);
	}
}
