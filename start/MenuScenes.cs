// The menu scenes, built from code as the engine would load them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The main menu: the eye (EyeSphere with mainmenu_eye), the models, the menu object that holds
	/// MainMenuGUI with the IMGUI menus it opens (world select, control scheme, controls), the
	/// buttons on their own object, and the uGUI options menu with its rows made from prefabs.
	/// </summary>
	static void BuildMainMenu()
	{
		// The options menu built below is uGUI, and uGUI buttons receive pointer clicks only
		// through an EventSystem in the scene, so it is created first.
		new GameObject("EventSystem", typeof(EventSystem));

		GameObject eyeSphere = new GameObject("EyeSphere");
		// The eye sits under EyeSphere with its Animation, AudioSource and EyeFollowCurser; its
		// AudioSource is handed to MainMenuGUI further down, so the eye must exist before the menu
		// is set up.
		GameObject eye = MenuPart(eyeSphere.transform, "mainmenu_eye", typeof(Animation), typeof(AudioSource), typeof(EyeFollowCurser));
		// Clips are registered by name, so they can later be played as "eyeOpen" (1 s long) and
		// "eyeClose" (0.5 s long).
		AddMenuClip(eye.GetComponent<Animation>(), "eyeOpen", 1f);
		AddMenuClip(eye.GetComponent<Animation>(), "eyeClose", 0.5f);
		MenuPart(eye.transform, "Circle_003", typeof(Renderer));

		GameObject models = new GameObject("ModelContainer");
		GameObject model = MenuPart(models.transform, "Model", typeof(Animation), typeof(Renderer));
		// Assigning Animation.clip makes "idle" the default clip, the one a plain Play() starts,
		// instead of registering it under a name like the eye clips.
		model.GetComponent<Animation>().clip = MenuClip("idle", 2f);

		// All four menu components share this one object, so each GetComponent call below finds
		// its component here.
		GameObject menu = new GameObject("Menu", typeof(MainMenuGUI), typeof(WorldSelectMenu), typeof(ControlSchemeMenu), typeof(ControllerMenu));
		MainMenuGUI gui = menu.GetComponent<MainMenuGUI>();
		gui.eyeAudioSource = eye.GetComponent<AudioSource>();
		gui.openEyeSound = AudioClip.Create("eye open", 0.8f);
		gui.closeEyeSound = AudioClip.Create("eye close", 0.5f);
		gui.audioClips = new[] { AudioClip.Create("button 1", 0.2f), AudioClip.Create("button 2", 0.2f) };

		WorldSelectMenu worlds = menu.GetComponent<WorldSelectMenu>();
		worlds.titleTextStyle = new GUIStyle();
		worlds.buttonStyle = new GUIStyle();
		worlds.backStyle = new GUIStyle();

		ControlSchemeMenu scheme = menu.GetComponent<ControlSchemeMenu>();
		scheme.titleTextStyle = new GUIStyle();
		scheme.backStyle = new GUIStyle();
		scheme.indexFingerStyle = new GUIStyle();
		scheme.onscreenControllerStyle = new GUIStyle();
		scheme.descriptionStyle = new GUIStyle();
		scheme.orStyle = new GUIStyle();
		// Each chained assignment gives the 4x3 and 16x10 layouts the same rectangle, so both
		// screen shapes place the items alike; Rect is a struct, so each field holds its own copy.
		scheme.backRectangle4x3 = scheme.backRectangle16x10 = new Rect(8, 90, 10, 13);
		scheme.indexFingerRectangle4x3 = scheme.indexFingerRectangle16x10 = new Rect(30, 45, 25, 35);
		scheme.onscreenControllerRectangle4x3 = scheme.onscreenControllerRectangle16x10 = new Rect(70, 45, 25, 35);
		scheme.indexFingerDescriptionRectangle4x3 = scheme.indexFingerDescriptionRectangle16x10 = new Rect(30, 70, 30, 8);
		scheme.onscreenControllerDescriptionRectangle4x3 = scheme.onscreenControllerDescriptionRectangle16x10 = new Rect(70, 70, 30, 8);
		scheme.changeLaterDescriptionRectangle4x3 = scheme.changeLaterDescriptionRectangle16x10 = new Rect(50, 82, 60, 6);
		scheme.orRectangle4x3 = scheme.orRectangle16x10 = new Rect(50, 45, 8, 8);
		scheme.vignettingTexture4x3 = scheme.vignettingTexture16x10 = new Rect(50, 50, 100, 100);

		// ControllerMenu gets only styles and rectangles here; its link to the options menu is set
		// at the end of this method.
		ControllerMenu controls = menu.GetComponent<ControllerMenu>();
		controls.titleTextStyle = new GUIStyle();
		controls.backStyle = new GUIStyle();
		controls.backRectangle4x3 = controls.backRectangle16x10 = new Rect(8, 90, 10, 13);
		controls.controllerTexture4x3 = controls.controllerTexture16x10 = new Rect(50, 50, 70, 60);
		controls.vignettingTexture4x3 = controls.vignettingTexture16x10 = new Rect(50, 50, 100, 100);

		// The buttons live on an object of their own, apart from Menu, and only their style is
		// set.
		new GameObject("Buttons", typeof(MainMenuButtons)).GetComponent<MainMenuButtons>().buttonStyle = new GUIStyle();

		// The options menu is built after the menu components exist because it needs references to
		// both, and MainMenuGUI and ControllerMenu are then pointed back at it, so the three are
		// linked both ways.
		OptionsMenu options = BuildOptionsMenu();
		options.mainMenu = gui;
		options.controllerMenu = controls;
		gui.optionsMenu = options;
		controls.optionsMenu = options;
	}

	// The options menu: rows go under "Options Container/Options Fields", OK saves, Back does not.
	static OptionsMenu BuildOptionsMenu()
	{
		GameObject root = new GameObject("Options", typeof(RectTransform), typeof(Image));
		// The inner call makes "Options Container" with no components, and the outer one puts
		// "Options Fields" under it with a RectTransform, giving the path the rows go under.
		MenuPart(MenuPart(root.transform, "Options Container").transform, "Options Fields", typeof(RectTransform));
		Button ok = MenuPart(root.transform, "OKButton", typeof(Image), typeof(Button)).GetComponent<Button>();
		Button back = MenuPart(root.transform, "BackButton", typeof(Image), typeof(Button)).GetComponent<Button>();
		MenuPart(ok.transform, "Text", typeof(Text));
		MenuPart(back.transform, "Text", typeof(Text));
		OptionsMenu options = root.AddComponent<OptionsMenu>();
		options.fadeTime = 0.3f;
		// One prefab object is shared by the desktop and mobile fields, so both layouts use the
		// same row.
		options.optionsSettingPrefab = options.mobileOptionsSettingPrefab = OptionsSettingPrefab();
		options.optionsButtonPrefab = OptionsButtonPrefab();
		GameObject subText = Host.Prefab("SubText");
		// Sub-text rows nest their Text at SubText/Label/Text.
		MenuPart(MenuPart(subText.transform, "Label").transform, "Text", typeof(Text));
		options.subTextPrefab = options.mobileSubTextPrefab = subText;
		GameObject space = Host.Prefab("VerticalSpace");
		space.AddComponent<LayoutElement>();
		options.verticalSpacePrefab = space;
		// OK is wired to the saving event and Back to the plain return event, so only OK stores
		// the changes.
		ok.onClick.AddListener(options.MainMenuSaveEvent);
		back.onClick.AddListener(options.MainMenuEvent);
		return options;
	}

	// A row with a label and a value between arrows that step through the values.
	static GameObject OptionsSettingPrefab()
	{
		GameObject row = Host.Prefab("OptionsSetting");
		MenuPart(row.transform, "Label", typeof(Text));
		// ValueButton returns the ValueButton object, and its parent is "Value", so the Left and
		// Right arrows are placed beside the value under that same parent.
		Transform value = ValueButton(row).transform.parent;
		OptionsSetting setting = row.AddComponent<OptionsSetting>();
		// The setting keeps the arrows' Image components, and each Button is reached through its
		// Image's object when the listeners are added.
		setting.leftButton = MenuPart(value, "Left", typeof(Image), typeof(Button)).GetComponent<Image>();
		setting.rightButton = MenuPart(value, "Right", typeof(Image), typeof(Button)).GetComponent<Image>();
		setting.leftButton.GetComponent<Button>().onClick.AddListener(setting.MoveBackEvent);
		setting.rightButton.GetComponent<Button>().onClick.AddListener(setting.MoveForwardEvent);
		return row;
	}

	// A row with a label and a button (its event is set by OptionsMenu).
	static GameObject OptionsButtonPrefab()
	{
		GameObject row = Host.Prefab("OptionsButton");
		MenuPart(row.transform, "Label", typeof(Text));
		// The returned button is not kept, because OptionsMenu sets its click event later.
		ValueButton(row);
		row.AddComponent<OptionsButton>();
		return row;
	}

	/// <summary>
	/// Builds the chain row/Value/ValueButton/Text and returns the ValueButton object, whose parent
	/// is Value.
	/// </summary>
	static GameObject ValueButton(GameObject row)
	{
		GameObject button = MenuPart(MenuPart(row.transform, "Value").transform, "ValueButton", typeof(RectTransform), typeof(Button), typeof(FontSizeFromRectSize));
		// With the default centred anchors, sizeDelta is the rectangle's actual size, here 300 by
		// 60.
		button.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 60f);
		MenuPart(button.transform, "Text", typeof(Text));
		return button;
	}

	/// <summary>
	/// The end scene, on the level layout (LevelScene.cs): the sleepwalker walks from x = 0 to the bed at
	/// x = 5, where EndSceneGoalTrigger ends it; the player, moved by EndScenePlayerMovement, drops in
	/// at (-1, 0.5, -1) and jumps after her once she lies in bed; the lights then dim to night
	/// (EndSceneWinCamera). Back or Escape while it plays returns to the main menu (Credits3D).
	/// </summary>
	static void BuildCredits()
	{
		new GameObject("Credits", typeof(Credits3D));
		// The floor is centred at x = 3.5 and 10 wide, so it spans x from -1.5 to 8.5, covering
		// the spawn at -1, the start at 0 and the bed at 5; being 1 high and centred at y = -0.5,
		// its top is at y = 0.
		Make("Floor", null, new Vector3(3.5f, -0.5f, 0f), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 3f);
		Make("Directional light 1", null, new Vector3(0f, 10f, 0f), typeof(Light)).GetComponent<Light>().intensity = 0.8f;
		Make("Directional light 2", null, new Vector3(0f, 10f, 0f), typeof(Light)).GetComponent<Light>().intensity = 0.4f;
		Make("light_beam", null, new Vector3(5f, 3f, 0f), typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();

		// At y = 0.5 the walker starts half a unit above the floor top.
		Vector3 start = new Vector3(0f, 0.5f, 0f);
		BuildSleepwalker(start);

		GameObject bed = Make("Bed", null, new Vector3(5f, 0f, 0f), typeof(BoxCollider), typeof(EndSceneGoalTrigger));
		bed.GetComponent<BoxCollider>().isTrigger = true;
		// The collider keeps the default 1-unit box, and raising its centre by 0.5 makes it span y
		// from 0 to 1, from the floor top upward, around x = 5.
		bed.GetComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		Make("Spotlight", bed.transform, new Vector3(5f, 4f, 0f), typeof(Light));
		// WrapMode.Once plays the deforming clip a single time and then stops.
		AddClips(Make("BedModel05", bed.transform, bed.transform.position, typeof(Animation)).GetComponent<Animation>(), WrapMode.Once, 1f, "BedDeforming");
		Make("FallOnBedHead", bed.transform, new Vector3(5f, 1f, -1f));
		BedFrame(bed);

		Vector3 spawn = new Vector3(-1f, 0.5f, -1f);
		Make("PlayerSpawnpoint", null, spawn, typeof(PlayerSpawnpoint));
		GameObject player = Make("Player", null, spawn, typeof(SphereCollider), typeof(Rigidbody), typeof(PlayerState), typeof(PlayerAnimationHandler));
		player.tag = "Player";
		// Freezing rotation stops the sphere collider from rolling, so the player model stays
		// upright while it moves.
		player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		// 0.49 below the spawn puts the shadow at y = 0.01, just above the floor top.
		Make("Shadow", player.transform, spawn + Vector3.down * 0.49f);
		AddClips(Make("Model", player.transform, spawn, typeof(Animation)).GetComponent<Animation>(), WrapMode.Loop, 1f, "SubobFallLong", "SubobFallShort",
			"SubobLongIdle", "Subobidle4legs", "Subobwalk4legs");
		// This second call adds the one-shot clips to the same Animation and finds it by the child
		// name "Model", so it depends on the Model made just above.
		AddClips(player.transform.Find("Model").GetComponent<Animation>(), WrapMode.Once, 0.5f, "SubobLandLong", "SubobLandShort", "SubobLongIdleStart",
			"SubobSpawn", "Subobdropping", "SubobjumpIntoFace");
		EndScenePlayerMovement movement = player.AddComponent<EndScenePlayerMovement>();
		// A mask of 1 selects only layer 0, Default.
		movement.groundMask = 1;
		movement.rotationPrefab = MovementPlane();
		// Both physic materials are only named, so their friction values are whatever the
		// constructor gives.
		movement.noFriction = new PhysicMaterial("No Friction");
		movement.normalFriction = new PhysicMaterial("Normal Friction");
		EndScenePlayerSpawnController spawnController = player.AddComponent<EndScenePlayerSpawnController>();
		spawnController.spawnDuration = 1f;
		spawnController.bobHeadHeightOfset = 1.5f;
		spawnController.jumpHeight = 2f;
		spawnController.spawnSound = Make("Spawn Sound", player.transform, spawn, typeof(AudioSource)).GetComponent<AudioSource>();
		EndScenePlayerDespawnController despawn = player.AddComponent<EndScenePlayerDespawnController>();
		despawn.spawAniSpeed = 1f;
		despawn.jumpHeight = 2f;
		despawn.despawnSound = Make("Despawn Sound", player.transform, spawn, typeof(AudioSource)).GetComponent<AudioSource>();

		Vector3 offset = new Vector3(-6f, 5f, -6f);
		GameObject camera = Make("Main Camera", null, start + offset, typeof(Camera), typeof(AudioSource));
		camera.tag = "MainCamera";
		// The camera sits at start + offset = (-6, 5.5, -6), and looking along -offset = (6, -5,
		// 6) points it straight back at the walker's start.
		camera.transform.rotation = Quaternion.LookRotation(-offset);
		// orthographicSize is half the view height in world units and takes effect only when the
		// camera is orthographic.
		camera.GetComponent<Camera>().orthographicSize = 4.7f;
		// This must come after the rotation is set, since forward comes from it; the sky plane
		// lands 50 units ahead along the view.
		Make("NightSkyPlane", camera.transform, camera.transform.position + camera.transform.forward * 50f, typeof(Renderer)).GetComponent<Renderer>().material = NewMaterial();
		camera.AddComponent<EndSceneWinCamera>();
		Make("SceneFade", camera.transform, camera.transform.position, typeof(SceneFader)).GetComponent<SceneFader>().load = SceneFader.Load.Menu;

		BuildHUD();
	}

	/// <summary>
	/// SetParent with false keeps the new child's identity local transform, so it sits at its
	/// parent's origin; components are added in the order given.
	/// </summary>
	static GameObject MenuPart(Transform parent, string name, params Type[] components)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent, false);
		foreach (Type component in components)
		{
			child.AddComponent(component);
		}
		return child;
	}

	static AnimationClip MenuClip(string name, float length)
	{
		// Only the name and length are set, so the clip carries no curves.
		return new AnimationClip { name = name, length = length };
	}

	static void AddMenuClip(Animation animation, string name, float length)
	{
		// The clip is registered under its own name, so playing by that name finds it.
		animation.AddClip(MenuClip(name, length), name);
	}
}
