/*
 * Exercises each small enemy script against level1's player by building the enemy in code,
 * advancing simulated time with Run or Frames, and sending the messages that animation events
 * would send. Assertions read the player's health, the enemy's body velocity, its facing sign in
 * localScale.x and its animator parameters and triggers. Helper builders (Foe, Area, Zone, Bomb,
 * Bird, Shooter, Mine, Faller) wire up masks and child probes before the first frame, so the
 * script finds them when it starts. Destroyed objects are checked with Unity's overloaded null
 * comparison, which is true once an object has been destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;
using static UnityEngine.Host;

// The small enemies on level1's layout with its player, each built as its scene or prefab holds it;
// animation events are SendMessage calls.
public class EnemyTests : Stage
{
	/// <summary>
	/// The player from level1's layout, looked up once per test after the scene is loaded.
	/// </summary>
	readonly GameObject P;
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a freshly loaded
	/// level1.
	/// </summary>
	public EnemyTests()
	{
		Load("level1");
		P = Find("Player");
	}
	/// <summary>
	/// Read on every access, so each assertion sees the health left after the calls made so far.
	/// </summary>
	int Hp => P.GetComponent<HealthManager>().currentHealth;
	/// <summary>
	/// Bitmask holding the one named layer, as the scripts' mask fields expect.
	/// </summary>
	static int M(string layer) => LayerMask.GetMask(layer);
	static Rigidbody2D Rig(Component c) => c.GetComponent<Rigidbody2D>();
	static Animator Ani(Component c) => c.GetComponent<Animator>();
	static float X(Component c) => c.transform.position.x;
	static float X(GameObject g) => g.transform.position.x;
	/// <summary>
	/// Takes either a GameObject or a Component; anything else fails the cast. Only x and y are
	/// set, as a Vector2.
	/// </summary>
	static void At(Object o, float x, float y = 0) => (o as GameObject ?? ((Component)o).gameObject).transform.position = new Vector2(x, y);
	/// <summary>
	/// Adds an empty child under the component's object, used as a probe point such as Right or
	/// Bottom.
	/// </summary>
	static Transform Kid(Component c, string name, float x, float y) => Obj(name, c.transform, new Vector2(x, y)).transform;
	/// <summary>
	/// A trigger box on an optional layer, used for markers and hazard areas the scripts detect by
	/// layer.
	/// </summary>
	static GameObject Zone(string name, float x, float y, float w, float h, string layer = null)
	{
		var g = Obj(name, null, new Vector2(x, y), null, layer);
		Box(g, w, h, true);
		return g;
	}
	// An enemy's ground as the map importer makes it: the pivot at its left edge.
	static Transform Area(float x, float w, float y = -1)
	{
		var box = Box(Obj("Area", null, new Vector2(x, y)), w, 1, true);
		// With the pivot at the left edge, Area(-5, 30) covers x from -5 to 25 and Area(-5, 20)
		// covers -5 to 15, which later tests use as their bounds.
		box.offset = new Vector2(w / 2, 0);
		return box.transform;
	}
	// An enemy as its prefab holds it: tag and layer, body, box, animator, sound, health, and its script.
	static T Foe<T>(string name, float x, float y = 0, float size = 2) where T : Component
	{
		var g = Obj(name, null, new Vector2(x, y), "Enmitys", "Enmitys");
		Add<Rigidbody2D>(g).freezeRotation = true;
		Box(g, 1, size);
		Add<Animator>(g);
		Add<AudioSource>(g);
		var eh = Add<EnmitysHealth>(g);
		(eh.TotalHealth, eh.CurrentHealth, eh.minusHealth) = (300, 300, Popup);
		// The script is added after body, box, animator and health exist, so those are present
		// when it is attached.
		return Add<T>(g);
	}
	static GameObject Bomb()
	{
		// A template: the scripts clone it, so clones appear as "Bomb(Clone)".
		var b = Prefab(Obj("Bomb"));
		Add<Rigidbody2D>(b);
		Box(b, 0.5f, 0.5f, true);
		Add<Animator>(b);
		Add<Enmity5>(b);
		return b;
	}

	[Fact]
	public void Enmity1WalksPausesAtItsMarkerTurnsHitsInReachAndChases()
	{
		// Uses the walker placed in level1's scene, with that scene's own settings, rather than
		// one built here.
		var e = Find("Enemy").GetComponent<Enmity1>();
		Run(0.2f);
		// It first walks left at 5, then stands idle at its marker, then faces the other way and
		// walks at +5.
		Assert.Equal(-5, Rig(e).velocity.x);
		Run(1);
		Assert.Equal(0, Rig(e).velocity.x);
		Assert.True(Ani(e).GetBool("idlea"));
		Run(1);
		Assert.Equal(-1, e.transform.localScale.x);
		Assert.Equal(5, Rig(e).velocity.x);
		// 1.5 units ahead is inside its reach, so it stops and switches to attack 1.
		At(P, X(e) + 1.5f);
		Frames(2);
		Assert.Equal(1, Ani(e).GetInteger("Attacks"));
		Assert.Equal(0, Rig(e).velocity.x);
		// Damage is applied only by the animation-event message, not by the attack state itself.
		Send(e.gameObject, "HandleDame");
		Assert.Equal(995, Hp);
		At(P, 5);
		// The chained assignment sets Trase first and then UseChase, both true.
		e.UseChase = e.GetComponent<EnmitysHealth>().Trase = true;
		Frames(2);
		Assert.Equal(1, e.transform.localScale.x);
		Assert.True(Rig(e).velocity.x < 0);
		// A marker on layer EndPos2 two units behind it ends the chase, and it goes back to facing
		// -1 at speed 5.
		Zone("Chase End", X(e) - 2, -1, 0.2f, 0.2f, "EndPos2");
		Run(0.4f);
		Assert.Equal((-1, 5), (e.transform.localScale.x, Rig(e).velocity.x));
	}

	// A bird flies level (Y frozen) with a trigger body and rushes from its look-out point.
	static Enmity2 Bird(float x, float y = 0)
	{
		var b = Foe<Enmity2>("Bird", x, y, 1);
		b.tag = "Bird";
		b.GetComponent<BoxCollider2D>().isTrigger = true;
		// Y is frozen so the bird keeps its height; a bird at y 2 rushes over the player without
		// touching it.
		Rig(b).constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
		(b.turn, b.mask_player) = (b.transform, M("Player"));
		return b;
	}

	[Fact]
	public void Enmity2RushesNearThePlayerExplodesOnItOrVanishesAndBirdDeadThrowsItUp()
	{
		var b = Bird(10);
		// With the player far away it hovers; at 2 units away it rushes at -10.
		Frames(2);
		Assert.Equal(0, Rig(b).velocity.x);
		At(P, 8);
		Frames(2);
		Assert.Equal(-10, Rig(b).velocity.x);
		Run(0.2f);
		Assert.Equal(970, Hp);
		Assert.True(b.GetComponent<EnmitysHealth>().Isdead);
		// far (y 2) misses the player, dead is killed by message; the first bird exploded and
		// stays.
		var far = Bird(30, 2);
		var dead = Bird(50);
		At(P, 28);
		Frames(2);
		Send(dead.gameObject, "BirdDead");
		Frames();
		Assert.True(dead.transform.position.y > 0.2f);
		Run(2);
		// dead is gone within 2 seconds of BirdDead; far lasts longer and is gone after 3 more
		// seconds.
		Assert.True(dead == null && far != null);
		Run(3);
		Assert.True(far == null && b != null);
	}

	[Fact]
	public void Enmity3HopsTowardThePlayerBitesInReachDiesOnDeadGroundAndFrogDead()
	{
		var f = Foe<Enmity3>("Frog", 6, -0.5f, 1);
		// A second, circular trigger; both colliders are checked as disabled once frogDead runs.
		Add<CircleCollider2D>(f.gameObject).isTrigger = true;
		(f.Right, f.Bottom) = (Kid(f, "Right", 0.6f, 0), Kid(f, "Bottom", 0, -0.5f));
		(f.mask_ground, f.mask_pos, f.mask_player, f.mask_dead, f.mask_endpos) = (M("Ground"), M("Pos"), M("Player"), M("DeadGround"), M("End"));
		At(P, 3.5f);
		Run(0.8f);
		Assert.Equal(-1, f.transform.localScale.x);
		// Starting at y -0.5, a y above -0.4 shows it is in a hop while moving left toward the
		// player.
		Assert.True(Rig(f).velocity.x < 0 && f.transform.position.y > -0.4f);
		At(P, X(f) - 1.2f);
		Frames();
		Assert.True(Ani(f).GetBool("Attack"));
		Send(f.gameObject, "HandleAttack");
		Assert.Equal(995, Hp);
		// Putting the frog on a DeadGround zone kills it outright: health 0 and the Dead state.
		Zone("Pit", 40, -1, 2, 0.4f, "DeadGround");
		At(f, 40, -0.5f);
		Frames(2);
		var eh = f.GetComponent<EnmitysHealth>();
		Assert.True(eh.Isdead && eh.CurrentHealth == 0 && Ani(f).GetCurrentAnimatorStateInfo(0).IsName("Dead"));
		Send(f.gameObject, "frogDead");
		Assert.False(f.GetComponent<BoxCollider2D>().enabled || f.GetComponent<CircleCollider2D>().enabled);
		Run(0.2f);
		Assert.True(f.transform.position.y > 1);
		Run(2);
		Assert.True(f == null);
	}

	[Fact]
	public void Enmity4ChargesShootsDashesStopsAtItsEndAndHitsInReach()
	{
		var shot = Prefab(Obj("Shot"));
		// The shot prefab has three children and only the third gets a body; the test reads that
		// child's velocity in the clone.
		for (int i = 0; i < 3; i++) Obj("Part", shot.transform);
		Add<Rigidbody2D>(shot.transform.GetChild(2).gameObject);
		var e = Foe<Enmity4>("Charger", 20);
		(e.Right, e.Bottom, e.ground, e.Effect_1, e.Punchs) = (Kid(e, "Right", 0.6f, 0), Kid(e, "Bottom", 0.6f, -1), Area(-5, 30), shot, Clips("punch", 1));
		(e.mask_pos, e.mask_player, e.mask_endpos) = (M("Pos"), M("Player"), M("End"));
		// The player lies to its left, so it turns to -1 and runs faster than 4.
		Run(0.1f);
		Assert.Equal(-1, e.transform.localScale.x);
		Assert.True(Rig(e).velocity.x < -4);
		Run(1.5f);
		Assert.Equal(1, Ani(e).GetInteger("Attacks"));
		Assert.Equal(0, Rig(e).velocity.x);
		// Health goes to 970 and the shot's third child flies left at 50.
		Send(e.gameObject, "HandleAttack1");
		Assert.Equal(970, Hp);
		Assert.Equal(-50, Find("Shot(Clone)").transform.GetChild(2).GetComponent<Rigidbody2D>().velocity.x);
		Run(1);
		// Attack 3 is a dash at -25 until it meets an End marker 1.1 units ahead, which drops it
		// to attack 0 and a walk between -7 and -5.
		Assert.Equal(3, Ani(e).GetInteger("Attacks"));
		Assert.Equal(-25, Rig(e).velocity.x);
		Zone("End", X(e) - 1.1f, -1, 0.2f, 0.2f, "End");
		Frames(2);
		Assert.Equal(0, Ani(e).GetInteger("Attacks"));
		Assert.InRange(Rig(e).velocity.x, -7, -5);
		At(P, X(e) - 1.1f);
		Frames();
		Assert.Equal(2, Ani(e).GetInteger("Attacks"));
		// The two hits together take health from 970 to 925, 45 in all.
		Send(e.gameObject, "HandleAttack3");
		Send(e.gameObject, "HandleAttack2");
		Assert.Equal(925, Hp);

		// Its end during the wind-up stops the attack, and it chases again once past.
		At(P, X(e) + 12);
		Run(1.6f);
		Assert.Equal(1, Ani(e).GetInteger("Attacks"));
		// The End marker is placed at its Bottom probe so it is hit during the wind-up; destroying
		// it lets the charger chase rightward above 4.
		var end = Zone("End", e.Bottom.position.x, -1, 0.2f, 0.2f, "End");
		Frames(2);
		Object.Destroy(end);
		Frames(2);
		Assert.True(Rig(e).velocity.x > 4);
	}

	[Fact]
	public void Enmity6ThrownBombExplodesOnThePlayerOrVanishes()
	{
		var t = Add<Enmity6>(Obj("Thrower", null, new Vector2(6, 0)));
		t.boom = Bomb();
		Frames();
		// Thrown bombs are parented under an object named Temp, in throw order, which is how each
		// is found by child index.
		Send(t.gameObject, "Attack");
		var b = Find("Temp").transform.GetChild(0).gameObject;
		Assert.InRange(Rig(b.transform).velocity.x, -7, -5);
		// Putting the bomb on the player explodes it: 50 health lost and the Boom Explode state.
		At(b, X(P));
		Frames(2);
		Assert.Equal(950, Hp);
		Assert.True(Ani(b.transform).GetCurrentAnimatorStateInfo(0).IsName("Boom Explode"));
		At(P, 30);
		Send(t.gameObject, "Attack");
		var c = Find("Temp").transform.GetChild(1).gameObject;
		// A bomb that reaches no player is gone after 5.1 seconds; the exploded one is still
		// there.
		Run(5.1f);
		Assert.True(c == null && b != null);
	}

	static Enmity7 Shooter(float x)
	{
		var e = Foe<Enmity7>("Shooter", x);
		var bullet = Prefab(Obj("Bullet"));
		Add<Rigidbody2D>(bullet);
		(e.Right, e.Bottom, e.bullet) = (Kid(e, "Right", 0.6f, 0), Kid(e, "Bottom", 0.6f, -1), bullet);
		(e.mask_pos, e.mask_player, e.mask_endpos) = (M("Pos"), M("Player"), M("End"));
		return e;
	}

	[Fact]
	public void Enmity7StopsAndShootsWithinThreeAndChasesBeyond()
	{
		var e = Shooter(6);
		// Two units away it stops, faces -1 and attacks; at -3, nine units away, it stops
		// attacking and chases left faster than 4.
		At(P, 4);
		Frames(2);
		Assert.Equal(-1, e.transform.localScale.x);
		Assert.Equal(0, Rig(e).velocity.x);
		Assert.True(Ani(e).GetBool("Attack"));
		// The shot message takes 5 health and spawns a bullet moving left at 50.
		Send(e.gameObject, "Shooter");
		Assert.Equal(995, Hp);
		Assert.Equal(-50, Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x);
		At(P, -3);
		Frames(2);
		Assert.True(Rig(e).velocity.x < -4);
		Assert.False(Ani(e).GetBool("Attack"));
	}

	// The walker and the shooter leave a player with no health alone, as the other enemies do.
	[Fact]
	public void EnemiesInReachDoNotAttackADeadPlayer()
	{
		var walker = Find("Enemy");
		var shooter = Shooter(16);
		// At 18.5 the player is 2.5 units from the shooter at 16 and inside the level walker's
		// reach too.
		At(P, 18.5f);
		Frames(2);
		Assert.Equal(1, Ani(walker.transform).GetInteger("Attacks"));
		Assert.True(Ani(shooter).GetBool("Attack"));
		// Zeroing health is enough; one frame later both have dropped their attack.
		P.GetComponent<HealthManager>().currentHealth = 0;
		Frames();
		Assert.Equal(0, Ani(walker.transform).GetInteger("Attacks"));
		Assert.False(Ani(shooter).GetBool("Attack"));
	}

	[Fact]
	public void Enmity8TentaclesRiseUnderAndBesideThePlayerHurtOnHandleDameAndDeadLowersTheMinion()
	{
		// Tentacle template: 1 by 2 trigger box, animator and ojbE8, cloned by the minion as
		// "Tentacle(Clone)".
		var t = Prefab(Obj("Tentacle"));
		Box(t, 1, 2, true);
		Add<Animator>(t);
		Add<ojbE8>(t);
		var m = Add<Enmity8>(Obj("Minion", null, new Vector2(5, 3)));
		Add<EnmitysHealth>(m.gameObject);
		(m.ground, m.tentacles, m.bottom, m.mask_ground) = (Area(-5, 20, -1.5f), t, Kid(m, "Bottom", 0, -1), M("Ground"));
		Run(0.55f);
		var ts = FindAll("Tentacle(Clone)");
		Assert.Equal(3, ts.Length);
		Assert.All(ts, o => Assert.InRange(X(o), -5, 15));
		// Exactly one of the three tentacles is at the player's x, and it rises to y 0.2.
		var under = ts.Single(o => X(o) == X(P));
		Assert.Equal(0.2, under.transform.position.y, 3);
		Send(under, "HandleDame");
		Frames(2);
		Assert.Equal(995, Hp);
		// Dead on a tentacle destroys it and moves the minion down from 3 to 2.9.
		Send(under, "Dead");
		Frames();
		Assert.True(under == null);
		Assert.Equal(2.9, m.transform.position.y, 3);
	}

	[Fact]
	public void DamageZonesHurtWhileThePlayerStaysTheFireIsShownOrTheLaserIsRed()
	{
		// The fire zone and its Flame child are made inside Build; the acid zone is added
		// afterwards.
		Build(() =>
		{
			var fire = Add<WaterFire>(Zone("Fire", 10, 0, 2, 2));
			// The fire zone's timing settings are set here; it hurts only while its Flame sprite
			// is shown.
			fire.ThoiGianHien = new Vector2(0.5f, 5);
			Add<SpriteRenderer>(Obj("Flame", fire.transform));
		});
		Add<Enmity9>(Zone("Acid", 5, 0, 2, 2));
		At(P, 10);
		Run(0.25f);
		// A quarter second in the fire costs 30; by 0.65 seconds the flame is hidden and health
		// holds.
		Assert.Equal(970, Hp);
		Run(0.4f);
		int hp = Hp;
		Assert.False(Find("Flame").GetComponent<SpriteRenderer>().enabled);
		Run(0.3f);
		Assert.Equal(hp, Hp);
		At(P, 5);
		Run(0.25f);
		// A quarter second in the acid costs 9, and leaving it stops the loss.
		Assert.Equal(hp - 9, Hp);
		At(P, 0);
		Run(0.3f);
		Assert.Equal(hp - 9, Hp);

		var lasers = Obj("Lasers");
		// Two lasers at x 15 and 18 under one Lasers parent, which colours them so that one is
		// green at a time.
		foreach (var x in new[] { 15, 18 })
		{
			var l = Zone("Laser", x, 0, 1, 2);
			Add<SpriteRenderer>(l);
			Add<_Laze>(l);
			l.transform.SetParent(lasers.transform);
		}
		Add<Laze>(lasers);
		Run(0.35f);
		var green = FindAll("Laser").Single(l => l.GetComponent<SpriteRenderer>().color == Color.green);
		At(P, X(green));
		Run(2.2f);
		Assert.Equal(hp - 9, Hp);
		At(P, X(FindAll("Laser").Single(l => l != green)));
		Run(0.2f);
		// Standing on the green laser for 2.2 seconds costs nothing; 0.2 seconds on the other
		// costs 150.
		Assert.Equal(hp - 159, Hp);
	}

	[Fact]
	public void Enmity10RunsWithTheDragonThenWaitsAtItsEndShootsAndTurnsTheZonesToGround()
	{
		int dg = M("DragonGround");
		// The trap zone is tagged pervent; once the gunner is done it turns into solid ground
		// tagged Ground.
		var zone = Add<pervent>(Zone("Trap", 0, 10, 2, 2));
		zone.tag = "pervent";
		var dragon = Add<Dragon>(Obj("Dragon", null, new Vector2(4, 0)));
		Box(dragon.gameObject, 2, 1, true);
		Add<Rigidbody2D>(dragon.gameObject).gravityScale = 0;
		dragon.mask_ground = dg;
		Zone("Cliff", 8, 2.5f, 1, 1, "DragonGround");
		Zone("Wall", 25, 0, 1, 4, "DragonGround");
		var bullet = Prefab(Obj("Bullet"));
		Add<Rigidbody2D>(bullet);
		var e = Foe<Enmity10>("Gunner", 8);
		// Children the gunner looks up by name: Pervent, Speech, Right, Fire and Gunner Bar.
		foreach (var (n, x, y) in new[] { ("Pervent", 0, 0), ("Speech", 0, 1.5f), ("Right", 1, 0.5f), ("Fire", -1, 0), ("Gunner Bar", 0, 1.2f) })
			Kid(e, n, x, y);
		Find("Fire").SetActive(false);
		Find("Gunner Bar").SetActive(false);
		(e.dragon, e.mask_ground, e.bullet, e.RockWalk) = (dragon, dg, bullet, Add<Rigidbody2D>(Obj("Rock")).gameObject);
		Add<SpriteRenderer>(e.gameObject).sprite = Blank("gunner");
		// Health starts disabled; it is turned on when the gunner reaches its end and starts
		// fighting.
		e.GetComponent<EnmitysHealth>().enabled = false;
		// It stands for about a second, then runs at 10 with the dragon's Speed also 10, and the
		// speech bubble hides.
		Run(0.9f);
		Assert.Equal(0, Rig(e).velocity.x);
		Run(0.2f);
		Assert.Equal(10, Rig(e).velocity.x);
		Assert.Equal(10, dragon.Speed);
		Assert.False(Find("Speech").activeSelf);
		var hm = P.GetComponent<HealthManager>();
		// A player with no health stops the trap zone acting; health is put back before the run
		// continues.
		hm.currentHealth = 0;
		Frames();
		Assert.False(zone.IsAction);
		hm.currentHealth = 1000;
		// After 2.1 seconds it has reached its end: Pervent is destroyed, it stops, and Fire, the
		// bar and health come on.
		Run(2.1f);
		Assert.Null(Find("Pervent"));
		Assert.Equal(0, Rig(e).velocity.x);
		Assert.True(Find("Fire").activeSelf && Find("Gunner Bar").activeSelf && e.GetComponent<EnmitysHealth>().enabled);
		Assert.False(zone.IsAction || zone.GetComponent<BoxCollider2D>().isTrigger);
		Assert.Equal("Ground", zone.tag);
		At(P, 15);
		// Shoot takes 10 health and fires a bullet left at 50.
		Send(e.gameObject, "Shoot");
		Assert.Equal(990, Hp);
		Assert.Equal(-50, Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x);
	}

	static Enmity11 Mine(float x)
	{
		var g = Obj("Mine", null, new Vector2(x, -0.5f));
		// Kinematic so it stays put while its trigger box detects the player.
		Add<Rigidbody2D>(g).isKinematic = true;
		Box(g, 1, 1, true);
		Add<Animator>(g);
		return Add<Enmity11>(g);
	}

	[Fact]
	public void Enmity11MineExplodesOnTouchAndHurtsOnlyAPlayerStillThere()
	{
		var a = Mine(3);
		var b = Mine(6);
		At(P, 3);
		Frames(2);
		// Touching it only sets the Explode trigger; health changes when the Explosion message
		// arrives.
		Assert.Contains("Explode", Ani(a).triggers);
		Send(a.gameObject, "Explosion");
		Assert.Equal(800, Hp);
		At(P, 6);
		Frames(2);
		// The player steps on mine b and leaves before its Explosion, so that explosion takes
		// nothing and health stays at 800.
		At(P, 0);
		Frames(2);
		Send(b.gameObject, "Explosion");
		Assert.Equal(800, Hp);
		Run(1);
		Assert.True(a == null && b == null);
	}

	[Fact]
	public void Enmity12OnAttackHidesTheFiresAndBridgeThenShowsThemInTurn()
	{
		var e = Add<Enmity12>(Obj("Fire Bridge"));
		(e.skill, e.bridge) = (Obj("Fires"), Obj("Bridge"));
		// Three Fire children under the skill object, read back in creation order.
		for (int i = 0; i < 3; i++) Obj("Fire", e.skill.transform);
		Frames();
		// Argument 0 hides the bridge and every fire; argument 1 shows the bridge and the fires
		// one per frame.
		Send(e.gameObject, "OnAttack", 0);
		Assert.False(e.bridge.activeSelf || FindAll("Fire").Any(f => f.activeSelf));
		Send(e.gameObject, "OnAttack", 1);
		Assert.True(e.bridge.activeSelf);
		Assert.Equal(new[] { true, false, false }, FindAll("Fire").Select(f => f.activeSelf));
		Frames();
		Assert.Equal(new[] { true, true, false }, FindAll("Fire").Select(f => f.activeSelf));
	}

	[Fact]
	public void Enmity13TurnsAtItsMarkersFlashesToThePlayerSlamsAndCombos()
	{
		var e = Foe<Enmity13>("Brute", 10);
		(e.Right, e.Bottom, e.Ground, e.Explosion) = (Kid(e, "Right", 0.6f, 0), Kid(e, "Bottom", 0.6f, -1), Area(5, 30), Prefab(Obj("Blast")));
		(e.Pos, e.mask_player) = (M("Pos"), M("Player"));
		Zone("Pos", 13, -1, 0.2f, 0.2f, "Pos");
		Run(0.5f);
		Assert.Equal(0, Rig(e).velocity.x);
		Run(0.7f);
		Assert.Equal(-1, e.transform.localScale.x);
		Assert.True(Rig(e).velocity.x < 0);
		At(P, 8);
		Frames();
		Assert.Contains("Flash", Ani(e).triggers);
		// The flash message moves it straight onto the player's position.
		Send(e.gameObject, "UseFlash");
		Assert.Equal(P.transform.position, e.transform.position);
		At(e, 7.2f);
		var seen = new int[4];
		// Each frame reads the combo step, then ends the attack; the steps run 1, 2, 3 and back to
		// 1.
		for (int i = 0; i < 4; i++)
		{
			Frames();
			seen[i] = Ani(e).GetInteger("Attacks");
			Send(e.gameObject, "EndAttack");
		}
		Assert.Equal(new[] { 1, 2, 3, 1 }, seen);
		Send(e.gameObject, "HanleAttack", 10);
		// With the player above it the slam trigger Attack1 is set; its message takes 60 and
		// spawns a Blast clone.
		At(P, 8, 3);
		Frames();
		Assert.Contains("Attack1", Ani(e).triggers);
		Send(e.gameObject, "HanleAttack1");
		Assert.Equal(940, Hp);
		Assert.NotNull(Find("Blast(Clone)"));
	}

	static enmity14 Faller(float x)
	{
		var g = Obj("Faller", null, new Vector2(x, 5));
		// No gravity: it moves only by Speed, -5, falling down from y 5.
		Add<Rigidbody2D>(g).gravityScale = 0;
		Box(g, 0.5f, 0.5f, true);
		Add<Animator>(g);
		Add<SpriteRenderer>(g);
		var f = Add<enmity14>(g);
		(f.Speed, f.WaitTime, f.mask_player, f.mask_ground) = (-5, 1, M("Player"), M("Ground"));
		return f;
	}

	[Fact]
	public void Enmity14FallersExplodeHealTheirHostComeBackAndAreReplaced()
	{
		var a = Faller(0);
		var b = Faller(40);
		var host = Foe<enmity15>("Host", 20);
		var eh = host.GetComponent<EnmitysHealth>();
		eh.CurrentHealth = 100;
		host.em14s = new[] { a, b };
		var plus = Add<e14Plus>(Obj("Nest", null, new Vector2(30, 5)));
		(plus.obj, plus.objs) = (Prefab(Faller(0).gameObject), new[] { a.gameObject, b.gameObject });
		Run(0.8f);
		// On landing a faller stops and its host gains 100 health, from 100 to 200.
		Assert.True(a.Complite && Rig(a).velocity.y == 0);
		Assert.Equal(200, eh.CurrentHealth);
		Send(a.gameObject, "HanleDame");
		Assert.Equal(850, Hp);
		// DestroyThis hides the sprite and sends it back to y 5; after just over WaitTime it shows
		// and falls again.
		Send(a.gameObject, "DestroyThis");
		Assert.False(a.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(5, a.transform.position.y);
		Run(1.05f);
		Assert.True(a.GetComponent<SpriteRenderer>().enabled && Rig(a).velocity.y < 0);
		Assert.False(b.Complite);
		// b has not landed, so its hit message leaves health at 850.
		Send(b.gameObject, "HanleDame");
		Assert.Equal(850, Hp);
		// The host's death removes both fallers.
		eh.CurrentHealth = 0;
		Frames(2);
		Assert.True(a == null && b == null);
		Run(1.05f);
		// The nest replaces the first slot with a clone at its own x, 30; the second slot stays
		// empty.
		Assert.Equal(30, X(plus.objs[0]));
		Assert.True(plus.objs[1] == null);
	}

	[Fact]
	public void Enmity16DropsThreeBombsOneAboveThePlayerWhileItIsOverTheGround()
	{
		var e = Add<Enmity16>(Obj("Bomber"));
		(e.ground, e.boom) = (Area(-5, 20), Bomb());
		Frames();
		// Three bombs appear on the first frame, one exactly above the player at height 6, all
		// within the ground's -5 to 15 span and with gravity 10.
		var bombs = FindAll("Bomb(Clone)");
		Assert.Equal(3, bombs.Length);
		Assert.Contains(bombs, b => b.transform.position == new Vector3(X(P), 6));
		Assert.All(bombs, b => Assert.True(X(b) >= -5 && X(b) < 15 && Rig(b.transform).gravityScale == 10));
		Run(0.75f);
		Assert.Equal(6, FindAll("Bomb(Clone)").Length);
		// Three more after 0.75 seconds; with the player at 30, off the ground, no further bombs
		// come.
		At(P, 30);
		Run(1);
		Assert.Equal(6, FindAll("Bomb(Clone)").Length);
	}
}
