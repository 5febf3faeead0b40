// A level scene and the loading screen, built from code as the engine would load them. Every level has
// the same plain layout: a floor (top at y = 0) under whole cells x = -1..8, z = -1..1; the sleepwalker
// starts at (0, 0.5, 0) walking toward +x, the bed's goal trigger is the cell x = 5 (its solid frame x = 6), the player drops in
// at (-1, 0.5, -1). HARD levels add a key on the path (x = 2) and the door beside it (x = 3, z = 1).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildLoadingScreen()
	{
		// One object carries both the bar and the loader.
		GameObject loading = new GameObject("Loading", typeof(ProgressBar), typeof(LoadNextLevel));
		ProgressBar bar = loading.GetComponent<ProgressBar>();
		bar.loadFrame = new Texture2D(1, 1);
		bar.loadBar = new Texture2D(1, 1);
		// The bar uses 1×1 placeholder textures. The 4:3 layout gets a longer bar (60) than the
		// 16:10 one (50).
		bar.progressbar4x3 = new Rect(50f, 80f, 60f, 5f);
		bar.progressbar16x10 = new Rect(50f, 80f, 50f, 5f);
	}

	static void BuildLevel(SceneManager.Level level)
	{
		// A box 10 × 1 × 3 centred at (3.5, −0.5, 0) spans x −1.5 to 8.5, y −1 to 0 and z −1.5 to
		// 1.5, so its top at y = 0 lies under cells x −1 to 8 and z −1 to 1.
		Make("Floor", null, new Vector3(3.5f, -0.5f, 0f), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 3f);

		GameObject sun = Make("Directional light", null, new Vector3(0f, 10f, 0f), typeof(Light), typeof(GlobalLight));
		sun.transform.rotation = Quaternion.Euler(50f, 30f, 0f);

		// Half a unit above the floor top, the same as the entityHeight set on her movement.
		Vector3 start = new Vector3(0f, 0.5f, 0f);
		BuildSleepwalker(start);

		// The bed: GoalTrigger ends the level, EndSceneGoalTrigger is the one the sleepwalker's
		// animations listen to for the fall on the bed.
		GameObject bed = Make("Bed", null, new Vector3(5f, 0f, 0f), typeof(BoxCollider), typeof(GoalTrigger), typeof(EndSceneGoalTrigger), typeof(BedScript));
		bed.tag = "Bed";
		BoxCollider goal = bed.GetComponent<BoxCollider>();
		goal.isTrigger = true;
		// The trigger is a default unit box lifted by half a unit, so it fills the cell x 4.5 to
		// 5.5 from the floor (y 0) to y 1.
		goal.center = new Vector3(0f, 0.5f, 0f);
		// Make places children at world positions, so the spotlight sits four units above the bed.
		bed.GetComponent<BedScript>().spotlight = Make("Spotlight", bed.transform, new Vector3(5f, 4f, 0f), typeof(Light)).GetComponent<Light>();
		AddClips(Make("BedModel05", bed.transform, bed.transform.position, typeof(Animation)).GetComponent<Animation>(), WrapMode.Once, 1f, "BedDeforming");
		Make("FallOnBedHead", bed.transform, new Vector3(5f, 1f, -1f)); // beside the path, in line with the player's spawn
		BedFrame(bed);

		if (level.IsHard)
		{
			Make("Door", null, new Vector3(3f, 0.5f, 1f), typeof(BoxCollider), typeof(DoorOpener)).tag = "SolidObject";
			GameObject key = Make("Key", null, new Vector3(2f, 0.5f, 0f), typeof(BoxCollider), typeof(AudioSource));
			// The key is a trigger on her path at x = 2, and the door at x = 3, z = 1 stands
			// beside the path, tagged as a solid object.
			key.GetComponent<BoxCollider>().isTrigger = true;
			key.GetComponent<AudioSource>().clip = AudioClip.Create("Key", 0.5f);
			GameObject container = Make("Container", key.transform, key.transform.position);
			// The shadow sits 0.01 above the floor top.
			Make("Shadow", container.transform, new Vector3(2f, 0.01f, 0f), typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();
			Make("Model", container.transform, key.transform.position, typeof(Renderer));
			// Key is added after its Container, Shadow and Model children exist. AddComponent runs
			// Awake at once on an active object, so lookups done there find them.
			key.AddComponent<Key>();
		}

		BuildPlayer();

		// The main camera, after the player: SceneFader's Start then finds the FadeIn that
		// PlayerSpawnController's Start set, and starts the intro before the first Update.
		Vector3 offset = new Vector3(-6f, 5f, -6f);
		// The intro path runs from a node above the bed to a node above her start, each offset by
		// (−6, 5, −6).
		GameObject node1 = Make("CameraPathNode 1", null, bed.transform.position + offset, typeof(CameraPathNode));
		GameObject node2 = Make("CameraPathNode 2", null, start + offset, typeof(CameraPathNode));
		node1.GetComponent<CameraPathNode>().nextNode = node2.GetComponent<CameraPathNode>();
		GameObject camera = Make("Main Camera", null, node1.transform.position, typeof(Camera), typeof(AudioSource), typeof(Bloom), typeof(GlowEffect));
		camera.tag = "MainCamera";
		// The camera starts at the first node and looks back along the offset, down and diagonally
		// toward the path.
		camera.transform.rotation = Quaternion.LookRotation(-offset);
		camera.GetComponent<Camera>().orthographicSize = 4.7f;
		// The background is a child 50 units in front of the camera, so it follows the camera.
		Make("Background", camera.transform, camera.transform.position + camera.transform.forward * 50f, typeof(BackgroundScale));
		Make("Eye", camera.transform, camera.transform.position, typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();
		GameObject eyeBackground = Make("bg_eye_open", camera.transform, camera.transform.position);
		Make("Cube", eyeBackground.transform, camera.transform.position, typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();
		camera.AddComponent<OrtographicSize>();
		camera.AddComponent<CameraScript>();
		camera.AddComponent<CameraZoomPinch>();
		AutomaticCameraIntroMove intro = camera.AddComponent<AutomaticCameraIntroMove>();
		intro.node = node1.GetComponent<CameraPathNode>();
		intro.movementSpeed = 2f;
		intro.zoomSpeed = 1f;
		CameraDanger danger = camera.AddComponent<CameraDanger>();
		// The suspense clips play on the camera's own AudioSource.
		danger.suspenseSource = camera.GetComponent<AudioSource>();
		danger.suspense = AudioClip.Create("Suspense", 4f);
		danger.suspenceStop = AudioClip.Create("Suspense stop", 1f);
		camera.AddComponent<BedGlow>();
		Make("SceneFade", camera.transform, camera.transform.position, typeof(SceneFader));

		BuildHUD();

		// The music object also hosts FPSManager.
		GameObject music = Make("Music", null, Vector3.zero, typeof(AudioSource), typeof(WorldMusicPlayer), typeof(FPSManager));
		music.GetComponent<WorldMusicPlayer>().mainMusic = AudioClip.Create("Music", 60f);
		music.GetComponent<WorldMusicPlayer>().dangerSound = AudioClip.Create("Danger", 4f);
	}

	// The solid frame at the bed's head end, one cell past its trigger, against which she stops in bed.
	static void BedFrame(GameObject bed)
	{
		// The frame is a solid default unit box centred at (6, 0.5, 0), the cell just past the
		// goal trigger.
		Make("Frame", bed.transform, bed.transform.position + new Vector3(1f, 0.5f, 0f), typeof(BoxCollider));
	}

	static void BuildSleepwalker(Vector3 start)
	{
		// The sleepwalker: her first AudioSource snores; a small solid sphere at her feet stands on the floor,
		// a wider trigger box meets what she walks into before the sphere touches it.
		GameObject sleepwalker = Make("Sleepwalker", null, start, typeof(AudioSource), typeof(Rigidbody), typeof(SphereCollider), typeof(BoxCollider));
		sleepwalker.tag = "Sleepwalker";
		// She faces +x, the direction she walks.
		sleepwalker.transform.rotation = Quaternion.LookRotation(Vector3.right);
		sleepwalker.GetComponent<AudioSource>().clip = AudioClip.Create("Snore", 2f);
		// Frozen rotation keeps collisions from tipping her over.
		sleepwalker.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		SphereCollider feet = sleepwalker.GetComponent<SphereCollider>();
		feet.radius = 0.3f;
		// The sphere's bottom is at 0.5 − 0.2 − 0.3 = 0, exactly the floor top.
		feet.center = new Vector3(0f, -0.2f, 0f);
		BoxCollider sense = sleepwalker.GetComponent<BoxCollider>();
		sense.isTrigger = true;
		// The box reaches ±0.4 in each direction, ahead of the sphere's ±0.3, so it meets things
		// first.
		sense.size = Vector3.one * 0.8f;
		EndSceneEntityMovement movement = sleepwalker.AddComponent<EndSceneEntityMovement>();
		movement.entityHeight = 0.5f;
		movement.pausesOnRespawn = true;
		sleepwalker.AddComponent<EndSceneSleepwalkerState>();
		sleepwalker.AddComponent<SleepwalkerFootprints>();
		sleepwalker.AddComponent<FallController>();
		sleepwalker.AddComponent<EndSceneSleepwalkerAnimations>();
		// SoundScript's Awake adds its own AudioSource after the snore source, so the snore clip
		// remains on her first AudioSource.
		sleepwalker.AddComponent<SoundScript>().sounds = new[] { AudioClip.Create("Bump", 0.5f) };
		sleepwalker.AddComponent<SleepWalkerSnoreSound>();
		GameObject model = Make("Model", sleepwalker.transform, start);
		Animation bob = Make("bob-animated", model.transform, start, typeof(Animation)).GetComponent<Animation>();
		// Looping clips last 1 s and one-shot clips 1 s, except BobWakeUpFall at 2 s.
		AddClips(bob, WrapMode.Loop, 1f, "BobIdle", "BobWalk", "BobWakeUpFallRepeat");
		AddClips(bob, WrapMode.Once, 1f, "BobColliding", "BobFallOnBed", "BobWakeUpDog", "BobTrainStopLeft", "BobTrainStopRight",
			"BobTrainHitLeft", "BobTrainHitRight", "BobRespawnLand01", "BobRespawnFall01");
		AddClips(bob, WrapMode.Once, 2f, "BobWakeUpFall");
		// The name must be SleepwalkerSpawnpoint for the respawn to find it; it copies her start
		// pose, facing +x.
		Make("SleepwalkerSpawnpoint", null, start, typeof(SleepwalkerSpawnpoint)).transform.rotation = Quaternion.LookRotation(Vector3.right);
	}

	// The plane under the player that the pointer ray hits (the player's movement puts it on layer 27).
	static Transform MovementPlane()
	{
		GameObject plane = Host.Prefab("Movement Plane");
		BoxCollider planeCollider = plane.AddComponent<BoxCollider>();
		planeCollider.isTrigger = true;
		// A flat trigger 200 × 200 and 0.01 thick.
		planeCollider.size = new Vector3(200f, 0.01f, 200f);
		return plane.transform;
	}

	static void BuildPlayer()
	{
		// The corner cell at x −1, z −1, off her path.
		Vector3 spawn = new Vector3(-1f, 0.5f, -1f);
		Make("PlayerSpawnpoint", null, spawn, typeof(PlayerSpawnpoint));
		GameObject player = Make("Player", null, spawn, typeof(SphereCollider), typeof(Rigidbody));
		player.tag = "Player";
		Rigidbody body = player.GetComponent<Rigidbody>();
		body.useGravity = false; // PlayerGravityHandler pulls it
		body.constraints = RigidbodyConstraints.FreezeRotation;
		// 0.49 below the player's centre puts the shadow at y 0.01, just above the floor.
		Make("Shadow", player.transform, spawn + Vector3.down * 0.49f);
		AddClips(Make("Model", player.transform, spawn, typeof(Animation)).GetComponent<Animation>(), WrapMode.Loop, 1f, "SubobFallLong", "SubobFallShort",
			"SubobLongIdle", "Subobidle2legsApple", "Subobidle2legsFish", "Subobidle4legs", "Subobwalk2legsApple", "Subobwalk2legsFish", "Subobwalk4legs");
		// Transform.Find looks only at direct children, so it returns the player's own Model and
		// not Leash/Model.
		AddClips(player.transform.Find("Model").GetComponent<Animation>(), WrapMode.Once, 0.5f, "SubobLandLong", "SubobLandShort", "SubobLongIdleStart",
			"SubobSpawn", "Subobdropping", "SubobjumpIntoFace");
		GameObject leash = Make("Leash", player.transform, spawn);
		Make("Model", leash.transform, spawn, typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();
		Make("Particles", leash.transform, spawn, typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();
		GameObject spawnSound = Make("Spawn Sound", player.transform, spawn, typeof(AudioSource));
		spawnSound.GetComponent<AudioSource>().clip = AudioClip.Create("Spawn", 1f);
		GameObject despawnSound = Make("Despawn Sound", player.transform, spawn, typeof(AudioSource));
		despawnSound.GetComponent<AudioSource>().clip = AudioClip.Create("Despawn", 1f);

		player.AddComponent<PlayerState>();
		player.AddComponent<PlayerGravityHandler>();
		PlayerRaycastMovement movement = player.AddComponent<PlayerRaycastMovement>();
		// << binds tighter than |, so this is layer 0 plus the Solid Object layer. If Solid Object
		// were layer 8, the mask would be 1 | 256 = 257.
		movement.groundMask = 1 | 1 << LayerMask.NameToLayer("Solid Object");
		// A mask of 0 selects no layers.
		movement.deadzoneMask = 0;
		movement.rotationPrefab = MovementPlane();
		movement.noFriction = new PhysicMaterial("No Friction");
		movement.normalFriction = new PhysicMaterial("Normal Friction");
		player.AddComponent<PlayerInteraction>();
		player.AddComponent<PlayerAnimationHandler>();
		leash.AddComponent<PlayerLeash>();
		PlayerSpawnController spawnController = player.AddComponent<PlayerSpawnController>();
		spawnController.spawnDuration = 1f;
		spawnController.bobHeadHeightOfset = 1.5f;
		spawnController.jumpHeight = 2f;
		spawnController.spawnSound = spawnSound.GetComponent<AudioSource>();
		PlayerDespawnController despawn = player.AddComponent<PlayerDespawnController>();
		despawn.spawAniSpeed = 1f;
		despawn.jumpHeight = 2f;
		despawn.despawnSound = despawnSound.GetComponent<AudioSource>();
	}

	// The HUD (fast forward and pause), the in-game menu bar (pause, retry and next-level menus) and the
	// event system their buttons use.
	static void BuildHUD()
	{
		Make("EventSystem", null, Vector3.zero, typeof(EventSystem));
		// Screen centre in pixels, where the UI roots are placed.
		Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

		GameObject menuObject = Make("Ingame Menu", null, middle, typeof(RectTransform));
		GameObject bar = Make("Bar", menuObject.transform, new Vector3(middle.x, Screen.height * 0.6f, 0f), typeof(RectTransform), typeof(Image));
		GameObject available = Make("Available", bar.transform, bar.transform.position, typeof(RectTransform));
		Make("Space", available.transform, bar.transform.position, typeof(RectTransform));
		Make("Horizontal Layout", bar.transform, bar.transform.position, typeof(RectTransform));
		IngameMenu menu = menuObject.AddComponent<IngameMenu>();
		menu.nextLevelSound = AudioClip.Create("Next level", 1f);
		IngameControllerMenu controls = menuObject.AddComponent<IngameControllerMenu>();
		controls.backStyle = new GUIStyle();
		controls.controllerTexture = new Texture2D(1, 1);
		controls.vignettingTexture = new Texture2D(1, 1);
		MenuButton(available, "Retry Button", menu.Retry);
		MenuButton(available, "Main Menu Button", menu.MainMenu);
		MenuButton(available, "Next Level Button", menu.NextLevel);
		MenuButton(available, "Show Controls Button", controls.FadeIn);
		GameObject sound = Make("Sound Button", available.transform, bar.transform.position, typeof(RectTransform), typeof(Image), typeof(ToggleImage), typeof(Toggle));
		ToggleImage soundImage = OnOffImage(sound);
		sound.AddComponent<SoundButtonBinding>();
		// Each change updates both the menu's sound setting and the toggle's on or off sprite.
		sound.GetComponent<Toggle>().onValueChanged.AddListener(on => { menu.SoundEnabled = on; soundImage.On = on; });
		Make("Virtual Controller Button", available.transform, bar.transform.position, typeof(RectTransform), typeof(Image), typeof(Toggle), typeof(VirtualControllerBinding))
			.GetComponent<Toggle>().onValueChanged.AddListener(on => menu.VirtualControllerEnabled = on);
		// The menu bar starts hidden.
		bar.SetActive(false);

		GameObject hud = Make("HUD", null, middle, typeof(RectTransform));
		GameObject layout = Make("Android TV Layout", hud.transform, middle, typeof(RectTransform));
		GameObject fastForward = Make("FastForward", layout.transform, middle, typeof(RectTransform));
		ImageSwapper swapper = Make("FastForward Image", fastForward.transform, middle, typeof(RectTransform), typeof(Image), typeof(ImageSwapper)).GetComponent<ImageSwapper>();
		swapper.images = new[] { NewSprite(), NewSprite() };
		GameObject pauseImage = Make("Pause Button", layout.transform, middle, typeof(RectTransform), typeof(Image), typeof(ToggleImage));
		HUDController hudController = hud.AddComponent<HUDController>();
		hudController.defaultFastForwardImageSwapper = swapper;
		PauseButton pause = hud.AddComponent<PauseButton>();
		pause.standardPauseToggleImage = OnOffImage(pauseImage);
		pause.ingameMenu = menu;
		Button pauseButton = pauseImage.AddComponent<Button>();
		// Each click flips the pause state.
		pauseButton.onClick.AddListener(() => pause.IsPaused = !pause.IsPaused);
		JoinPointer(fastForward, hudController.FastForwardPointerDown, hudController.FastForwardPointerUp);
		JoinPointer(pauseImage, hudController.PauseButtonDownEvent, hudController.PauseButtonUpEvent);
		layout.SetActive(false);	// HUDController shows it while the level is played
	}

	/// <summary>
	/// Gives the toggle one placeholder sprite for each of its on and off states and returns it for
	/// wiring.
	/// </summary>
	static ToggleImage OnOffImage(GameObject button)
	{
		ToggleImage image = button.GetComponent<ToggleImage>();
		image.onSprites = new[] { NewSprite() };
		image.offSprites = new[] { NewSprite() };
		return image;
	}

	// An EventTrigger that calls down and up when the object is pressed and let go.
	static void JoinPointer(GameObject pressed, UnityAction down, UnityAction up)
	{
		EventTrigger trigger = pressed.AddComponent<EventTrigger>();
		foreach (EventTriggerType id in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp })
		{
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
			// action is declared inside the loop body, so each entry's lambda calls its own
			// delegate: down for PointerDown, up for PointerUp.
			UnityAction action = id == EventTriggerType.PointerDown ? down : up;
			entry.callback.AddListener(data => action());
			trigger.delegates.Add(entry);
		}
	}

	static void MenuButton(GameObject parent, string name, UnityAction action)
	{
		Make(name, parent.transform, parent.transform.position, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(action);
	}

	static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, and position is world space, so every position
		// passed to Make is a world position whatever the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.position = position;
		// Components are added in the order given, so their Awake methods run in that order.
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static void AddClips(Animation animation, WrapMode wrapMode, float length, params string[] names)
	{
		foreach (string name in names)
			animation.AddClip(new AnimationClip { name = name, length = length, wrapMode = wrapMode }, name);
	}

	static Material NewMaterial() { return new Material(Shader.Find("Diffuse")); }

	/// <summary>
	/// A sprite over a 1×1 texture with its pivot at the centre.
	/// </summary>
	static Sprite NewSprite() { return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)); }
}
