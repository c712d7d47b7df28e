// The game's two scenes, built in code out of the game's own classes as Unity would load them.
// Art is left blank: plain objects with box colliders, clips with only a name and a length.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Layer indices go onto objects as plain numbers (g.layer) and into masks as shifted bits:
	/// enemyLayer gets 1 &lt;&lt; 8 = 256, terrainLayer 1 &lt;&lt; 9 = 512, and the gun's
	/// targetLayer 768 for both.
	/// </summary>
	public const int EnemyLayer = 8;
	public const int TerrainLayer = 9;
	// The screen's width, which the menu's panels slide by.
	public const float ScreenWidth = 1280;

	/// <summary>
	/// Must run before Engine.Boot or any level load, because Engine.Load looks up the scene name
	/// here and reports an error when no builder is registered under it.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("MenuScene", BuildMenu);
		Engine.RegisterScene("GamePlayScene", BuildGamePlay);
	}

	/// <summary>
	/// Every object in both scenes is made here. With no parent it is a root object, which
	/// Engine.Load destroys on the next level load. An object made with active false stays out of
	/// Engine.All, and so out of Program's screen listing and click search, until something
	/// activates it.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) {
			// Placed in its parent, as a scene file keeps it, wherever the parent stands.
			g.transform.parent = parent;
			g.transform.localPosition = Vector3.zero;
		}
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Label, Sprite and Button each put one widget on a fresh child of parent, so a widget's path
	/// in Program's listing is its parent chain followed by this name.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, Transform parent, string spriteName)
	{
		UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// The delegate is bound to a method of a click-handler component, so Program's click command
	/// ends in that method, with UIButton.current set to this button.
	/// </summary>
	static UIButton Button(string name, Transform parent, Action onClick)
	{
		UIButton button = Obj(name, parent).AddComponent<UIButton>();
		button.onClick = onClick;
		return button;
	}

	/// <summary>
	/// Clips are numbered from 1: Clips("Hit", 3, 0.5f) gives Hit1, Hit2 and Hit3, each half a
	/// second long.
	/// </summary>
	static AudioClip[] Clips(string name, int count, float length)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + (i + 1), length);
		return clips;
	}

	/// <summary>
	/// With playOnAwake off, the source does not start on its own when its object wakes.
	/// </summary>
	static AudioSource Sound(GameObject g, string clipName, float length)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		source.clip = new AudioClip(clipName, length);
		source.playOnAwake = false;
		return source;
	}

	/// <summary>
	/// Each clip lasts one second and is registered under its own name, so it is found by the same
	/// string the scene stores in fields such as runAnimName.
	/// </summary>
	static Animation Clips(GameObject g, params string[] names)
	{
		Animation animation = g.AddComponent<Animation>();
		foreach (string clip in names) animation.AddClip(new AnimationClip(clip, 1f), clip);
		return animation;
	}

	/// <summary>
	/// Panels are root objects moved only along x. A panel at 0 passes Program's OnScreen test (|x|
	/// &lt; 640), while one at ±1280 fails it, and so do its children, which sit at its position.
	/// </summary>
	static Transform Panel(string name, float x)
	{
		Transform panel = Obj(name).transform;
		panel.localPosition = new Vector3(x, 0, 0);
		return panel;
	}

	// A blank body where the menu camera sees it once its opening move ends.
	static GameObject Body(GameObject g, Vector3 position)
	{
		// The renderer goes on a child named Body, so Program's look command, which reports a
		// renderer's parent, names this outer object and measures from its position.
		g.transform.localPosition = position;
		Obj("Body", g.transform).AddComponent<Renderer>();
		return g;
	}

	/// <summary>
	/// Ten sprites, Bar_1 to Bar_10, all with the sprite name Bar.
	/// </summary>
	static Transform Bars(string name, Transform parent)
	{
		Transform group = Obj(name, parent).transform;
		for (int i = 1; i <= 10; i++) Sprite("Bar_" + i, group, "Bar");
		return group;
	}

	/// <summary>
	/// The menu scene has one Menu holding references to every panel and label, and a
	/// MenuClickHandler whose methods are bound to the buttons. All of it is made while the engine
	/// is building, so no Awake or OnEnable runs until this method returns.
	/// </summary>
	static void BuildMenu()
	{
		GameObject menuObject = Obj("Menu");
		Menu menu = menuObject.AddComponent<Menu>();
		Sound(menuObject, "UpgradeSound", 0.5f);
		// The horizontal slide distances, ±1280, match the panel offsets set below; the vertical
		// ones are ±720.
		menu.XNegValue = -ScreenWidth;
		menu.XPosValue = ScreenWidth;
		menu.YNegValue = -720;
		menu.YPosValue = 720;
		MenuClickHandler clicks = Obj("MenuClickHandler").AddComponent<MenuClickHandler>();
		clicks.menu = menu;

		// MainMenu at x = 0 is the only panel on the screen when the scene loads. Kills and
		// Upgrades wait at -1280, and Adventures, Battles and Loading at +1280.
		Transform main = menu.mainMenuTransform = Panel("MainMenu", 0);
		menu.availableCurrencyLabel = Label("Meat", main);
		menu.totalCurrencyLabel = Label("TotalMeat", main);
		Button("WildPlay", main, clicks.WildPlayClicked);
		Button("Adventures", main, clicks.AdventuresClicked);
		Button("Upgrades", main, clicks.UpgradesClicked);
		Button("Kills", main, clicks.KillsClicked);
		Button("Battles", main, clicks.BattlesClicked);
		Button("MoreGames", main, clicks.MoreGamesPressed);

		Transform kills = menu.killsMenuTransform = Panel("KillsMenu", menu.XNegValue);
		menu.totalKillsLabel = Label("TotalKills", kills);
		// Kill type numbers 1 to 9, as GameController.GetEnemyTypeNumber gives them.
		string[] animals = { "Chicken", "Puma", "Snake", "Owl", "Rabbit", "Fox", "Goat", "Bear", "Wolf" };
		// The labels follow the order of the animals list, so index i holds type number i + 1:
		// Chicken at 0 for type 1, Wolf at 8 for type 9.
		menu.killCounterLabels = new UILabel[animals.Length];
		for (int i = 0; i < animals.Length; i++) menu.killCounterLabels[i] = Label("Kills_" + animals[i], kills);
		Button("KillsBack", kills, clicks.KillsBackClicked);

		Transform upgrades = menu.upgradesMenuTransform = Panel("UpgradesMenu", menu.XNegValue);
		menu.strengthBarGroup = Bars("StrengthBars", upgrades);
		menu.speedBarGroup = Bars("SpeedBars", upgrades);
		menu.staminaBarGroup = Bars("StaminaBars", upgrades);
		// Each price label is named Price under its own holder, so the three differ only by path,
		// e.g. UpgradesMenu/StrengthPrice/Price.
		menu.strengthUpgradePriceLabel = Label("Price", Obj("StrengthPrice", upgrades).transform);
		menu.speedUpgradePriceLabel = Label("Price", Obj("SpeedPrice", upgrades).transform);
		menu.staminaUpgradePriceLabel = Label("Price", Obj("StaminaPrice", upgrades).transform);
		Button("StrengthUpgrade", upgrades, clicks.StrengthUpgradeClicked);
		Button("SpeedUpgrade", upgrades, clicks.SpeedUpgradeClicked);
		Button("StaminaUpgrade", upgrades, clicks.StaminaUpgradeClicked);
		// The reward label is a child of the RewardedVideo button, not of the panel.
		menu.rewardVideoLabel = Label("VideoReward", Button("RewardedVideo", upgrades, clicks.ShowRewardedVideo).transform);
		Button("UpgradesBack", upgrades, clicks.UpgradesBackClicked);
		// The popup starts inactive. It is listed and clickable only while it is active and its
		// panel is in view; clicking the popup itself calls UpgradesPopupClicked.
		GameObject popup = Obj("UpgradesPopup", upgrades, false);
		menu.upgradesPopup = popup.AddComponent<Popup>();
		menu.upgradesPopup.messageLabel = Label("Message", popup.transform);
		popup.AddComponent<UIButton>().onClick = clicks.UpgradesPopupClicked;

		Transform adventures = menu.adventuresMenuTransform = Panel("AdventuresMenu", menu.XPosValue);
		menu.levelButtons = Obj("LevelButtons", adventures).transform;
		// There is one button per adventure, Controller.maxAdventures in all. Every one calls the
		// same LevelButtonClicked, and each carries a LevelButton whose three stars, lock and
		// number label are its children.
		for (int i = 1; i <= Controller.maxAdventures; i++) {
			UIButton button = Button("LevelButton_" + i, menu.levelButtons, clicks.LevelButtonClicked);
			LevelButton level = button.gameObject.AddComponent<LevelButton>();
			level.starSprites = new UISprite[3];
			for (int s = 0; s < 3; s++) level.starSprites[s] = Sprite("Star_" + (s + 1), button.transform, "Star");
			level.lockSprite = Sprite("Lock", button.transform, "Lock");
			level.numberLabel = Label("Number", button.transform);
		}
		Button("AdventuresBack", adventures, clicks.AdventuresBackClicked);

		Transform battles = menu.battlesMenuTransform = Panel("BattlesMenu", menu.XPosValue);
		// Six buttons, Battle1 to Battle6, each bound to its own handler in this order.
		Action[] battleClicks = { clicks.Battle1Clicked, clicks.Battle2Clicked, clicks.Battle3Clicked,
			clicks.Battle4Clicked, clicks.Battle5Clicked, clicks.Battle6Clicked };
		for (int i = 0; i < battleClicks.Length; i++) Button("Battle" + (i + 1), battles, battleClicks[i]);
		Button("BattlesBack", battles, clicks.BattlesBackClicked);

		menu.loadingMenuTransform = Panel("LoadingMenu", menu.XPosValue);
		Label("Loading", menu.loadingMenuTransform, "Loading...");
		// The background is a root sprite at the origin, so it passes the screen test whenever it
		// is active.
		menu.background = Sprite("Background", null, "Background").gameObject;

		// The 3D scenery starts inactive under Objects3D, so nothing under it wakes or is listed
		// until that root is activated.
		GameObject objects3D = menu.objects3D = Obj("Objects3D", null, false);
		// The animal stands 18 units and the hunter 14 units ahead of CameraMove's end point (0,
		// 3, -10) along z, each 2 units to one side.
		MenuEnemy enemy = Body(Obj("MenuAnimal", objects3D.transform), new Vector3(2, 0, 8)).AddComponent<MenuEnemy>();
		enemy.runAnimName = "Run";
		Clips(enemy.gameObject, "Run");
		// hoMove is added disabled, so its movement stays off until it is enabled.
		enemy.gameObject.AddComponent<hoMove>().enabled = false;
		MenuPlayer hunter = Body(Obj("MenuHunter", objects3D.transform), new Vector3(-2, 0, 4)).AddComponent<MenuPlayer>();
		hunter.enemy = enemy;
		hunter.runAnimName = "Run";
		Clips(hunter.gameObject, "Run");
		hunter.gameObject.AddComponent<hoMove>().enabled = false;
		LiveSceneHandler live = Obj("LiveScenes", objects3D.transform).AddComponent<LiveSceneHandler>();
		// The two live scenes are the only entries in liveCombinations and both start inactive;
		// the rain object is likewise the only rain effect and also starts inactive.
		live.liveCombinations = new[] { Body(Obj("LiveScene_1", live.transform, false), new Vector3(-8, 0, 20)),
			Body(Obj("LiveScene_2", live.transform, false), new Vector3(8, 0, 20)) };
		EffectsHandler effects = Obj("Effects", objects3D.transform).AddComponent<EffectsHandler>();
		effects.rainEffects = new[] { Body(Obj("Rain", effects.transform, false), new Vector3(0, 4, 10)) };

		// The MainCamera tag is what Camera.main finds, so it serves Program's look command and
		// the engine's visibility pass.
		GameObject camera = Obj("MenuCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The camera starts at (0, 20, -40); CameraMove is given the end point (0, 3, -10) and a
		// 10 degree pitch, facing the bodies placed above.
		camera.transform.localPosition = new Vector3(0, 20, -40);
		CameraMove move = camera.AddComponent<CameraMove>();
		move.targetPos = new Vector3(0, 3, -10);
		move.targetAngles = new Vector3(10, 0, 0);
		camera.AddComponent<SmoothFollow>().enabled = false;
	}

	// name, type, hunter, width, height, length
	static readonly object[][] Animals = {
		new object[] { "Bear", Constants.EnemyType.kEnemyBear, true, 2f, 2f, 3f },
		new object[] { "Snake", Constants.EnemyType.kEnemySnake, true, 1f, 1.4f, 3f },
		new object[] { "Wolf", Constants.EnemyType.kEnemyWolf, true, 1f, 1.5f, 2f },
		new object[] { "Owl", Constants.EnemyType.kEnemyOwl, false, 1f, 1.4f, 1f },
		new object[] { "Fox", Constants.EnemyType.kEnemyFox, false, 1f, 1.4f, 1.6f },
		new object[] { "Rabbit", Constants.EnemyType.kEnemyRabbit, false, 1f, 1.4f, 1f },
		new object[] { "Puma", Constants.EnemyType.kEnemyPuma, true, 1f, 1.5f, 2.2f },
		new object[] { "Goat", Constants.EnemyType.kEnemyGoat, false, 1f, 1.6f, 1.8f },
		new object[] { "Chicken", Constants.EnemyType.kEnemyChicken, false, 1f, 1.4f, 1f },
	};

	// A prefab: inactive, so that only its clones play.
	static KTEnemy Animal(object[] data)
	{
		// The row is unpacked by position with casts, so it must hold a string, an EnemyType, a
		// bool and three floats in that order; an int where a float belongs throws
		// InvalidCastException on unboxing.
		string name = (string)data[0];
		bool hunter = (bool)data[2];
		Vector3 size = new Vector3((float)data[3], (float)data[4], (float)data[5]);
		GameObject g = Obj(name);
		g.layer = EnemyLayer;
		KTEnemy enemy = g.AddComponent<KTEnemy>();
		enemy.type = (Constants.EnemyType)data[1];
		// Rows with the hunter flag set can attack, run at 400 and deal 2 damage; the others run
		// at 300 and deal none.
		enemy.canAttack = hunter;
		enemy.speed = hunter ? 400 : 300;
		enemy.damageValue = hunter ? 2 : 0;
		enemy.runAnimSpeed = 1f;
		enemy.idleAnimName = new[] { "Idle", "Idle2" };
		enemy.runningAnimName = "Run";
		enemy.attackAnimName = "Attack";
		enemy.deathAnimName = "Death";
		Clips(g, "Idle", "Idle2", "Run", "Attack", "Death");
		BoxCollider box = g.AddComponent<BoxCollider>();
		// With its centre at half its height, the box stands on y = 0: a Bear's (2, 2, 3) box
		// fills y 0 to 2.
		box.center = new Vector3(0, size.y / 2, 0);
		box.size = size;
		g.AddComponent<Rigidbody>();
		enemy.deathSource = Sound(g, name + "Death", 1f);
		enemy.attackSource = Sound(g, name + "Attack", 1f);
		GameObject bar = Obj("EnergyBar", g.transform);
		// The energy bar is half a unit above the box: at y = 2.5 for a Bear.
		bar.transform.localPosition = new Vector3(0, size.y + 0.5f, 0);
		enemy.energyBar = bar.AddComponent<EnergyBar>();
		bar.AddComponent<EnergyBarToolkit.FilledRenderer3D>();
		enemy.lineCastEnd = Obj("LineCastEnd", g.transform).transform;
		// The line-cast end point lies 1.5 units past the box's front face on local z: 3 / 2 + 1.5
		// = 3 for a Bear, 1 / 2 + 1.5 = 2 for an Owl.
		enemy.lineCastEnd.localPosition = new Vector3(0, 0, size.z / 2 + 1.5f);
		GameObject body = Obj("Body", g.transform);
		body.transform.localPosition = box.center;
		// The renderer's parent is the animal, so the look command names it and reads its KTEnemy;
		// EnemyRenderer is handed that KTEnemy.
		body.AddComponent<Renderer>();
		body.AddComponent<EnemyRenderer>().parent = enemy;
		// Deactivation comes after every component is added. Clone copies activeSelf, so a clone
		// stays inactive until it is activated.
		g.SetActive(false);
		return enemy;
	}

	/// <summary>
	/// The hunt scene centres on a GameController holding the player, camera sound, generator, HUD
	/// and panels. The pause, game-over, message and adventures panels start inactive; only the
	/// loading panel starts active.
	/// </summary>
	static void BuildGamePlay()
	{
		GameController game = Obj("GameController").AddComponent<GameController>();
		GameplayClickHandler clicks = Obj("GameplayClickHandler").AddComponent<GameplayClickHandler>();
		game.maxTerrainXPos = 500;
		game.maxTerrainZPos = 500;

		// The terrain starts inactive. Its collider spans 1000 by 10 by 1000 with its top face at
		// y = 0, covering -500 to 500 on x and z, which matches maxTerrainXPos and maxTerrainZPos.
		GameObject terrain = game.terrain = Obj("Terrain", null, false);
		terrain.tag = "Terrain";
		terrain.layer = TerrainLayer;
		BoxCollider ground = terrain.AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -5, 0);
		ground.size = new Vector3(1000, 10, 1000);

		GameObject playerObject = Obj("Player");
		playerObject.tag = "Player";
		BoxCollider playerBox = playerObject.AddComponent<BoxCollider>();
		playerBox.center = new Vector3(0, 1, 0);
		playerBox.size = new Vector3(0.6f, 2, 0.6f);
		KTPlayer player = game.player = playerObject.AddComponent<KTPlayer>();
		// The player's limits of ±490 lie 10 units inside the terrain's ±500 edge.
		player.xUpLimit = player.zUpLimit = 490;
		player.xDownLimit = player.zDownLimit = -490;
		player.sphereRadius = 25;
		player.enemyLayer = 1 << EnemyLayer;
		player.terrainLayer = 1 << TerrainLayer;
		player.beginSounds = Clips("Begin", 3, 2f);
		player.hitSounds = Clips("Hit", 3, 0.5f);
		player.killSounds = Clips("Kill", 3, 1f);
		// FPSInputController is added disabled, and MouseLook is set to turn on the horizontal
		// mouse axis only.
		playerObject.AddComponent<FPSInputController>().enabled = false;
		playerObject.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		// The first child is the hunter's model, which faces backwards as imported models do;
		// EnemyGenerator places the animals around it.
		Transform pivot = Obj("Model", playerObject.transform).transform;
		pivot.localPosition = new Vector3(0, 1, 0);
		pivot.localEulerAngles = new Vector3(0, 180, 0);

		// The camera is a child of the player. It starts 40 up and 60 back with a 30 degree pitch,
		// and KTCamera gets pivot as both target and targetTransform, plus a top-down pose 25 up,
		// 8 back and pitched 70.
		GameObject cameraObject = Obj("MainCamera", playerObject.transform);
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<AudioSource>().playOnAwake = false;
		cameraObject.transform.localPosition = new Vector3(0, 40, -60);
		cameraObject.transform.localEulerAngles = new Vector3(30, 0, 0);
		KTCamera view = cameraObject.AddComponent<KTCamera>();
		view.target = view.targetTransform = pivot;
		view.speed = 5;
		// Over the shoulder: the gun's ray from the camera passes beside the hunter.
		view.targetPos = new Vector3(0.4f, 1, -5);
		view.targetRotation = Vector3.zero;
		view.topTargetPos = new Vector3(0, 25, -8);
		view.topTargetRotation = new Vector3(70, 0, 0);

		SoundManager sounds = game.soundManager = Obj("SoundManager").AddComponent<SoundManager>();
		// The sound manager's camera is this camera component, whose object also carries an
		// AudioSource with playOnAwake off.
		sounds.mainCamera = camera;
		sounds.dayBackgroundClip = new AudioClip("DayBackground", 60f);
		sounds.nightBackgroundClip = new AudioClip("NightBackground", 60f);
		sounds.battleStartClip = new AudioClip("BattleStart", 2f);
		sounds.winClip = new AudioClip("Win", 2f);
		sounds.loseClip = new AudioClip("Lose", 2f);

		EnemyGenerator generator = game.enemyGenerator = Obj("EnemyGenerator").AddComponent<EnemyGenerator>();
		generator.enemyPool = Obj("EnemyPool").transform;
		generator.placementDifference = 40;
		// The nine inactive prefabs follow the order of the Animals table, one Animal call per
		// row, under a root EnemyPool.
		generator.enemies = Array.ConvertAll(Animals, Animal);
		// These caps add up to 33 animals: 2 + 3 + 2 + 2 + 4 + 8 + 4 + 4 + 4.
		generator.maxBear = 2;
		generator.maxSnake = 3;
		generator.maxWolf = 2;
		generator.maxOwl = 2;
		generator.maxFox = 4;
		generator.maxRabbit = 8;
		generator.maxPuma = 4;
		generator.maxGoat = 4;
		generator.maxChicken = 4;

		Transform hud = Obj("HUD").transform;
		game.currencyLabel = Label("Meat", hud);
		GameObject stamina = Obj("Stamina", hud);
		// Stamina carries both the UISlider, whose value Program's screen command prints, and the
		// KTSlider the controller holds.
		stamina.AddComponent<UISlider>();
		game.staminaSlider = stamina.AddComponent<KTSlider>();
		Button("Attack", hud, clicks.AttackClicked);
		Button("Pause", hud, clicks.PauseClicked);
		Button("Camera", hud, clicks.CameraClicked);
		GunHanddle gun = game.gunHandle = Obj("Gun", hud).AddComponent<GunHanddle>();
		// The only gun is an inactive Rifle. SwitchGun(0) activates it and shows the crosshair,
		// which starts hidden here.
		gun.guns = new[] { Obj("Rifle", gun.transform, false) };
		gun.crossHair = Sprite("CrossHair", hud, "CrossHair").gameObject;
		gun.crossHair.SetActive(false);
		// The shot passes the hunter and stops at an animal or the ground.
		gun.targetLayer = (1 << EnemyLayer) | (1 << TerrainLayer);

		RadarTarget radar = Obj("Radar").AddComponent<RadarTarget>();
		// The radar sits 100 units up, is given the player's transform as its target and starts
		// disabled.
		radar.transform.localPosition = new Vector3(0, 100, 0);
		radar.targetTransform = playerObject.transform;
		radar.enabled = false;
		game.radarSystem = radar;

		// Home and Restart appear under the same names on the pause, game-over and adventures
		// panels, all at x = 0. With more than one active, Program's click goes to whichever
		// Engine.All yields first.
		Transform pause = (game.pausePanel = Obj("PausePanel", null, false)).transform;
		Label("Title", pause, "Paused");
		Button("Resume", pause, clicks.ResumeClicked);
		Button("Home", pause, clicks.HomeClicked);
		Button("Restart", pause, clicks.RestartClicked);

		Transform over = (game.gameOverPanel = Obj("GameOverPanel", null, false)).transform;
		game.gameOverSpriteTransform = Sprite("GameOverSprite", over, "GameOver").transform;
		// The game-over title is a child of the sprite, so its path runs through GameOverSprite.
		game.gameOverLabel = Label("Title", game.gameOverSpriteTransform, "Game Over");
		Button("Home", over, clicks.HomeClicked);
		Button("Restart", over, clicks.RestartClicked);
		Button("Upgrades", over, clicks.UpgradesClicked);
		Button("MoreGames", over, clicks.MoreGamesPressed);
		// The hint under ExtraItems stays hidden, even with the game-over panel shown, until
		// ExtraItems is activated.
		game.gameOverExtraItems = Obj("ExtraItems", over, false);
		Label("Hint", game.gameOverExtraItems.transform, "Upgrade your stamina to hunt longer");

		game.messagePanel = Obj("MessagePanel", null, false);
		Label("Message", game.messagePanel.transform, "Hunt the animals before your stamina runs out");
		// The loading panel alone starts active, so it is on the screen from the hunt's first
		// frame.
		game.loadingPanel = Obj("LoadingPanel");
		Label("Loading", game.loadingPanel.transform, "Loading...");

		GameObject adventure = Obj("AdventuresPanel", null, false);
		AdventuresPanel panel = game.adventuresPanel = adventure.AddComponent<AdventuresPanel>();
		panel.titleLabel = Label("Title", adventure.transform);
		panel.headingLabel = Label("Heading", adventure.transform);
		panel.descriptionLabel = Label("Description", adventure.transform);
		panel.stars = new UISprite[3];
		// Three star sprites, Star_1 to Star_3, shared by the adventures panel's results.
		for (int s = 0; s < 3; s++) panel.stars[s] = Sprite("Star_" + (s + 1), adventure.transform, "Star");
		panel.restartButton = Button("Restart", adventure.transform, clicks.RestartClicked);
		panel.homeButton = Button("Home", adventure.transform, clicks.HomeClicked);
		panel.playButton = Button("AdventuresPlay", adventure.transform, clicks.AdventuresPlayClicked);
	}
}
