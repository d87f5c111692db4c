// The game's two levels, "intro" and "main", built as the Unity scenes hold them, with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each level is a static method that creates its objects straight into Engine.scene. Script fields
/// are set right after AddComponent and before any frame runs, so every script finds them in place
/// when Engine.Frame first calls its Start.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Needs to run before the first Engine.Load, which indexes Application.levels directly and so
	/// throws KeyNotFoundException for a name that isn't registered.
	/// </summary>
	public static void Register ()
	{
		Application.levels ["intro"] = Intro;
		Application.levels ["main"] = Hell;
	}

	static void Intro ()
	{
		GameObject jukebox = new GameObject ("PersistentJukebox");
		AudioSource music = jukebox.AddComponent<AudioSource> ();
		music.clip = Clip ("IntroMusic", 120);
		music.loop = true;
		music.volume = 0;
		music.Play ();
		IntroScript intro = new GameObject ("Intro").AddComponent<IntroScript> ();
		intro.intro = Picture ("IntroPicture", 800, 600);
		intro.loading = Picture ("LoadingPicture", 800, 600);
		intro.persistentJukebox = jukebox.AddComponent<PersistentJukebox> ();
	}

	static void Hell ()
	{
		Material hell = new Material { name = "Hell" }, ground = new Material { name = "HellGround" };
		// Rotating 90 degrees about x turns the box's local z extent of 10 into its world height,
		// so the floor spans 300 by 300 with its top face at y = -5 + 5 = 0.
		GameObject zone = Box ("HellZoney", new Vector3 (0, -5, 0), new Vector3 (300, 300, 10), ground);
		zone.transform.rotation = Quaternion.Euler (new Vector3 (90, 0, 0));
		HellManager hellMan = zone.AddComponent<HellManager> ();
		for (int i = 0; i < 4; i++) {
			// Worked for i = 1: the turn maps (0, 5, 19.5) to (19.5, 5, 0) and swings the 20-wide,
			// 1-thick wall to face x, so the four walls ring a square whose inner faces lie at
			// ±19, from y = 0 to 10.
			Quaternion turn = Quaternion.Euler (new Vector3 (0, 90 * i, 0));
			Box ("Wall", turn * new Vector3 (0, 5, 19.5f), new Vector3 (20, 10, 1), ground).transform.rotation = turn;
		}

		GameObject avatarObject = new GameObject ("Avatar");
		// With radius 1, the avatar's sphere starts resting on the floor's top face at y = 0. A
		// sphere collider with a rigidbody is what Physics.Step moves and pushes out of the floor
		// and walls.
		avatarObject.transform.position = new Vector3 (0, 1, 0);
		avatarObject.AddComponent<SphereCollider> ().radius = 1;
		avatarObject.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation;
		// GetComponent searches components in the order they were added, so this first AudioSource
		// is the one the audio property returns; the step loop gets its own one below.
		avatarObject.AddComponent<AudioSource> ();
		avatarObject.AddComponent<Camera> ();
		Avatar avatar = avatarObject.AddComponent<Avatar> ();
		avatar.hellMan = hellMan;
		avatar.mouseLook = avatarObject.AddComponent<MouseLook> ();
		// Engine.Prefab takes the object out of the scene, so it gets no frame calls or
		// collisions; Instantiate puts clones of it back in.
		avatar.explosion = Engine.Prefab (new GameObject ("Explosion"));
		avatar.crosshair = Picture ("Crosshair", 16, 16);
		avatar.flashTexture = Picture ("Flash", 1, 1);
		avatar.healthTexture = Picture ("Health", 1, 1);
		avatar.ammoTexture = Picture ("Ammo", 16, 16);
		avatar.ShootSound = Clips ("Shoot", 2, 1);
		avatar.AmmoBox = Clips ("AmmoBox", 1, 1);
		avatar.Medikit = Clips ("Medikit", 1, 1);
		avatar.Hurt = Clips ("Hurt", 2, 1);
		avatar.stepLoop = Clips ("Steps", 1, 2);
		avatar.stepPlayer = avatarObject.AddComponent<AudioSource> ();
		avatar.stepPlayer.loop = true;
		GameOverScript gameOver = avatarObject.AddComponent<GameOverScript> ();
		gameOver.gameOverTex = Picture ("GameOverPicture", 800, 600);
		gameOver.hellMan = hellMan;
		GameObject sun = new GameObject ("Sun");
		sun.AddComponent<Light> ();
		sun.AddComponent<LinkScript> ().avatar = avatarObject;

		hellMan.tile = Engine.Prefab (Box ("Tile", Vector3.zero, Vector3.one, hell));
		GameObject shooter = Engine.Prefab (new GameObject ("BlockShooter"));
		shooter.AddComponent<MeshRenderer> ().material = hell;
		BlockShooter blockShooter = shooter.AddComponent<BlockShooter> ();
		blockShooter.bulletShapes = new Mesh[] { new Mesh { name = "Sphere" } };
		blockShooter.bulletColliders = new string[] { "Sphere" };
		blockShooter.bulletMat = new Material { name = "Bullet" };
		blockShooter.bulletSound = Clip ("Bullet", 1);
		blockShooter.hellMan = hellMan;
		hellMan.shooter = shooter;
		hellMan.medkit = PickUp ("Medkit");
		// Clone copies components memberwise, so the avatar reference set here carries over to
		// each medkit cloned from this prefab.
		hellMan.medkit.AddComponent<Medkit> ().avatar = avatar;
		hellMan.ammo = PickUp ("AmmoBox");
		hellMan.ammo.AddComponent<AmmoBox> ();
		hellMan.pulverisator = Engine.Prefab (new GameObject ("Pulverisator"));
		hellMan.pulverisator.AddComponent<PulverisatorScript> ().tile = hellMan.tile;
		hellMan.wallPulverisator = Engine.Prefab (new GameObject ("WallPulverisator"));
		hellMan.wallPulverisator.AddComponent<WallPulverisator> ().tile = hellMan.tile;

		hellMan.HellLoop = Clips ("HellLoop", 12, 16);
		hellMan.PeacefulLoop = Clips ("PeacefulLoop", 2, 16);
		hellMan.musicPlayerPeaceful = zone.AddComponent<AudioSource> ();
		hellMan.musicPlayerHell = zone.AddComponent<AudioSource> ();
		hellMan.musicPlayerLoop = zone.AddComponent<AudioSource> ();
		// Only the loop and hell players repeat; the peaceful player keeps loop false.
		hellMan.musicPlayerLoop.loop = hellMan.musicPlayerHell.loop = true;
		hellMan.hellMaterial = hell;
		hellMan.hellGroundMaterial = ground;
		hellMan.blockShooters = new List<BlockShooter> ();
	}

	static GameObject Box (string name, Vector3 position, Vector3 scale, Material material)
	{
		GameObject box = new GameObject (name);
		box.transform.position = position;
		box.transform.localScale = scale;
		box.AddComponent<BoxCollider> ();
		box.AddComponent<MeshRenderer> ().material = material;
		return box;
	}

	static GameObject PickUp (string name)
	{
		// The trigger lets a moving sphere pass through and get OnTriggerEnter instead of being
		// pushed back.
		GameObject pickUp = Engine.Prefab (Box (name, Vector3.zero, Vector3.one, new Material { name = name }));
		pickUp.GetComponent<BoxCollider> ().isTrigger = true;
		pickUp.AddComponent<Rotate> ().speed = 90;
		return pickUp;
	}

	static Texture2D Picture (string name, int width, int height)
	{
		return new Texture2D (width, height) { name = name };
	}

	static AudioClip Clip (string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>
	/// Names are numbered from 0: Clips ("Shoot", 2, 1) gives Shoot0 and Shoot1, each 1 second
	/// long; a count of 0 gives an empty array.
	/// </summary>
	static AudioClip[] Clips (string name, int count, float length)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips [i] = Clip (name + i, length);
		return clips;
	}
}
