/*
 * Builds the one scene as a single layout pass inside Engine.Load, so every object exists and
 * every field the scripts read is set before any Awake or OnEnable runs. The small helpers wrap
 * the repeated steps: make a positioned, tagged object, hide it, give it a Text or a collider,
 * name an audio clip, or set a private field by reflection. Objects passed to Prefab leave the
 * scene with their children and serve only as templates that scripts receive in fields. Build
 * follows the hierarchy: the template pop-up, the menu screens, the fighter with its limbs and
 * flight, the controls, the camera, the world boxes, then game over and loading.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

/// <summary>
/// Lays out the one scene as the editor would: the menu's and the gameplay's objects, their tags and
/// layers, and the fields the editor sets. Prefabs are taken out of the scene.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Engine.Load runs Build with its loading flag set and then wakes only the objects active in
	/// the hierarchy, so fields must be filled inside Build and not after Lay returns.
	/// </summary>
	public static void Lay()
	{
		Engine.Load(Build);
	}

	/// <summary>
	/// The given position is local: with a parent it is an offset from that parent, without one it
	/// is the world position, so the CameraLookAt object sits 1.5 units above the fighter.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Deactivated while loading, so Load skips its scripts; they get Awake and OnEnable only when
	/// the object is first activated.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Each label is a Text on its own child object named after it.
	/// </summary>
	static Text Label(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// A clip holds only a name, which is what gets printed when it plays.
	/// </summary>
	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Returns the same object so a template can be made and assigned in one expression; its
	/// children leave the scene with it.
	/// </summary>
	static GameObject Prefab(GameObject go)
	{
		Engine.Prefab(go);
		return go;
	}

	/// <summary>
	/// The collider's centre is the object's position and its size is the full extent, so the floor
	/// at y -0.5 with height 1 spans y -1 to 0 and its top is at ground level.
	/// </summary>
	static GameObject Box(string name, string tag, float x, float y, float z, float width, float height, float depth)
	{
		GameObject go = Make(name, null, tag, x, y, z);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
		return go;
	}

	// A [SerializeField] private field, as the inspector sets it.
	static void Serialized(object target, string field, object value)
	{
		// Only fields declared on the target's own runtime type are found; a name that matches
		// none gives a null field and a NullReferenceException on SetValue.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static void Build()
	{
		GameObject canvas = Make("Canvas");

		// The pop-up and its children are built first and then removed from the scene, so this
		// PopUp never runs; the spin screen receives it as a template together with the canvas as
		// the parent for copies.
		GameObject popUpPrefab = Make("PopUp");
		PopUp popUp = popUpPrefab.AddComponent<PopUp>();
		popUp.title = Label("Title", popUpPrefab);
		popUp.msg = Label("Message", popUpPrefab);
		popUp.buttonText = Label("Button Text", popUpPrefab);
		popUp.videobtn = Hidden("Video Button", popUpPrefab);
		popUp.clicked = Clip("Click");
		popUp.popupSound = Clip("Pop");
		Prefab(popUpPrefab);

		// The daily spin screen.
		GameObject spin = Make("DailySpin", canvas);
		DailySpinUIController spinUI = spin.AddComponent<DailySpinUIController>();
		Make("DailySpinManager").AddComponent<DailySpinManager>();
		Make("StoreManager").AddComponent<StoreManager>();
		spinUI.refBonus = Make("Wheel", spin).AddComponent<DailyBonusController>();
		// The wheel calls spinComplete back on this controller when its spin coroutine ends, so
		// the link must point both ways.
		spinUI.refBonus.uiController = spinUI;
		spinUI.playBtn = Make("Play Button", spin).AddComponent<Button>();
		spinUI.buyspinBtn = Make("BuySpin Button", spin).AddComponent<Button>();
		spinUI.backSpin = Make("Back Spin", spin);
		spinUI.backSpin.AddComponent<Button>();
		// The two reward texts sit under the hidden panel, so their objects wake only when the
		// panel is shown.
		spinUI.rewardPanel = Hidden("Reward Panel", spin);
		spinUI.rewardText = Label("Reward Text", spinUI.rewardPanel);
		spinUI.rewardText2 = Label("Reward Text2", spinUI.rewardPanel);
		spinUI.ClaimPanel = Hidden("Claim Panel", spin);
		spinUI.RemaingingSpins = Label("Remaining Spins", spin);
		spinUI.BuyPanel = Make("Buy Panel", spin);
		spinUI.FreeSpinPanel = Make("FreeSpin Panel", spin);
		spinUI.TimerPanel = Make("Timer Panel", spin);
		spinUI.HR = Label("HR", spinUI.TimerPanel);
		spinUI.Min = Label("Min", spinUI.TimerPanel);
		spinUI.Sec = Label("Sec", spinUI.TimerPanel);
		spinUI.popUp = popUpPrefab;
		spinUI.popUpParent = canvas;

		TopBarUI topBar = Make("TopBar", canvas).AddComponent<TopBarUI>();
		topBar.cashText = Label("Cash", topBar.gameObject);
		topBar.storePanel = Hidden("Store Panel", canvas);
		VehicleSelection vehicles = Make("Vehicle Selection", canvas).AddComponent<VehicleSelection>();
		// Four locks, one per vehicle; VehicleSelection reads keys VehicleBuy_1 to VehicleBuy_4
		// for them.
		vehicles.locks = new GameObject[4];
		for (int i = 0; i < 4; i++)
			vehicles.locks[i] = Make("Vehicle" + (i + 1) + " Lock", vehicles.gameObject);

		SoundController sound = Make("SoundController").AddComponent<SoundController>();
		// The source keeps playOnAwake on and has its clip set before Load wakes it, so the Theme
		// clip starts playing as the scene loads.
		sound.source = sound.gameObject.AddComponent<AudioSource>();
		sound.source.clip = Clip("Theme");
		sound.buttonClick = Clip("Click");
		// GameController is a singleton, so Instance finds this object, with its sound controller
		// already set, instead of making a new one.
		Make("GameController").AddComponent<GameController>().soundController = sound;

		// The fighter, its limbs, gun, flight and health bar.
		GameObject fighter = Make("Fighter Player", null, "FighterPlayer");
		PlayerCtrl player = fighter.AddComponent<PlayerCtrl>();
		fighter.AddComponent<Animator>();
		fighter.AddComponent<NavMeshAgent>();
		fighter.AddComponent<AudioSource>();
		player.characterController = fighter.AddComponent<CharacterController>();
		fighter.AddComponent<EnemyLocator>().bar = Make("Health Bar", canvas).AddComponent<Image>();
		// A single hit-effect template and a single pair of hit sounds are shared by every limb
		// below.
		GameObject hitEffect = Prefab(Make("Hit Effect"));
		AudioClip[] hitSounds = { Clip("Hit1"), Clip("Hit2") };
		// Each limb is a tagged child with a DamageEffectManager and a collider of type T; both
		// feet share the tag Foot, while each hand gets its own.
		T Limb<T>(string name, string tag) where T : Collider
		{
			GameObject limb = Make(name, fighter, tag);
			DamageEffectManager damage = limb.AddComponent<DamageEffectManager>();
			damage.Effect = hitEffect;
			damage.HitSounds = hitSounds;
			return limb.AddComponent<T>();
		}
		player.RightHandCollider = Limb<SphereCollider>("RHand", "RHand");
		player.LeftHandCollider = Limb<SphereCollider>("LHand", "LHand");
		player.RightFootCollider = Limb<SphereCollider>("RFoot", "Foot");
		player.LeftFootCollider = Limb<SphereCollider>("LFoot", "Foot");
		player.BatCollider = Limb<CapsuleCollider>("Bat", "Bat");
		player.gun = Make("Gun", fighter).AddComponent<GunCS>();
		// Six weapon slots, each with the ParticleSystem that GunCS.shoot plays or stops; all six
		// stay active until SelectWeapon picks one.
		player.gun.weapons = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			player.gun.weapons[i] = Make("Weapon" + i, player.gun.gameObject);
			player.gun.weapons[i].AddComponent<ParticleSystem>();
		}
		NormalFlyingManager flight = fighter.AddComponent<NormalFlyingManager>();
		player.NFM = flight;
		// Both scripts hold the same two hidden effect objects, so whichever one shows them
		// changes what the other sees.
		flight.flyEffectL = player.flyEffectL = Hidden("Fly Effect L", fighter);
		flight.flyEffectR = player.flyEffectR = Hidden("Fly Effect R", fighter);
		flight.leftPS = flight.flyEffectL.AddComponent<ParticleSystem>();
		flight.rightPS = flight.flyEffectR.AddComponent<ParticleSystem>();
		flight.startFlyEffect = Prefab(Make("Start Fly Effect"));
		flight.playerMesh = Make("Mesh", fighter).transform;
		// Index 0 is the flying pose, tilted 60 degrees about x, and index 1 is the standing pose.
		flight.playerMeshTo = new[] { Make("Mesh Flying", fighter).transform, Make("Mesh Standing", fighter).transform };
		flight.playerMeshTo[0].localRotation = Quaternion.Euler(60, 0, 0);
		flight.floatOIA = fighter.AddComponent<FloatObjectInAir>();
		// Disabled before loading, so Load gives it Awake but not OnEnable, and it gets no Update
		// until something enables it.
		flight.floatOIA.enabled = false;
		Serialized(fighter.AddComponent<NormalFlyLandingManager>(), "playerCtrl", player);
		// Its ropeRay is filled in further down, once the camera that carries the RopeRay exists.
		FlyingManager ropeFlight = fighter.AddComponent<FlyingManager>();
		Make("CameraLookAt", fighter, "CameraLookAt", 0, 1.5f, 0);

		PlayerInputCtrl input = Make("PlayerInputCtrl").AddComponent<PlayerInputCtrl>();
		input.playerUIController = Make("Controls", canvas);
		Make("JoyStick", input.playerUIController, "joyStick").AddComponent<ETCJoystick>();
		Make("Jump Button", input.playerUIController).AddComponent<ETCButton>();
		// The buttons are indexed by the number GetWeapon receives: 0 is the bat and 2 is the gun,
		// and index 1 holds no button.
		input.weaponButtons = new[] { Hidden("Bat Button", input.playerUIController), null, Hidden("Gun Button", input.playerUIController) };

		// The camera, aiming its rope ray at the building.
		GameObject camera = Make("Main Camera", null, "MainCamera", 0, 2.5f, -3);
		camera.AddComponent<Camera>();
		RopeRay rope = camera.AddComponent<RopeRay>();
		ropeFlight.ropeRay = rope;
		rope.lineMat = new Material { name = "Rope" };
		rope.motionBlurEffect = camera.AddComponent<MotionBlur>();
		// The rope's hit-point marker is a template, out of the scene.
		Serialized(rope, "hitPointObj", Prefab(Make("Hit Point")));
		SmoothCameraFollowBumper follow = camera.AddComponent<SmoothCameraFollowBumper>();
		Serialized(follow, "targetLookAtOffset", new Vector3(0, 1.5f, 0));
		SmoothFollow smoothFollow = camera.AddComponent<SmoothFollow>();
		// Only the bumper follow drives the camera at first; SwitchCamera holds both followers so
		// it can change between them.
		smoothFollow.enabled = false;
		SwitchCamera switchCamera = camera.AddComponent<SwitchCamera>();
		switchCamera.smoothFollow = smoothFollow;
		switchCamera.SCFD = follow;

		// The world.
		Box("Floor", "Floor", 0, -0.5f, 0, 200, 1, 200);
		Box("Roof", "Roof", 30, 9.5f, 0, 10, 1, 10);
		// The box spans x -10 to 10, y 0 to 20 and z 10 to 20 on layer RopeArea, so a ray from the
		// camera straight ahead meets its near face at z 10, 13 units away.
		Box("Building", "Building", 0, 10, 15, 20, 20, 10).layer = LayerMask.NameToLayer("RopeArea");
		// The enemy's capsule is not a box, so ray casts here pass through it.
		GameObject gangster = Make("Gangster", null, "Enemy", 3, 0, 5);
		gangster.AddComponent<Gangster>();
		gangster.AddComponent<CapsuleCollider>();
		// The vehicle's root carries the script but no tag; the tag VehiclePlayer and the collider
		// are on its child body.
		GameObject vehicle = Make("Vehicle", null, "Untagged", -6, 0, 0);
		vehicle.AddComponent<PlayerController>();
		Make("Vehicle Body", vehicle, "VehiclePlayer").AddComponent<SphereCollider>();
		foreach (string weapon in new[] { "Bat", "Gun" })
		{
			// The bat pickup lies at x 4 and the gun pickup at x -4, tagged BatWeapon and
			// GunWeapon.
			GameObject pickup = Make(weapon + " Pickup", null, weapon + "Weapon", weapon == "Bat" ? 4 : -4, 0.5f, 0);
			pickup.AddComponent<SphereCollider>();
			Make(weapon + " Model", pickup);
		}
		Make("Floating Pickup", null, "Untagged", 8, 8, 8).AddComponent<FloatObjectInAir>();

		// Game over, loading and the subscribe form.
		UIManager uiManager = Make("UIManager").AddComponent<UIManager>();
		uiManager.gameOverScreen = Make("Game Over", canvas);
		GameOverUI gameOver = uiManager.gameOverScreen.AddComponent<GameOverUI>();
		uiManager.gameOverScreen.AddComponent<AudioSource>().clip = Clip("Game Over Theme");
		gameOver.ref_loading = Hidden("Loading", uiManager.gameOverScreen);
		// The screen is deactivated before Load wakes anything, so its Game Over Theme does not
		// play at load; it plays when GameOver activates the screen and its AudioSource wakes.
		uiManager.gameOverScreen.SetActive(false);
		LaodingScene loading = Make("LaodingScene", canvas).AddComponent<LaodingScene>();
		loading.LoadingBar = Make("Loading Bar", loading.gameObject).AddComponent<Image>();
		Make("WWWFormScore").AddComponent<WWWFormScore>().Status = Label("Status", canvas);
	}
}
