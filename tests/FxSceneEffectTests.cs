/*
 * Checks the scene components that act on their own each frame: the bed's light and glow, the win
 * camera's night fade, blob shadows, material animation, turning and following, animation offsets
 * with step sounds, and housekeeping. Each test builds its objects by hand and sets the world
 * state that the components read. It then advances the host by frames or by seconds and asserts
 * the resulting values. Each test ends by checking that no exception was raised.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene effects that run by themselves each frame, grouped by the scene part they belong to.
public class FxSceneEffectTests : GameTest
{
	/// <summary>
	/// Tags the new camera MainCamera so that lookups of the main camera by tag find it.
	/// </summary>
	static Camera MainCamera()
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		return cam.camera;
	}

	/// <summary>
	/// Creates a named object that carries a renderer with the given shared material, which is all
	/// the material components here work on.
	/// </summary>
	static Renderer Drawn(string name, Material material)
	{
		Renderer r = new GameObject(name).AddComponent<Renderer>();
		r.sharedMaterial = material;
		return r;
	}

	/// <summary>
	/// Each call makes a new material, so two renderers share one only where a test passes the same
	/// instance.
	/// </summary>
	static Material Mat(string name) { return new Material(Shader.Find(name)); }

	[Fact]
	public void TheBedLightsUpAsTheSleepwalkerNearsAndLampsFlicker()
	{
		// Ambient starts at 0.8, so the drop to 0 with the walker 2 away and to 0.4 with the
		// walker 4 away shows that the bed sets it from distance.
		RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f, 1f);
		GameObject walker = new GameObject("Sleepwalker");
		walker.tag = "Sleepwalker";
		walker.transform.position = new Vector3(2f, 0f, 0f);
		GameObject bed = new GameObject("Bed");
		bed.tag = "Bed";
		Light spot = new GameObject("Spotlight", typeof(Light)).light;
		bed.AddComponent<BedScript>().spotlight = spot;
		GlowEffect glow = new GameObject("Camera", typeof(GlowEffect)).GetComponent<GlowEffect>();
		glow.glowIntensity = 1f;
		// BedGlow sits on the GlowEffect's object and must raise glowIntensity from 1 to 3.4 with
		// the walker 2 away, then bring it back to 1 at 4 away.
		glow.gameObject.AddComponent<BedGlow>();
		Light lamp = new GameObject("Lamp", typeof(Light), typeof(Animation), typeof(Flicker)).light;
		Host.Frame();
		Assert.Equal(1.75f, spot.intensity, 3);
		Assert.Equal(60f, spot.spotAngle, 3);
		Assert.Equal(0f, RenderSettings.ambientLight.r, 3);
		Assert.Equal(3.4f, glow.glowIntensity, 3);

		walker.transform.position = new Vector3(4f, 3f, 0f);	// 4 away on the ground, 5 in space
		Host.Frame();
		// The drop from 1.75 to 0.875 fits 3.5 divided by the ground distance of 4; the spatial
		// distance of 5 would give 0.7 under the same rule.
		Assert.Equal(0.875f, spot.intensity, 3);
		Assert.Equal(0.4f, RenderSettings.ambientLight.r, 3);
		Assert.Equal(1f, glow.glowIntensity, 3);

		float[] seen = new float[10];
		// Ten frames of the Flicker lamp must all stay between 1.5 and 2 and show more than five
		// distinct values, so a constant or slowly drifting intensity fails.
		for (int i = 0; i < seen.Length; i++) { Host.Frame(); seen[i] = lamp.intensity; }
		Assert.All(seen, v => Assert.InRange(v, 1.5f, 2f));
		Assert.True(seen.Distinct().Count() > 5);
		Assert.Empty(Host.Exceptions);
	}

	// At the outro the win camera dims the scene to night, lights the bed's spotlight and beam.
	[Theory]
	[InlineData(typeof(WinCamera))]
	[InlineData(typeof(EndSceneWinCamera))]
	public void TheWinCameraTurnsTheSceneToNightAtTheOutro(Type winCamera)
	{
		// The world is in Playing first, and for five frames the spotlight must stay at 1; only
		// the switch to Outro starts the change.
		WorldState.SetState(WorldState.State.Playing);
		RenderSettings.ambientLight = Color.white;
		Light spot = new GameObject("Spotlight", typeof(Light)).light;
		Renderer beam = Drawn("light_beam", Mat("beam"));
		beam.sharedMaterial.SetColor("_TintColor", new Color(1f, 1f, 1f, 0f));
		Light sun = new GameObject("Directional light 1", typeof(Light)).light;
		new GameObject("Directional light 2", typeof(Light));
		GlobalLight global = new GameObject("Light", typeof(Light), typeof(GlobalLight)).GetComponent<GlobalLight>();
		Camera cam = MainCamera();
		Renderer sky = Drawn("NightSkyPlane", Mat("sky"));
		// The sky starts at alpha 0 and must reach alpha 1, and the beam's tint likewise starts at
		// alpha 0 and must reach 114/255.
		sky.sharedMaterial.color = new Color(0f, 0f, 0.2f, 0f);
		sky.transform.parent = cam.transform;
		cam.gameObject.AddComponent(winCamera);
		Host.Run(5);
		Assert.Equal(1f, spot.intensity);

		WorldState.SetState(WorldState.State.Outro);
		// One second into Outro the spotlight is part way up, between 2.5 and 3.5; by 2.1 seconds
		// it sits at 6.
		Host.RunSeconds(1f);
		Assert.InRange(spot.intensity, 2.5f, 3.5f);
		Host.RunSeconds(1.1f);
		Assert.Equal(6f, spot.intensity, 1);
		// The ambient red falls from white to between 19/255 and 0.09.
		Assert.InRange(RenderSettings.ambientLight.r, 19f / 255f, 0.09f);
		Assert.Equal(1f, sky.material.color.a, 1);
		Assert.Equal(114f / 255f, beam.material.GetColor("_TintColor").a, 1);
		// Both cameras share the fade but differ in the global light: WinCamera sets GlobalLight
		// to Night and keeps directional light 1 at 1, while EndSceneWinCamera leaves it Normal
		// and turns that light to 0.
		bool win = winCamera == typeof(WinCamera);
		Assert.Equal(win ? GlobalLight.LightState.Night : GlobalLight.LightState.Normal, global.State);
		Assert.Equal(win ? 1f : 0f, sun.intensity, 1);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BlobShadowLiesOnTheGroundFadesOffItAndTheWinHidesShadowAndInteractionZone()
	{
		WorldState.SetState(WorldState.State.Playing);
		MainCamera();
		// The ground box is 10 by 1 by 10 and centred at y -0.5, so its top lies at y 0 and it
		// spans x from -5 to 5; the box at y 1 sits above it.
		GameObject ground = new GameObject("Ground", typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		GameObject prefab = Host.Prefab("Shadow");
		// Host.Build fills the prefab with a Quad child carrying the shadow material; the test
		// later finds that renderer among the children of the caster's localShadow.
		Host.Build(() =>
		{
			GameObject quad = new GameObject("Quad");
			quad.transform.parent = prefab.transform;
			quad.AddComponent<Renderer>().sharedMaterial = Mat("shadow");
		});
		GameObject box = new GameObject("Box");
		box.transform.position = new Vector3(0f, 1f, 0f);
		BlobShadowCaster caster = box.AddComponent<BlobShadowCaster>();
		caster.shadow = prefab.transform;
		// -1 sets every bit of the layer mask, so the ground is hit whatever its layer.
		caster.layerMask = -1;
		caster.shadowOpacity = 1f;
		GUITexture zone = new GameObject("Zone", typeof(GUITexture), typeof(InteractionZone)).GetComponent<GUITexture>();
		Host.Frame();
		Renderer shadow = caster.localShadow.GetComponentInChildren<Renderer>();
		Assert.Equal(0f, caster.localShadow.position.y, 3);
		// At height 1 above the ground, the caster's opacity of 1 shows as 0.67 in the material's
		// _Opacity.
		Assert.Equal(0.67f, shadow.material.GetFloat("_Opacity"), 3);
		// The InteractionZone gives its GUI texture a 128 pixel square centred on its position.
		Assert.Equal(new Rect(-64, -64, 128, 128), zone.pixelInset);

		// At x 20 the box is past the ground's edge at 5, so nothing lies below it; 0.2 seconds
		// later the opacity is between 0.2 and 0.35 and the renderer is still on, so the shadow
		// fades rather than vanishing.
		box.transform.position = new Vector3(20f, 1f, 0f);
		Host.RunSeconds(0.2f);
		Assert.InRange(shadow.material.GetFloat("_Opacity"), 0.2f, 0.35f);
		Assert.True(shadow.enabled);

		// YouWin must hide the shadow renderer and shrink the zone to an empty rect within one
		// frame.
		WorldState.SetState(WorldState.State.YouWin);
		Host.Frame();
		Assert.False(shadow.enabled);
		Assert.Equal(new Rect(0, 0, 0, 0), zone.pixelInset);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MaterialsAnimateScrollCloneAndChange()
	{
		Camera cam = MainCamera();
		Material eye = Mat("eye");
		// CameraDanger is disabled but still holds the eye material; PortalBackgroundChanger must
		// put that same instance on the portal by the first frame.
		CameraDanger danger = cam.gameObject.AddComponent<CameraDanger>();
		danger.enabled = false;
		danger.backgroundEye = eye;
		Renderer plane = Drawn("Background", Mat("world"));
		plane.transform.parent = cam.transform;
		// SlideUV moves the main texture offset by 0.5 per second in x, and CloneWorldPlane's
		// renderer must show the same offset.
		plane.gameObject.AddComponent<SlideUV>().speed = new Vector2(0.5f, 0f);
		Renderer clone = Drawn("Clone", Mat("clone"));
		clone.gameObject.AddComponent<CloneWorldPlane>();
		Renderer portal = Drawn("Portal", Mat("portal"));
		portal.gameObject.AddComponent<PortalBackgroundChanger>();
		Renderer water = Drawn("Water", Mat("water"));
		MaterialAnimator animator = water.gameObject.AddComponent<MaterialAnimator>();
		animator.speed = 10f;
		// These are three scale-offset frames for _MainTex_ST. At speed 10 each lasts a tenth of a
		// second, so frame 0 shows on the second frame and frame 1 after a further 0.12 seconds.
		animator.vectorFrames = new[] { new Vector4(2, 2, 0, 0), new Vector4(1, 1, 0.5f, 0), new Vector4(1, 1, 0, 0.5f) };
		Material blend = Mat("blend");
		FloatSetup setup = new GameObject("Setup").AddComponent<FloatSetup>();
		setup.material = blend;
		setup.propertyName = "_Blend";
		setup.value = 0.5f;
		Material[] looks = { Mat("look0"), Mat("look1") };
		Renderer changing = Drawn("Changer", looks[0]);
		changing.gameObject.AddComponent<MaterialChanger>().materials = looks;

		// One frame is enough for the portal swap and the float setup; the animator's first frame
		// is checked one frame later.
		Host.Frame();
		Assert.Same(eye, portal.sharedMaterial);
		Assert.Equal(0.5f, blend.GetFloat("_Blend"));
		Host.Frame();
		Assert.Equal(animator.vectorFrames[0], water.material.GetVector("_MainTex_ST"));
		Host.RunSeconds(0.12f);
		Assert.Equal(animator.vectorFrames[1], water.material.GetVector("_MainTex_ST"));
		Host.RunSeconds(0.9f);
		// About one second of sliding has passed by here, which gives an offset near 0.5, checked
		// to one decimal place.
		Assert.Equal(0.5f, plane.material.mainTextureOffset.x, 1);
		Assert.Equal(plane.material.mainTextureOffset, clone.material.mainTextureOffset);

		// Key A steps the changer to the next material and draws its name in the GUI; a touch that
		// begins steps it again, wrapping from the second of the two materials back to the first.
		Press(KeyCode.A);
		Assert.Same(looks[1], changing.sharedMaterial);
		Assert.Contains(GUI.LastFrame, d => d.Text == "look1");
		Input.SetTouches(new Touch { phase = TouchPhase.Began });
		Host.Frame();
		Assert.Same(looks[0], changing.sharedMaterial);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ObjectsTurnFollowAndKeepTheirOffsets()
	{
		Camera cam = MainCamera();
		// The camera is tilted 30 degrees, so FaceCamera has a rotation other than identity to
		// match.
		cam.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(10f, 0f, 0f);
		GameObject looker = new GameObject("Looker");
		looker.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		LookAt look = looker.AddComponent<LookAt>();
		look.target = target.transform;
		// At 90 degrees per second the test expects the rotation 45 degrees from identity after
		// 0.5 seconds, and the forward axis on +x, the target's direction from the origin, after
		// 1.1 seconds.
		look.rotationSpeed = 90f;
		GameObject sign = new GameObject("Sign", typeof(FaceCamera));
		GameObject swan = new GameObject("Swan");
		swan.transform.position = new Vector3(1f, 2f, 3f);
		SwanshipAnimationOffset offset = swan.AddComponent<SwanshipAnimationOffset>();
		GameObject player = new GameObject("Player");
		// The player stands at viewport point (0.25, 0.75), ten units in front;
		// FollowPlayerScreenPosition must move the zone's transform to that viewport point with z
		// 0.
		player.transform.position = cam.ViewportToWorldPoint(new Vector3(0.25f, 0.75f, 10f));
		GameObject zone = new GameObject("Zone", typeof(GUITexture), typeof(FollowPlayerScreenPosition));

		Host.RunSeconds(0.5f);
		Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, looker.transform.rotation), 0);
		Assert.InRange(Quaternion.Angle(cam.transform.rotation, sign.transform.rotation), 0f, 0.1f);
		Assert.True(Vector3.Distance(new Vector3(0.25f, 0.75f, 0f), zone.transform.position) < 0.001f);
		// The offset is added to the swan's starting position (1, 2, 3) and not to its current
		// one, so after many frames the swan sits at exactly (1, 3, 3).
		offset.offset = new Vector3(0f, 1f, 0f);
		Host.RunSeconds(0.6f);
		Assert.Equal(1f, looker.transform.forward.x, 3);
		Assert.Equal(new Vector3(1f, 3f, 3f), swan.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	// A walk cycle started at a random point keeps playing, and the step event AnimationTrigger adds
	// plays a step sound through AnimationEvents.
	[Fact]
	public void AnimationsStartOffsetKeepPlayingAndTriggerStepSounds()
	{
		GameObject bob = new GameObject("Bob", typeof(Animation), typeof(AudioSource));
		AnimationClip walk = new AnimationClip { name = "walk", length = 1f, frameRate = 30f };
		bob.animation.AddClip(walk, "walk");
		bob.animation.clip = walk;
		AnimationTrigger trigger = bob.AddComponent<AnimationTrigger>();
		trigger.targetAnimationClip = "walk";
		// The walk clip lasts 1 second at 30 frames per second, so trigger frame 15 falls half a
		// second in; its event calls PlayStepSound, which must set the step clip on the audio
		// source.
		trigger.triggerFrames = new[] { 15 };
		trigger.targetFunctionName = "PlayStepSound";
		bob.AddComponent<AnimationEvents>().steps = new[] { AudioClip.Create("step", 0.1f) };
		bob.AddComponent<AnimationOffset>();
		Host.Frame();
		// AnimationOffset starts the walk at some time within the clip's one-second length.
		Assert.InRange(bob.animation["walk"].time, 0f, 1f);

		// 1.1 seconds covers more than a full cycle from any starting point, so the frame-15 event
		// has fired at least once.
		Host.RunSeconds(1.1f);
		Assert.Equal("step", bob.audio.clip.name);
		int playing = 0;	// frames of two seconds in which the walk plays (it is replayed when it ends)
		for (int i = 0; i < 120; i++) { Host.Frame(); if (bob.animation.IsPlaying("walk")) playing++; }
		// More than 110 of 120 frames leaves room for only a few frames of gap at each loop end.
		Assert.True(playing > 110);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HousekeepingCollectsGarbageReloadsALostPlayerAndAppliesQuality()
	{
		string level = SceneManager.Levels[0].Scene;
		Load(level);
		new GameObject("GC", typeof(GarbageCollectionManager));
		int collections = GC.CollectionCount(2);
		// GarbageCollectionManager must bring about at least two generation-2 collections within
		// 61 frames.
		Host.Run(61);
		Assert.True(GC.CollectionCount(2) >= collections + 2);

		GameObject player = new GameObject("Player", typeof(PlayerSanityCheck));
		// A player 60 units below the origin fails the sanity check: within two frames it must be
		// destroyed and the same level loaded again.
		player.transform.position = new Vector3(0f, -60f, 0f);
		Host.Run(2);
		Assert.False(player);
		Assert.Equal(level, Application.loadedLevelName);

		GameObject cam = new GameObject("Main Camera", typeof(Bloom), typeof(ColorCorrectionCurves), typeof(Vignetting));
		GameObject vignette = new GameObject("Vignette");
		vignette.transform.parent = cam.transform;
		QualityManager.Instance.ToogleAllFilters(true);
		// With all filters on, FullscreenEffects enables the camera's effects as soon as it is
		// added and leaves the Vignette child inactive.
		FullscreenEffects effects = cam.AddComponent<FullscreenEffects>();
		Assert.True(cam.GetComponent<Bloom>().enabled);
		Assert.True(cam.GetComponent<Vignetting>().enabled);
		Assert.False(vignette.activeSelf);

		QualityManager.Instance.ToogleAllFilters(false);
		effects.Refresh();
		QualityManager.Instance.SaveSettings();
		Host.Frame();
		Assert.False(cam.GetComponent<Bloom>().enabled);
		Assert.False(cam.GetComponent<ColorCorrectionCurves>().enabled);
		Assert.True(vignette.activeSelf);
		// Refresh with filters off disables the effects and activates the Vignette child.
		// SaveSettings stores false under ImageEffects, and because GetBool defaults to true here,
		// the check fails unless that false was written.
		Assert.False(PersistenceManager.Configuration.GetBool("ImageEffects", true));
		Assert.Empty(Host.Exceptions);
	}
}
