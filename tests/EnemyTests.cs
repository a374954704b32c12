// Patrol, noticing the player, attack, the enemy's death, shots and blasts.
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : LevelHost
{
	/// <summary>
	/// Start sets both fields before every test: the enemy built from the level's prefabs, and the
	/// SearchingPlayer under it, which the tests feed triggers and call CheckPlayer on.
	/// </summary>
	EnemyAI enemy;
	SearchingPlayer eyes;

	/// <summary>
	/// The level, prefabs and floor come first so that Enemy can be placed at enemyX with its
	/// patrol points; the closing Step runs one frame before any test acts.
	/// </summary>
	void Start(float enemyX, params float[] points)
	{
		BuildLevel("Scene3", -20);
		Prefabs();
		Floor();
		enemy = Enemy(enemyX, points);
		eyes = enemy.GetComponentInChildren<SearchingPlayer>();
		EngineLoop.Step();
	}

	/// <summary>Steps frames with the enemy on the floor.</summary>
	void Patrol(float seconds)
	{
		// Stands in for physics: each frame it reports a stay contact with the floor two units
		// below the enemy, with an upward normal. The check on enemy skips frames once it has been
		// destroyed, since a destroyed object converts to false.
		EngineLoop.Physics = () =>
		{
			if (!enemy) return;
			Vector3 at = enemy.transform.position;
			Collide(enemy, Floor(), new Vector2(at.x, at.y - 2), Vector2.up, "OnCollisionStay2D");
		};
		EngineLoop.Run(seconds);
		// Cleared after the run, so later plain Steps and Runs report no floor contact.
		EngineLoop.Physics = null;
	}

	/// <summary>The player stands at x, inside the enemy's field of reaction, playing that clip.</summary>
	void PlayerAt(float x, string clip = "Idle")
	{
		player.transform.position = new Vector3(x, 0, 0);
		// A null clip removes layer 0's entry from the animator's private playing map by
		// reflection, so no clip plays on that layer at all.
		if (clip != null) anim.Play(clip, 0);
		else ((System.Collections.IDictionary)typeof(Animator).GetField("playing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(anim)).Remove(0);
		Trigger(eyes, player);
	}

	[Fact]
	public void PatrolWalksThePointsWaitsAndTurns()
	{
		Start(0, 3, -3);
		// At 2 units a second, the walk from 0 to 3 takes about 1.5 s. After 1.3 s the enemy is
		// still walking, by 1.7 s it stands at the point, it waits there through the next 0.8 s,
		// and within another second it has left toward -3.
		enemy.pathPoints[1].turnAtPoint = -1;
		Patrol(1.3f);
		Assert.True(enemy.patrolling);
		Assert.Equal(2, enemy.rigidbody2D.velocity.x);
		Assert.Equal(1, enemy.GetComponent<Animator>().GetFloat("HM"));
		Patrol(0.4f);
		Assert.InRange(enemy.transform.position.x, 2.9f, 3.1f);
		Assert.Equal(0, enemy.rigidbody2D.velocity.x);
		Patrol(0.8f);
		Assert.InRange(enemy.transform.position.x, 2.9f, 3.1f);
		Patrol(1);
		Assert.True(enemy.transform.position.x < 2.8f);
		Assert.Equal(-1, enemy.transform.localScale.x);
		Patrol(2.5f);
		Assert.InRange(enemy.transform.position.x, -3.1f, -2.9f);
		Assert.Equal(-1, enemy.transform.localScale.x);
	}

	[Fact]
	public void PatrolStopsAtAnEdge()
	{
		Start(0, 10);
		Floor().transform.position = new Vector3(-498, -2.5f, 0);
		Patrol(2);
		// The floor ray (1, -1.3) meets the floor's top 1.54 ahead; the floor ends at 2.
		Assert.InRange(enemy.transform.position.x, 0.46f, 0.9f);
		Assert.Equal(0, enemy.rigidbody2D.velocity.x);
	}

	[Fact]
	public void PatrolJumpsOntoALowBox()
	{
		Start(0, 10);
		BoxCollider2D box = Make<BoxCollider2D>("Box");
		box.tag = "Boxes";
		// The box sits one unit ahead of the enemy. Within 0.25 s the enemy is expected to be
		// rising and playing its Jump sound.
		box.transform.position = new Vector3(1, -1, 0);
		Patrol(0.25f);
		Assert.True(enemy.rigidbody2D.velocity.y > 0);
		Assert.True(enemy.transform.Find("Model/Sounds/Jump").audio.isPlaying);
	}

	[Fact]
	public void SeeingThePlayerStopsAimsAndShoots()
	{
		Start(0, 0);
		// A short patrol first, so the enemy has had floor contact before the player appears.
		Patrol(0.1f);
		PlayerAt(4);
		Patrol(0.6f);
		Assert.True(eyes.seeingPlayer);
		Assert.False(enemy.patrolling);
		Assert.True(enemy.GetComponent<Animator>().GetBool("Aiming"));
		Assert.True(enemy.transform.Find("Model/Sounds/Huh").audio.isPlaying);
		// Once aiming, the enemy holds still: over the next 2 s its x must match to three decimal
		// places. Exactly one bullet is expected, moving right at 20 toward the player at 4.
		float x = enemy.transform.position.x;
		Patrol(2);
		Assert.Equal(x, enemy.transform.position.x, 3);
		Bullet bullet = Object.FindObjectsOfType<Bullet>().Single();
		Assert.Equal(20, bullet.rigidbody2D.velocity.x, 3);
		Assert.Equal(1, bullet.scale);
		Assert.NotNull(GameObject.Find("ShootFire"));
		Assert.True(enemy.audio.isPlaying);
	}

	/// <summary>
	/// Neither case is seen: one lies past the range and the other lies behind an enemy facing
	/// right.
	/// </summary>
	[Theory]
	[InlineData(15, false)]  // beyond rangeOfView
	[InlineData(-4, false)]  // behind the enemy
	public void SightNeedsRangeAndTheFieldOfView(float playerX, bool seen)
	{
		Start(0, 0);
		PlayerAt(playerX);
		// CheckPlayer is called directly, so the result waits on no frame.
		eyes.CheckPlayer();
		Assert.Equal(seen, eyes.seeingPlayer);
	}

	[Fact]
	public void AWallBetweenBlocksSightAndABoxIsReported()
	{
		Start(0, 0);
		BoxCollider2D wall = Make<BoxCollider2D>("Wall");
		wall.transform.position = new Vector3(2, 0, 0);
		// Layer 8 with the Boxes tag lets the wall at x 2 both block the line from the enemy at 0
		// to the player at 4 and be the object reported as seeingBox.
		wall.gameObject.layer = 8;
		wall.tag = "Boxes";
		PlayerAt(4);
		eyes.CheckPlayer();
		Assert.False(eyes.seeingPlayer);
		Assert.Equal(wall, eyes.seeingBox);
	}

	/// <summary>
	/// The player stands behind the enemy. Run is heard at 10 but not at 13, and Walk at 4.5 but
	/// not at 6, so each clip's hearing range lies between its two distances.
	/// </summary>
	[Theory]
	[InlineData("Run", 10, true)]
	[InlineData("Run", 13, false)]
	[InlineData("Walk", 4.5f, true)]
	[InlineData("Walk", 6, false)]
	[InlineData(null, 4.5f, false)]  // no clip on layer 0, as in a transition
	public void HearingGoesByThePlayersClip(string clip, float behind, bool heard)
	{
		Start(0, 0);
		PlayerAt(-behind, clip);
		eyes.CheckPlayer();
		Assert.False(eyes.seeingPlayer);
		Assert.Equal(heard, eyes.hearingPlayer);
	}

	[Fact]
	public void HearingTurnsThePatrolTowardThePlayer()
	{
		Start(0, 0);
		Patrol(0.1f);
		PlayerAt(-4, "Run");
		// A stay event is delivered on top of the enter event from PlayerAt. The enemy must then
		// face left (localScale.x -1) toward the player at -4 and stop patrolling.
		Trigger(eyes, player, "OnTriggerStay2D");
		Assert.True(eyes.hearingPlayer);
		Assert.Equal(-1, enemy.transform.localScale.x);
		Assert.False(enemy.patrolling);
	}

	[Fact]
	public void ABodyInSightRaisesTheAlarmOnce()
	{
		Start(0, 0);
		BoxCollider2D body = Make<BoxCollider2D>("Body");
		body.tag = "EnemyBody";
		body.transform.position = new Vector3(3, 0, 0);
		// The body at x 3 counts as a sighting once. After that first check it is untagged and
		// moved to layer 18, so the second check no longer sees it.
		Trigger(eyes, body);
		eyes.CheckPlayer();
		Assert.True(eyes.seeingPlayer);
		Assert.Equal("Untagged", body.tag);
		Assert.Equal(18, body.gameObject.layer);
		eyes.CheckPlayer();
		Assert.False(eyes.seeingPlayer);
	}

	[Fact]
	public void AFarPlayerIsApproachedAndACloseOneStruck()
	{
		Start(0, 0);
		// With strikePossibility 0, the close case in the middle must end in backing off; it is
		// set to 1 for the last part, where a strike is expected.
		enemy.strikePossibility = 0;
		Patrol(0.1f);
		PlayerAt(10);
		Patrol(2.1f);
		// Too far: the enemy runs to midway between its distances, (5.5 + 3) / 2 short of the
		// player, and shoots from there.
		Assert.InRange(enemy.transform.position.x, 10 - 4.25f - 0.1f, 10 - 4.25f + 0.1f);
		Patrol(2);
		Assert.NotEmpty(Object.FindObjectsOfType<Bullet>());

		// Too close and not striking, it backs off to the same distance.
		player.transform.position = new Vector3(enemy.transform.position.x + 2, 0, 0);
		// The player stands 2 ahead, closer than the lower distance of 3, so after 2 s the enemy
		// should again stand 4.25 short of it.
		Patrol(2);
		Assert.InRange(enemy.transform.position.x, player.transform.position.x - 4.25f - 0.1f, player.transform.position.x - 4.25f + 0.1f);

		enemy.strikePossibility = 1;
		player.transform.position = new Vector3(enemy.transform.position.x + 2, 0, 0);
		// Zeroing the player's velocity means the positive x velocity asserted below comes from
		// the strike rather than from earlier motion.
		player.rigidbody2D.velocity = Vector2.zero;
		Patrol(0.6f);
		Assert.Contains("Strike", enemy.GetComponent<Animator>().triggers);
		Assert.True(player.rigidbody2D.velocity.x > 0);
	}

	[Fact]
	public void RocketeerFiresRockets()
	{
		Start(0, 0);
		enemy.rocketeer = true;
		Patrol(0.1f);
		PlayerAt(4);
		Patrol(2.7f);
		Assert.NotNull(GameObject.Find("Rocket"));
		Assert.True(GameObject.Find("ShootFire").transform.localScale.y > 2);
	}

	[Fact]
	public void TheHidingSpotThePlayerLeftIsShotAndThePatrolResumes()
	{
		Start(0, 0);
		Patrol(0.1f);
		PlayerAt(4);
		Patrol(0.6f);
		Assert.False(enemy.patrolling);
		// The locker is placed at x 6 and stepped once before the enemy's trigger on it, after
		// which it must be recorded as enemy.hidence.
		Hidence locker = Locker(6);
		EngineLoop.Step();
		Trigger(locker, enemy);
		Assert.Equal(locker.gameObject, enemy.hidence);
		// The locker is marked in use, then the player leaves the enemy's sight and moves to -20.
		// One bullet is expected within 1.2 s, and after 6 more seconds the patrol resumes with
		// aiming off.
		locker.currentUsing = true;
		Trigger(eyes, player, "OnTriggerExit2D");
		player.transform.position = new Vector3(-20, 0, 0);
		Patrol(1.2f);
		Assert.Single(Object.FindObjectsOfType<Bullet>());
		Patrol(6);
		Assert.True(enemy.patrolling);
		Assert.False(enemy.GetComponent<Animator>().GetBool("Aiming"));
	}

	[Fact]
	public void DyingDropsTheRifleAndHelmAndLeavesTheRagdoll()
	{
		Start(0, 0);
		enemy.rifle = true;
		enemy.helm = true;
		Transform model = enemy.transform.Find("Model");
		Transform rifle = model.Find("Body/LeftHand/LeftHandBottom/Rifle");
		Transform helm = model.Find("Body/Head/Helm");
		// A helm takes the slow motion out of a silent kill.
		enemy.Die(3000, -1000, true);
		// Right after Die, the eyes are off, the collider is disabled, and the rifle and helm are
		// loose bodies with no parent. The model is unparented too, so it outlives the enemy
		// object.
		Assert.False(eyes.gameObject.activeSelf);
		Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(18, rifle.gameObject.layer);
		Assert.False(rifle.rigidbody2D.isKinematic);
		Assert.Null(rifle.parent);
		Assert.Null(helm.parent);
		Assert.False(enemy.helm);
		Assert.True(model.Find("Sounds/Punch").audio.isPlaying);
		Assert.Null(model.parent);
		Assert.Equal(1, Time.timeScale);
		// Destroy takes effect only at the end of a frame, so the enemy still converts to true
		// until this Step.
		EngineLoop.Step();
		Assert.False(enemy);
		Assert.True(model);
		Assert.Equal(20, model.Find("Body").gameObject.layer);
	}

	[Fact]
	public void ASilentKillWithoutAHelmBleedsInSlowMotion()
	{
		Start(0, 0);
		enemy.helm = false;
		Transform model = enemy.transform.Find("Model");
		enemy.Die(5000, -3000, true);
		// Without the helm, the same kind of kill drops the time scale to 0.39, shows the meat,
		// hides the head and spawns blood.
		Assert.Equal(0.39f, Time.timeScale, 3);
		Assert.True(model.Find("Body/Meat").renderer.enabled);
		Assert.False(model.Find("Head").renderer.enabled);
		Assert.NotNull(GameObject.Find("BloodFromStrike"));
		Assert.True(model.Find("Sounds/HeadExplode").audio.isPlaying);
	}

	[Fact]
	public void ABoxOnTheHeadKills()
	{
		Start(0, 0);
		BoxCollider2D box = Make<BoxCollider2D>("Box");
		box.tag = "Boxes";
		Transform body = enemy.transform.Find("Model/Body");
		// Both contacts push downward. At y 0.5 the enemy survives, while at y 1, level with the
		// head, it dies at the next Step.
		Collide(enemy, box, new Vector2(0, 0.5f), -Vector2.up);
		Assert.True(enemy);
		Collide(enemy, box, new Vector2(0, 1), -Vector2.up);
		EngineLoop.Step();
		Assert.False(enemy);
		// The camera shows the body, then returns to the player.
		Assert.Equal(body, follow.target);
		EngineLoop.Run(1.2f);
		Assert.Equal(player.transform, follow.target);
	}

	/// <summary>
	/// Clones the Bullet asset, sets its x and scale (-1 for a shot facing left), and steps one
	/// frame before any collision is reported.
	/// </summary>
	Bullet Fire(float x, float scale = 1)
	{
		Bullet bullet = ((GameObject)Object.Instantiate(Resources.Load("Bullet"))).GetComponent<Bullet>();
		bullet.transform.position = new Vector3(x, 0, 0);
		bullet.scale = scale;
		EngineLoop.Step();
		return bullet;
	}

	[Fact]
	public void BulletsKillThePlayerAndEnemiesAwayFromTheShooter()
	{
		Start(30, 30);
		// With the player at 0 and the bullet at -3, the shot comes from the left: the ragdoll
		// must fly right and the blood is mirrored (localScale.x < 0).
		player.transform.position = new Vector3(0, 0, 0);
		Bullet bullet = Fire(-3);
		Collide(bullet, player.GetComponent<BoxCollider2D>(), Vector2.zero, -Vector2.right);
		Assert.True(player.dead);
		Assert.True(ragDoll.body.rigidbody2D.velocity.x > 0);
		EngineLoop.Step();
		Assert.False(bullet);
		Assert.True(GameObject.Find("BloodFromBullet").transform.localScale.x < 0);

		// Shot from the right, facing left: the knock goes left.
		bullet = Fire(33, -1);
		Collide(bullet, enemy.GetComponent<BoxCollider2D>(), Vector2.zero, Vector2.right);
		EngineLoop.Step();
		Assert.False(enemy);
	}

	[Fact]
	public void BulletsOpenAnOccupiedHidingSpotPushTheDroneAndLooseGear()
	{
		Start(30, 30);
		Hidence spot = Make<Hidence>("Locker");
		BoxCollider2D door = Make<BoxCollider2D>("Door", spot.transform);
		door.tag = "Hidence";
		Make("Display", door.transform);
		EngineLoop.Step();
		// A bullet into the locker's Door, which has a Display child, kills the player, and the
		// locker must be open 0.4 s later.
		Collide(Fire(-5), door, Vector2.zero, Vector2.right);
		Assert.True(player.dead);
		EngineLoop.Run(0.4f);
		Assert.True(spot.opened);

		Rigidbody2D drone = Make<Rigidbody2D>("Drone", null, typeof(CircleCollider2D));
		drone.tag = "Robot";
		drone.mass = 0.01f;
		Collide(Fire(-5), drone.GetComponent<CircleCollider2D>(), Vector2.zero, Vector2.right);
		// With deltaTime at its 0.02 default, this is 7 / 0.01 * 0.02 = 14.
		Assert.Equal(7 / 0.01f * Time.deltaTime, drone.velocity.x, 2);

		Rigidbody2D helm = Make<Rigidbody2D>("Helm", null, typeof(CircleCollider2D));
		helm.gameObject.layer = 18;
		helm.transform.position = new Vector3(-10, 0, 0);
		Collide(Fire(-5), helm.GetComponent<CircleCollider2D>(), Vector2.zero, Vector2.right);
		// Gear on layer 18 at x -10 must be knocked left: -2000 * 0.02 = -40 at the default
		// deltaTime.
		Assert.Equal(-2000 * Time.deltaTime, helm.velocity.x, 2);
	}

	[Fact]
	public void RocketsExplodeAndExplosionsKillPushAndLeaveAMark()
	{
		Start(3, 3);
		player.transform.position = new Vector3(0, 0, 0);
		Rocket rocket = ((GameObject)Object.Instantiate(Resources.Load("Rocket"))).GetComponent<Rocket>();
		// An explosionModificator of 2 must show as a blast scaled 2 on every axis. The rocket
		// meets the floor contact at (1, -2), and the blast is expected at y 0.
		rocket.explosionModificator = 2;
		rocket.transform.position = new Vector3(1, -1, 0);
		Collide(rocket, Floor(), new Vector2(1, -2), Vector2.up);
		EngineLoop.Step();
		Assert.False(rocket);
		Explosion blast = GameObject.Find("Explosion").GetComponent<Explosion>();
		Assert.Equal(new Vector3(2, 2, 2), blast.transform.localScale);
		Assert.Equal(0, blast.transform.position.y, 3);
		Assert.False(blast.burnmark);

		Trigger(blast, player);
		Trigger(blast, enemy);
		Assert.True(player.dead);
		// The player at the blast's left and level with it is pushed left and up.
		Assert.True(ragDoll.body.rigidbody2D.velocity.y > 0);
		// Burnmark is sent only after burnmark is set. Exactly one of Burnmark1 to Burnmark3 must
		// exist, at y -2.5.
		blast.burnmark = true;
		blast.SendMessage("Burnmark");
		GameObject mark = Enumerable.Range(1, 3).Select(i => GameObject.Find("Burnmark" + i)).Single(g => g != null);
		Assert.Equal(-2.5f, mark.transform.position.y, 3);
		// The enemy killed by the blast trigger and the blast itself are both gone only after the
		// next Step.
		blast.SendMessage("DestroyExplosion");
		EngineLoop.Step();
		Assert.False(enemy);
		Assert.False(blast);
	}

	[Fact]
	public void BloodAndShootFireGrowThenVanish()
	{
		Start(3, 3);
		BloodFromBullet blood = ((GameObject)Object.Instantiate(Resources.Load("BloodFromBullet"))).GetComponent<BloodFromBullet>();
		ShootFire fire = ((GameObject)Object.Instantiate(Resources.Load("ShootFire"))).GetComponent<ShootFire>();
		// Both start at zero width. After 0.1 s the blood has full width 1 while the fire is still
		// between 0.1 and 1, and by 1.2 s both are destroyed.
		blood.transform.localScale = fire.transform.localScale = new Vector3(0, 1, 1);
		EngineLoop.Run(0.1f);
		Assert.Equal(1, blood.transform.localScale.x, 3);
		Assert.True(fire.transform.localScale.x > 0.1f && fire.transform.localScale.x < 1);
		EngineLoop.Run(1.1f);
		Assert.False(blood);
		Assert.False(fire);
	}

	[Fact]
	public void Level3ShootingEnemiesCrouchThenFireBursts()
	{
		Start(3, 3);
		Level3ShootingEnemies shooter = enemy.gameObject.AddComponent<Level3ShootingEnemies>();
		// With startTime 0.1, the shooter is crouched at 4 s with no bullets yet, is up by 5.2 s,
		// and has fired 3 to 5 bullets by 6.5 s.
		shooter.startTime = 0.1f;
		EngineLoop.Run(4);
		Assert.True(enemy.GetComponent<Animator>().GetBool("Crouch"));
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		EngineLoop.Run(1.2f);
		Assert.False(enemy.GetComponent<Animator>().GetBool("Crouch"));
		EngineLoop.Run(1.3f);
		Assert.InRange(Object.FindObjectsOfType<Bullet>().Length, 3, 5);
	}
}
