// One test a job of the game, through the levels as the start builds them, frame by frame with a player's input.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	// A new start of the player: its scene, its input and the scripts' static state are fresh.
	static void Start (string level)
	{
		// The private static flag is cleared by reflection because it outlives the scene, so a
		// test run after one that reached hell would otherwise start in hell.
		typeof (HellManager).GetField ("hell", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		Engine.scene.Clear ();
		Input.mouseX = 0;
		// A fixed seed makes the random level layout the same on each run, so the counts and
		// positions asserted below repeat.
		Random.seed = 4;
		Levels.Register ();
		Engine.Load (level);
		// One frame runs before any assertion, so every test begins after the level's first frame.
		Run (1);
	}

	static void Run (int frames, params KeyCode[] keys)
	{
		// Each call replaces the held keys with a new set, so keys count only for these frames;
		// Input.mouseX is not touched and stays until a test resets it.
		Input.keys = new HashSet<KeyCode> (keys);
		for (int i = 0; i < frames; i++)
			Engine.Frame ();
	}

	static T Find<T> () where T : Component
	{
		// The first component of type T in scene order; First throws if no object in the scene has
		// one.
		return Engine.scene.Select (o => o.GetComponent<T> ()).First (c => c != null);
	}

	static GameObject[] Named (string name)
	{
		return Engine.scene.Where (o => o.name == name).ToArray ();
	}

	// Clears what stands within 12 of the avatar's start, as its Start does within 2, and puts it back there at rest.
	static Avatar Open ()
	{
		Avatar avatar = Find<Avatar> ();
		// The avatar and the hell zone are spared; the ten frames let the moved avatar settle
		// before a test measures from it.
		foreach (Collider c in Physics.OverlapSphere (Vector3.zero, 12))
			if (c.gameObject.name != "HellZoney" && c.gameObject.name != "Avatar")
				Object.Destroy (c.gameObject);
		avatar.transform.position = Vector3.up;
		avatar.rigidbody.velocity = Vector3.zero;
		Run (10);
		return avatar;
	}

	// The level's shooter number i, moved to a place and sent to hell for one shot; returns its bullet.
	static GameObject Fire (int i, Vector3 position)
	{
		HellManager hellMan = Find<HellManager> ();
		BlockShooter shooter = hellMan.blockShooters [i];
		shooter.transform.position = position;
		// The timers are 0 while GoHell is called and 100 before the next frame runs, so the
		// result rests on when GoHell and the later frames read them.
		hellMan.timerMin = hellMan.timerMax = 0;
		shooter.GoHell ();
		hellMan.timerMin = hellMan.timerMax = 100;
		Run (1);
		// LastOrDefault gives null when no bullet was spawned, which the hold-fire test checks
		// for.
		return Named ("spawnedBullet").LastOrDefault ();
	}

	[Fact]
	public void IntroFadesInAndAKeyLoadsMainKeepingTheMusicUntilItFadesOut ()
	{
		Start ("intro");
		// GUI.draws holds the last frame's draws as "name (x, y, width, height)" on the 800 by 600
		// screen.
		Assert.Equal (new[] { "IntroPicture (0, 0, 800, 600)" }, GUI.draws);
		AudioSource music = Find<PersistentJukebox> ().audio;
		Run (49);
		// After 50 frames in all (1 in Start plus 49), the music volume must be 0.5 to three
		// decimals.
		Assert.Equal (0.5f, music.volume, 3);
		Run (60);
		Run (1, KeyCode.Return);
		Assert.Equal (new[] { "LoadingPicture (0, 0, 800, 600)" }, GUI.draws);
		// The music object from the intro must still exist after main has loaded.
		Assert.True (music && Find<HellManager> ());
		Run (60);
		// A destroyed object converts to false, so this checks the music is gone 60 frames after
		// the load.
		Assert.False (music);
	}

	[Fact]
	public void MainFillsTheArenaAndClearsAroundShootersAndAvatar ()
	{
		Start ("main");
		Assert.Equal (50, Find<HellManager> ().blockShooters.Count);
		Assert.Equal (new[] { 50, 10, 7, 100, 2 }, new[] { "BlockShooter", "Medkit", "AmmoBox", "Pulverisator", "WallPulverisator" }.Select (n => Named (n + "(Clone)").Length));
		GameObject[] tiles = Named ("Tile(Clone)");
		// A range and not a count, as the tile count comes from random placement.
		Assert.InRange (tiles.Length, 400, 520);
		Assert.All (tiles, t => Assert.True (Mathf.Abs (t.transform.position.x) <= 150 && Mathf.Abs (t.transform.position.z) <= 150));
		// No tile may stand within 2 of the avatar's start at (0, 1, 0), nor within 1 of any
		// shooter below.
		Assert.DoesNotContain (Physics.OverlapSphere (new Vector3 (0, 1, 0), 2), c => c.gameObject.name == "Tile(Clone)");
		Assert.All (Named ("BlockShooter(Clone)"), s => Assert.DoesNotContain (Physics.OverlapSphere (s.transform.position, 1), c => c.gameObject.name == "Tile(Clone)"));
		Assert.False (Screen.showCursor);
	}

	[Fact]
	public void PulverisatorsScatterDebrisInTheArenaAndOnTheWalls ()
	{
		Start ("main");
		GameObject[] debris = Named ("Lol");
		Assert.Contains (debris, d => d.transform.position.magnitude > 30);
		// Debris beyond 30 from the origin stands for the walls; near debris must be at least 7
		// wide and square in x and z.
		Assert.Contains (debris, d => d.transform.position.magnitude < 21 && d.transform.localScale.x >= 7 && d.transform.localScale.x == d.transform.localScale.z);
	}

	[Fact]
	public void PeaceTurnsToAHarderHellWithItsMusicThatEndsAfterTenSeconds ()
	{
		Start ("main");
		HellManager hellMan = Find<HellManager> ();
		Assert.Same (hellMan.PeacefulLoop [1], hellMan.musicPlayerLoop.clip);
		// The loop is scheduled 16 after the peaceful music.
		Assert.Equal (hellMan.musicPlayerPeaceful.scheduled + 16, hellMan.musicPlayerLoop.scheduled);
		// Waits at most 1000 frames for hell so the test ends even if hell never comes.
		for (int i = 0; i < 1000 && !HellManager.Hell; i++)
			Run (1);
		Assert.True (HellManager.Hell);
		Assert.Equal (2, hellMan.hellWave);
		Assert.Same (hellMan.HellLoop [1], hellMan.musicPlayerHell.clip);
		Assert.InRange (hellMan.musicPlayerHell.scheduled - Time.time, 0, 1.1);
		// The timers, shooting velocity and delay asserted for wave 2.
		Assert.Equal (new[] { 8f, 40f, 28f, 16f }, new[] { hellMan.timerMin, hellMan.timerMax, hellMan.shootingVelocity, hellMan.hellMaxDelay });
		Assert.All (hellMan.blockShooters, s => Assert.True (s.hell));
		Run (25);
		Assert.True (hellMan.hellMaterial.color.r > 0.3f);
		Run (480);
		Assert.False (HellManager.Hell);
		Assert.All (hellMan.blockShooters, s => Assert.False (s.hell));
		Assert.Equal (0, hellMan.hellMaterial.color.r);
	}

	[Fact]
	public void AShooterInHellFiresALitSoundingBulletThatHomesShrinksAndVanishes ()
	{
		Start ("main");
		Avatar avatar = Open ();
		GameObject bullet = Fire (0, avatar.transform.position + new Vector3 (0, 2, 10));
		float size = bullet.transform.localScale.x;
		Assert.Equal (LightType.Point, bullet.GetComponent<Light> ().type);
		Assert.True (bullet.audio.loop && bullet.audio.scheduled <= Time.time);
		Run (5);
		Assert.True (Vector3.Dot (bullet.rigidbody.velocity, (avatar.transform.position - bullet.transform.position).normalized) > 6.5f);
		// A drag of 50 holds the bullet nearly still, so it shrinks in place instead of reaching
		// the avatar.
		bullet.rigidbody.drag = 50;
		Run (270);
		Assert.True (bullet && bullet.transform.localScale.x < size / 2);
		Run (30);
		Assert.False (bullet);
	}

	[Fact]
	public void AShooterTooNearOrTooFarHoldsFire ()
	{
		Start ("main");
		Vector3 camera = Open ().transform.position;
		// The first shot is 1 from the avatar and the second 300 away; both must spawn no bullet.
		Assert.Null (Fire (0, camera + new Vector3 (0, 0, 1)));
		Assert.Null (Fire (1, camera + new Vector3 (0, 0, 300)));
	}

	[Fact]
	public void KeysPushJumpAndCrouchTheAvatarAndTheMouseTurnsIt ()
	{
		Start ("main");
		Avatar avatar = Open ();
		Vector3 start = avatar.transform.position;
		Run (20, KeyCode.W);
		Assert.True (avatar.transform.position.z - start.z > 1 && avatar.stepPlayer.volume > 0);
		Run (20);
		Assert.True (avatar.rigidbody.drag == 10 && avatar.rigidbody.velocity.magnitude < 0.5f);
		Input.mouseX = 10;
		Run (3);
		Input.mouseX = 0;
		// Three frames of mouseX 10 give 30 degrees of yaw, one degree per unit of mouseX each
		// frame.
		Assert.Equal (30, avatar.transform.eulerAngles.y, 1);
		float ground = avatar.transform.position.y;
		Run (1, KeyCode.Space);
		Run (2);
		Assert.True (avatar.transform.position.y > ground + 0.1f);
		Run (30);
		// Control is held two frames, then released; the next frame must restore full scale and
		// lift the avatar over 0.4.
		Run (2, KeyCode.LeftControl);
		Assert.Equal (new Vector3 (1, 0.5f, 1), avatar.transform.localScale);
		ground = avatar.transform.position.y;
		Run (1);
		Assert.Equal (Vector3.one, avatar.transform.localScale);
		Assert.True (avatar.transform.position.y > ground + 0.4f);
	}

	[Fact]
	public void AClickDestroysTheBulletUnderTheCrosshairAndBlastsTheOthers ()
	{
		Start ("main");
		Avatar avatar = Open ();
		Vector3 ahead = avatar.transform.position + new Vector3 (0, 0, 10);
		// The second bullet is 4 to the right of the target, so the blast should push it further
		// along positive x.
		GameObject target = Fire (0, ahead), other = Fire (1, ahead + new Vector3 (4, 0, 0));
		Run (1);
		float away = other.rigidbody.velocity.x;
		Run (1, KeyCode.Mouse0);
		Assert.False (target);
		// One round is spent on the click.
		Assert.Equal (4, avatar.ammo);
		Assert.Contains ("Flash (0, 0, 800, 600)", GUI.draws);
		Assert.Contains (avatar.audio.clip, avatar.ShootSound);
		Assert.Single (Named ("Explosion(Clone)"));
		Run (1);
		Assert.True (other.rigidbody.velocity.x - away > 0.5f);
	}

	[Fact]
	public void AClickWithNoAmmoDoesNothing ()
	{
		Start ("main");
		Avatar avatar = Open ();
		GameObject target = Fire (0, avatar.transform.position + new Vector3 (0, 0, 10));
		avatar.ammo = 0;
		Run (1, KeyCode.Mouse0);
		Assert.True (target);
		Assert.DoesNotContain ("Flash (0, 0, 800, 600)", GUI.draws);
	}

	[Fact]
	public void ABulletThatHitsKnocksStunsAndHurtsUntilTheAvatarStandsUp ()
	{
		Start ("main");
		Avatar avatar = Open ();
		GameObject bullet = Fire (0, avatar.transform.position + new Vector3 (0, 2, 8));
		// The test waits for the bullet to be gone, then one more frame so the hit has been
		// handled.
		while (bullet)
			Run (1);
		Run (1);
		Assert.InRange (avatar.health, 70, 99);
		Assert.Contains (avatar.audio.clip, avatar.Hurt);
		Assert.True (avatar.rigidbody.velocity.z < -0.5f && !avatar.mouseLook.enabled);
		Run (60);
		Assert.True (avatar.mouseLook.enabled);
	}

	[Fact]
	public void HealthBelowZeroEndsTheGameFadesTheSoundAndRestartsMain ()
	{
		Start ("main");
		Avatar avatar = Open ();
		avatar.health = 1;
		// The pinned bullet, held still by drag, is only there so its sound's fade can be checked
		// at game over.
		GameObject pinned = Fire (1, avatar.transform.position + new Vector3 (-6, 0, -6)), bullet = Fire (0, avatar.transform.position + new Vector3 (0, 2, 8));
		pinned.rigidbody.drag = 50;
		while (bullet)
			Run (1);
		Run (10);
		HellManager hellMan = Find<HellManager> ();
		Assert.True (hellMan.gameOver && hellMan.musicPlayerLoop.volume < 1 && pinned.audio.volume < 0.9f);
		Assert.Equal (new[] { "GameOverPicture (0, 0, 800, 600)", "\"You held until wave 1\" (400, 360, 512, 64)" }, GUI.draws.Skip (GUI.draws.Count - 2));
		Run (300);
		// After 300 frames main has been loaded again: the old avatar is destroyed and a new one
		// has full health.
		Assert.False (avatar);
		Assert.Equal (100, Find<Avatar> ().health);
	}

	[Fact]
	public void AmmoBoxesGiveAmmoAndMedkitsHealOnlyTheHurt ()
	{
		Start ("main");
		Avatar avatar = Open ();
		GameObject box = Named ("AmmoBox(Clone)") [0], kit = Named ("Medkit(Clone)") [0];
		box.transform.position = avatar.transform.position;
		Run (1);
		Assert.True (avatar.ammo == 10 && !box);
		kit.transform.position = avatar.transform.position;
		Run (1);
		// A kit touched at full health is kept but hidden; moving it 10 up lets it show again
		// before the hurt avatar takes it.
		Assert.True (kit && !kit.renderer.enabled && avatar.health == 100);
		kit.transform.position += new Vector3 (0, 10, 0);
		avatar.health = 50;
		Run (1);
		Assert.True (kit.renderer.enabled);
		kit.transform.position = avatar.transform.position;
		Run (1);
		Assert.True (avatar.health == 100 && !kit);
	}

	[Fact]
	public void TheScreenShowsCrosshairHealthAmmoAndWave ()
	{
		Start ("main");
		Avatar avatar = Find<Avatar> ();
		avatar.health = 50;
		avatar.ammo = 2;
		Run (1);
		// The order is crosshair, health bar, one icon per round 24 apart, then the wave.
		Assert.Equal (new[] { "Crosshair (392, 292, 16, 16)", "Health (16, 584, 384, 4)", "Ammo (16, 552, 16, 16)", "Ammo (40, 552, 16, 16)", "\"WAVE :1\" (592, 8, 256, 32)" }, GUI.draws);
	}

	[Fact]
	public void PickUpsSpinAndTheLightFollowsTheAvatar ()
	{
		Start ("main");
		Transform kit = Named ("Medkit(Clone)") [0].transform, avatar = Find<Avatar> ().transform;
		float turn = kit.eulerAngles.y;
		Run (10);
		// Ten frames must turn a pickup 18 degrees.
		Assert.Equal (turn + 18, kit.eulerAngles.y, 1);
		// The light must be at the avatar's x and z at height 20.
		Assert.Equal (new Vector3 (avatar.position.x, 20, avatar.position.z), Find<LinkScript> ().transform.position);
	}
}
