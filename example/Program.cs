// The start: does the engine's part through the stand-in in stubs/ (builds the menu and the "Game" scene in
// code, runs frames, sends clicks and trigger contacts, calls what the game's other scripts would call)
// and prints what each job gives. All it prints is computed by the game's own classes.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Creates the object with the given components, then parents it; a null parent leaves it a
	/// root object, and Application.LoadLevel destroys every root that was not kept.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, params Type[] types)
	{
		var g = new GameObject(name, types);
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// Adds RectTransform ahead of T, so the UI component sits on a rect-based object, and returns
	/// the T component; every UI element below is made this way.
	/// </summary>
	public static T UI<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

	// Menu scene (level 0): the camera, the menu with its popups and the scene's level button, the cheats panel.
	public static MenuManager Menu(int levelMax = 6)
	{
		Make("Main Camera", null, typeof(Camera), typeof(AudioListener));
		Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
		var popupLevels = Make("popupLevels", canvas, typeof(RectTransform));
		// The level picker starts hidden, so the print after btnStart shows whether that call
		// opened it.
		popupLevels.SetActive(false);
		var button = UI<LevelButton>("btnLevel1", popupLevels.transform);
		button.textLevelNumber = UI<Text>("Text", button.transform);
		button.textLevelNumber.text = "1";
		button.imageLock = Make("Lock", button.transform, typeof(RectTransform));
		// Three star objects: LevelButton.SetStars shows star i only while i is below the count,
		// so a count of 2 shows Star1 and Star2 and hides Star3.
		button.stars = new[] { Make("Star1", button.transform), Make("Star2", button.transform), Make("Star3", button.transform) };

		var menuObject = new GameObject("Menu");
		// The object stays inactive while its fields are filled. In Unity, a component added to an
		// inactive object gets Awake and OnEnable only once the object is activated below, and by
		// then every reference is set.
		menuObject.SetActive(false);
		var menu = menuObject.AddComponent<MenuManager>();
		menu.LevelMax = levelMax;
		menu.popupMainMenu = Make("popupMainMenu", canvas, typeof(RectTransform));
		menu.popupLevels = popupLevels;
		menu.textLoading = Make("textLoading", canvas, typeof(RectTransform));
		menu.textLoadingLevel = Make("textLoadingLevel", canvas, typeof(RectTransform));
		menu.textLoading.SetActive(false);
		menu.textLoadingLevel.SetActive(false);
		menu.imageSoundButton = UI<Image>("btnSound", canvas);
		menu.soundEnabled = new Sprite { name = "sound on" };
		menu.soundDisabled = new Sprite { name = "sound off" };
		menu.panelLevels = popupLevels;
		menu.levelButton = button.gameObject;
		menuObject.SetActive(true);
		UI<CheatsScript>("Cheats", canvas);
		return menu;
	}

	public static AdsManager Ads()
	{
		// GBNHZshow is added at creation and the two AdsGladiator children exist before AdsManager
		// is added last, so both are present when its Awake runs, which in Unity happens inside
		// AddComponent on an active object.
		var ads = new GameObject("AdsManager", typeof(GBNHZshow));
		Make("Agent1", ads.transform, typeof(AdsGladiator));
		Make("Agent2", ads.transform, typeof(AdsGladiator));
		return ads.AddComponent<AdsManager>();
	}

	// The player's car, tagged "Player", with two RCC wheels under WheelsDemon.
	public static Car PlayerCar()
	{
		var car = new GameObject("Player Car", typeof(BoxCollider), typeof(RCCCarControllerV2));
		// The tag is Player, and this object's BoxCollider is the other collider in the
		// passenger's trigger contact in Main.
		car.tag = "Player";
		// A center at 0.75 with a height of 1.5 puts the bottom of the box at y 0 and the top at
		// 1.5, on a 2 by 4 footprint.
		car.GetComponent<BoxCollider>().center = new Vector3(0, 0.75f, 0);
		car.GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		var carScript = car.AddComponent<Car>();
		// Each Feature gets only a start value and a limit; Main later raises speed.level and
		// passes it, with limitValue 10, to the shop bar.
		carScript.speed = new Car.Feature { startValue = 3, limitValue = 10 };
		carScript.steering = new Car.Feature { startValue = 2, limitValue = 10 };
		carScript.brake = new Car.Feature { startValue = 2, limitValue = 10 };
		// Host.Set writes the wheels field by reflection, as the inspector would, with the two
		// RCCWheelCollider children; RemoveWheels later toggles them.
		Host.Set(car.AddComponent<WheelsDemon>(), "wheels", new[] { Make("Wheel1", car.transform, typeof(RCCWheelCollider)).GetComponent<RCCWheelCollider>(), Make("Wheel2", car.transform, typeof(RCCWheelCollider)).GetComponent<RCCWheelCollider>() });
		return carScript;
	}

	// The game camera behind and above the car, following it, and the navigation arrow toward target.
	public static Arrow NavigationArrow(Transform car, Vector3 target)
	{
		var camera = new GameObject("Game Camera", typeof(RCCCarCamera));
		// The camera starts 5 up and 10 behind the origin and follows the given car.
		camera.transform.position = new Vector3(0, 5, -10);
		camera.GetComponent<RCCCarCamera>().playerCar = car;
		var arrow = UI<Arrow>("Arrow");
		arrow.pCamera = camera.transform;
		// The destination is its own root object; in Main it sits at (-50, 0, 0) and the cargo is
		// sent to it.
		arrow.target = new GameObject("Destination").transform;
		arrow.target.position = target;
		return arrow;
	}

	public static Waypoint Waypoint(Transform container, Vector3 position)
	{
		// The name is built from childCount before Make adds the child, so the four calls in Main
		// give Waypoint0 to Waypoint3. Neighbours start empty and Main links them afterwards.
		var point = Make("Waypoint" + container.childCount, container, typeof(Collider), typeof(Waypoint)).GetComponent<Waypoint>();
		point.transform.position = position;
		point.neighbours = new Waypoint[0];
		return point;
	}

	// A civilian car prefab: a body box, four wheel meshes and four WheelColliders.
	public static GameObject CivilianCarPrefab()
	{
		// The car is built as a scene object, then Host.Prefab takes it out of the scene, so it
		// runs no frames and serves only as the template that Instantiate copies.
		var prefab = new GameObject("Civilian Car", typeof(Rigidbody), typeof(CivilianCar));
		Make("Body", prefab.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		var logic = prefab.GetComponent<CivilianCar>();
		foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
		{
			// Each wheel code gives two field names, such as FL_Wheel and FL_WheelCollider, and
			// both are set through Host.Set.
			Host.Set(logic, wheel + "_Wheel", Make(wheel + " Mesh", prefab.transform).transform);
			Host.Set(logic, wheel + "_WheelCollider", Make(wheel + " Collider", prefab.transform, typeof(WheelCollider)).GetComponent<WheelCollider>());
		}
		return Host.Prefab(prefab);
	}

	public static TrafficManager Traffic(Transform waypoints, int carsMaxCount)
	{
		var traffic = new GameObject("Traffic", typeof(TrafficManager)).GetComponent<TrafficManager>();
		// Main passes a carsMaxCount of 3, and the one prefab made here is the only civilian car
		// type.
		Host.Set(traffic, "waypointContainer", waypoints);
		Host.Set(traffic, "civilianCarPrefabs", new[] { CivilianCarPrefab() });
		Host.Set(traffic, "carsMaxCount", carsMaxCount);
		return traffic;
	}

	public static Civilian Passenger(Vector3 position)
	{
		// Animator, BoxCollider and Rigidbody come before Civilian, so they already exist when it
		// is added.
		var civilian = new GameObject("Passenger", typeof(Animator), typeof(BoxCollider), typeof(Rigidbody), typeof(Civilian)).GetComponent<Civilian>();
		civilian.transform.position = position;
		return civilian;
	}

	public static Shipment Cargo(Vector3 position)
	{
		var cargo = new GameObject("Cargo", typeof(BoxCollider), typeof(Rigidbody), typeof(ParticleSystem), typeof(Shipment)).GetComponent<Shipment>();
		cargo.transform.position = position;
		cargo.ropes = Make("Ropes", cargo.transform);
		cargo.particles = cargo.GetComponent<ParticleSystem>();
		return cargo;
	}

	// An AudioController with its own music source and two sound sources, its clips named after their fields.
	public static AudioController Audio()
	{
		// The root AudioSource is read in Main as the music source, and its two children as the
		// sound sources.
		var sounds = new GameObject("Audio", typeof(AudioSource));
		Make("Sound1", sounds.transform, typeof(AudioSource));
		Make("Sound2", sounds.transform, typeof(AudioSource));
		var audio = sounds.AddComponent<AudioController>();
		// Each clip's name equals its field name, so the clip names printed in Main show which
		// field each source was given.
		foreach (string clip in new[] { "gameMusic", "menuMusic", "gotOrderClip", "confirmOrderClip", "buyCar", "noMoney" })
			Host.Set(audio, clip, new AudioClip { name = clip });
		return audio;
	}

	public static CarStatInShop Shop(float maxBarWidth)
	{
		// Storage is created before the stat, so Storage.Instance, which searches with
		// FindObjectOfType, finds it. Its maxBarWidth is the full width of a bar.
		new GameObject("Storage", typeof(Storage)).GetComponent<Storage>().maxBarWidth = maxBarWidth;
		var stat = UI<CarStatInShop>("Speed");
		stat.buyButton = Make("btnBuy", stat.transform, typeof(RectTransform));
		stat.price = UI<Text>("Price", Make("Price Group", stat.transform, typeof(RectTransform)).transform);
		stat.barEmpty = UI<Image>("Empty", stat.transform);
		stat.barYellow = UI<Image>("Yellow", stat.transform);
		stat.barGreen = UI<Image>("Green", stat.transform);
		return stat;
	}

	public static RectTransform TutorialArrow(Vector2 position)
	{
		var tutorial = new GameObject("Tutorial Arrow", typeof(RectTransform));
		((RectTransform)tutorial.transform).anchoredPosition = position;
		// The position is set before the component is added, so in Unity its Awake, run during
		// AddComponent on an active object, already sees it, for example (100, 40) in Main.
		tutorial.AddComponent<TutorialArrow>();
		return (RectTransform)tutorial.transform;
	}

	static void Main()
	{
		MenuManager menu = Menu();
		Ads();
		// One frame gives every new behaviour its Start before the level buttons are read.
		Host.Frame();
		foreach (LevelButton level in menu.levelButtons)
			Debug.Log(level.name + ": text " + level.textLevelNumber.text + ", " + (level.imageLock.activeSelf ? "locked" : "open"));
		menu.btnSoundOnOff();
		// Reads back the sound pref, the camera's AudioListener and the button sprite, whose names
		// were set in Menu.
		Debug.Log("sound " + PlayerPrefs.GetInt("sound") + ", listener " + GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled + ", sprite " + menu.imageSoundButton.sprite.name);
		menu.btnStart();
		Debug.Log("level picker shown: " + menu.popupLevels.activeSelf);
		// LevelButton.btnClick reaches MenuManager.btnLevel only when its star count is not -1, so
		// pressing a locked third button leaves the loaded level unchanged.
		menu.levelButtons[2].btnClick();
		Debug.Log("locked level 3 pressed, level loaded: " + Application.loadedLevelName);
		menu.OpenGameURL("https://example.com/game");
		menu.levelButtons[0].btnClick();
		// If the first button did not load the Game scene, Main ends here.
		if (Application.loadedLevelName != "Game")
			return;

		// "Game" scene
		Debug.Log("levelCurrent " + PlayerPrefs.GetInt("levelCurrent") + ", AdsManager kept: " + (AdsManager.Instance != null));
		Car car = PlayerCar();
		Arrow arrow = NavigationArrow(car.transform, new Vector3(-50, 0, 0));

		Transform waypoints = new GameObject("Waypoints").transform;
		for (int i = 0; i < 4; i++)
			Waypoint(waypoints, Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 0, 80));
		for (int i = 0; i < 4; i++)
			waypoints.GetChild(i).GetComponent<Waypoint>().neighbours = new[] { waypoints.GetChild((i + 1) % 4).GetComponent<Waypoint>() };
		Traffic(waypoints, 3);

		Civilian civilian = Passenger(new Vector3(4, 0, 4));
		Shipment cargo = Cargo(new Vector3(-4, 0, 4));
		// The Enemy-tagged object is checked together with the cargo after the delivery, to see
		// whether both are gone.
		var enemy = new GameObject("Enemy");
		enemy.tag = "Enemy";
		AudioController audio = Audio();
		var pause = new GameObject("btnPause", typeof(AdsForPause)).GetComponent<AdsForPause>();
		CarStatInShop stat = Shop(200);
		RectTransform tutorial = TutorialArrow(new Vector2(100, 40));

		// Fifty frames of 0.02 s make one second of game time before a CivilianCar is looked up.
		Host.Frame(50);
		Transform carsParent = GameObject.FindObjectOfType<CivilianCar>().transform.parent;
		Debug.Log("traffic: " + carsParent.name);
		Debug.Log("RCC maxspeed " + car.GetComponent<RCCCarControllerV2>().maxspeed + ", arrow angle " + arrow.transform.localEulerAngles.z + ", tutorial arrow at " + tutorial.anchoredPosition);
		audio.PlayGameMusic();

		civilian.RegisterPickedUpCallback(() => Debug.Log("passenger picked up"));
		// The passenger is seated at the car, a short wait follows, and then the car's BoxCollider
		// is sent to it as a trigger contact. The next print expects the passenger to be hidden.
		civilian.Sit(car.transform.position);
		Host.Frame(10);
		Host.Trigger(civilian.gameObject, car.GetComponent<BoxCollider>());
		Debug.Log("passenger hidden in the taxi: " + !civilian.gameObject.activeSelf);
		civilian.MoveOut(new Vector3(4, 0, -4));
		// Four hundred frames make 8 seconds. The null check after it uses UnityEngine.Object
		// equality, under which Unity reports a destroyed object as null.
		Host.Frame(400);
		Debug.Log("passenger at the destination and gone: " + (civilian == null));

		var deliveries = new Deliveries("deliveries");
		deliveries.Zero();
		// PlayGotOrder is passed as a method group on the singleton. The delivery callback counts
		// one delivery and plays the confirm sound.
		cargo.RegisterPickedUpCallback(AudioController.Instance.PlayGotOrder);
		cargo.RegisterDeliveryCallback(() => { deliveries.Add(); AudioController.Instance.PlayConfirmOrder(); });
		cargo.Sit(car.transform);
		// Sixty frames make 1.2 s, after which the cargo is expected to ride under the car with
		// its ropes shown. The later 320 frames make 6.4 s.
		Host.Frame(60);
		Debug.Log("cargo rides on " + cargo.transform.parent.name + ", ropes shown: " + cargo.ropes.activeSelf);
		cargo.MoveOut(arrow.target);
		Host.Frame(320);
		Debug.Log("deliveries " + deliveries.Get() + ", cargo and enemy gone: " + (cargo == null && enemy == null));

		pause.PauseClick();
		pause.PauseClick();
		pause.PauseClick();
		Host.Frame();

		// The speed level goes up by one and UpdateRCC runs; the result is read back from the RCC
		// controller's maxspeed and engineTorque. The same level, against the limit of 10, redraws
		// the bar of the 200 wide shop stat.
		car.speed.level++;
		car.UpdateRCC();
		stat.Picture(car.speed.level, car.speed.limitValue, true);
		// The price is set from the feature's upgradePrice and read back through the stat when
		// printed.
		stat.Price = car.speed.upgradePrice;
		audio.PlayBuyCar();
		Debug.Log("speed upgraded: maxspeed " + car.GetComponent<RCCCarControllerV2>().maxspeed + ", engineTorque " + car.GetComponent<RCCCarControllerV2>().engineTorque
			+ "; bars " + stat.barEmpty.rectTransform.sizeDelta.x + " / " + stat.barYellow.rectTransform.sizeDelta.x + " / " + stat.barGreen.rectTransform.sizeDelta.x + ", next price " + stat.Price);
		Debug.Log("music " + audio.GetComponent<AudioSource>().clip.name + ", sounds " + audio.transform.GetChild(0).GetComponent<AudioSource>().clip.name
			+ " and " + audio.transform.GetChild(1).GetComponent<AudioSource>().clip.name);
		// The print shows whether the first RCCWheelCollider is still enabled after RemoveWheels;
		// ImproveWheels follows.
		car.GetComponent<WheelsDemon>().RemoveWheels();
		Debug.Log("wheels on: " + car.GetComponentInChildren<RCCWheelCollider>().enabled);
		car.GetComponent<WheelsDemon>().ImproveWheels();

		var civilianCar = GameObject.FindObjectOfType<CivilianCar>();
		string from = civilianCar.currentWaypoint.name;
		// The car's current waypoint Collider is sent to it as a trigger contact, and the waypoint
		// name is printed before and after to show where the car now heads.
		Host.Trigger(civilianCar.gameObject, civilianCar.currentWaypoint.GetComponent<Collider>());
		Debug.Log("civilian car reached " + from + ", now heads to " + civilianCar.currentWaypoint.name);
		// The player car is moved 1000 units away and 160 frames (3.2 s) run. The child count of
		// the traffic parent then shows how many civilian cars remain.
		car.transform.position = new Vector3(1000, 0, 0);
		Host.Frame(160);
		Debug.Log("player far away, civilian cars left: " + carsParent.childCount);

		// A new CheatsScript is made in the Game scene, and the money it adds is read back from
		// the scores pref.
		var cheats = new GameObject("Cheats", typeof(CheatsScript)).GetComponent<CheatsScript>();
		cheats.AddMoney(100);
		Debug.Log("scores " + PlayerPrefs.GetInt("scores"));
		cheats.ResetProgress();
		// After ResetProgress, the print shows the loaded level index and whether the scores key
		// still exists.
		Debug.Log("progress reset: level " + Application.loadedLevel + ", scores kept: " + PlayerPrefs.HasKey("scores"));
	}
}
