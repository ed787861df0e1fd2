/*
 * Builds each enemy from plain objects on level1 and checks it by stepping time with Host.Run and
 * Host.Frames, faking animation events with Host.Send. Body, Health, Mark and Shot add the tag,
 * layer, colliders, body, animator, sound, health bar and prefab flag the enemy scripts work with,
 * and Wit assembles a full fighter from them. Level loads the scene and stores the player in a
 * static field that Hp and Put read, so each test calls it first. Results are read from the
 * player's health, counted down from 1000, from animator states and from counts of clones found by
 * name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The fighters and bosses, built as their scenes and prefabs hold them on level1 with its player
// (standing at x 0 on the ground); animation events are sent as SendMessage.
public class BossTests : Stage
{
	/// <summary>
	/// Set by Level; Hp and Put read it, so they are only valid once Level has run in the current
	/// test.
	/// </summary>
	static GameObject player;
	static int Hp => player.GetComponent<HealthManager>().currentHealth;
	static Animator Ani(GameObject g) => g.GetComponent<Animator>();
	static bool Is(GameObject g, string state) => Ani(g).GetCurrentAnimatorStateInfo(0).IsName(state);
	/// <summary>
	/// Instances are counted under the prefab's name with "(Clone)" appended, as in "Fire(Clone)".
	/// </summary>
	static int Count(string name) => Host.FindAll(name).Length;
	static void Put(float x, float y = 0) => player.transform.position = new Vector2(x, y);

	static void Level()
	{
		Load("level1");
		player = Find("Player");
	}

	// An enemy: tag and layer "Enemys", a box, a body (none when gravity < 0), an animator and a sound.
	static GameObject Body(string name, float x, float y, Transform parent = null, float w = 1, float h = 2, bool trigger = false, float gravity = 1)
	{
		var g = Obj(name, parent, new Vector2(x, y), "Enemys", "Enemys");
		Box(g, w, h, trigger);
		// Only a negative gravity skips the body: Shot passes 0, so projectiles get a body that
		// does not fall.
		if (gravity >= 0) Add<Rigidbody2D>(g).gravityScale = gravity;
		Add<Animator>(g);
		Add<AudioSource>(g);
		return g;
	}

	static EnemysHealth Health(GameObject g, int hp = 300)
	{
		// HealthBar with its Bar child is built under the enemy before EnemysHealth is added, so
		// the bar is already in the hierarchy when the component arrives.
		Obj("Bar", Obj("HealthBar", g.transform).transform);
		var h = Add<EnemysHealth>(g);
		// Total and current are both set, so the enemy starts at full health, 300 unless hp says
		// otherwise.
		h.TotalHealth = h.CurrentHealth = hp;
		return h;
	}

	// A marker: a small trigger box on a layer.
	static Transform Mark(float x, float y, string layer = null, float size = 0.2f)
	{
		var g = Obj("Mark", null, new Vector2(x, y), null, layer);
		Box(g, size, size, true);
		return g.transform;
	}

	// A projectile prefab: a trigger, a body without gravity, an animator and a sound.
	static GameObject Shot(string name, float size = 0.5f) => Host.Prefab(Body(name, 0, 0, null, size, size, true, 0));

	// A flying fighter: punches 1-2 in a combo, attack 3 shoots a fire ball at 3-6 units; area x 4.5-13.5, y -2-5.5.
	static WitEnemys Wit(float x, float y, float shotSpeed)
	{
		var e = Body("Wit", x, y);
		Obj("Right", e.transform, new Vector2(0.6f, 0));
		Obj("Bottom", e.transform, new Vector2(0.6f, -1));
		var es = Add<EnemySounds>(e);
		(es.Punchs, es.acs, es.Kills, es._3DSound) = (Clips("punch", 2), Clips("kill", 1), new[] { 3 }, new[] { 0 });
		var fire = Shot("Fire");
		var ae = Add<EffectAE>(fire);
		(ae.Single, ae.Speed, ae.TimeDestroy) = (true, shotSpeed, 2);
		var ed = Add<EnemyDames>(e);
		(ed.EffectDame, ed.IsUsedAttack, ed.Distances, ed.FixEffectPositions, ed.EffectAttacks, ed.PPlayer, ed.WaitTimeAttack) =
			(Popup, new[] { 3 }, new[] { new Vector2(3, 6) }, new[] { Vector2.zero }, new[] { fire }, new[] { false }, 0.2f);
		var eh = Health(e);
		(eh.coins, eh.MinCoins, eh.MaxCoins) = (Coin, 5, 10);
		var w = Add<WitEnemys>(e);
		(w.AttackCombat, w.Distaces, w.DAMES, w.DameAD) = (2, new[] { 1f, 1f, 5f }, new[] { 10, 20, 50 }, 70);
		(w.EMP1, w.EMP2, w.EMPT1, w.EMPT2) = (Mark(4, 0, null, 1), Mark(14, 0, null, 1), Mark(8, 6, null, 1), Mark(8, -1.5f, null, 1));
		return w;
	}

	[Fact]
	public void WitEnemysPatrolsClosesInFightsIsStunnedAndPaysOnDeath()
	{
		Level();
		var w = Wit(8, 2, 30);
		var e = w.gameObject;
		// An EP marker at x 12 lies ahead of the fighter; by 1.5 s it is expected to face left
		// (negative x scale) and move left.
		Mark(12, 1, "EP");
		Host.Run(1.5f);
		Assert.True(e.transform.localScale.x < 0 && e.GetComponent<Rigidbody2D>().velocity.x < 0);

		// 4.5 units away is inside attack 3's range of 3 to 6, so the fighter picks the fire ball.
		Put(e.transform.position.x - 4.5f);
		Host.Run(0.3f);
		Assert.Equal(3, Ani(e).GetInteger("Attacks"));
		// These sends stand in for the events that fire the ball and end the attack; at speed 30
		// the ball covers 6 units in the 0.2 s run, more than the 4.5 between them.
		Host.Send(e, "IntEffectAttack");
		Host.Send(e, "EndAttack");
		Host.Run(0.2f);
		Assert.Equal(950, Hp);

		// At 0.3 units the player is inside the punch distance of 1, so with AttackCombat 2 the
		// fighter runs attacks 1 and 2 in turn.
		Put(e.transform.position.x - 0.3f);
		for (int i = 1; i <= 2; i++)
		{
			Host.Run(0.3f);
			Assert.Equal(i, Ani(e).GetInteger("Attacks"));
			Host.Send(e, "HandleAttack");
			Host.Send(e, "EndAttack");
		}
		Assert.Equal(920, Hp);
		Assert.InRange(e.transform.position.y, -0.05f, 0.05f);

		Host.Tap(KeyCode.J);
		// Pressing J and sending HandleDames to the player lands the player's hit, putting the
		// fighter in Hit; 0.3 s later it is back in Idle.
		Host.Send(player, "HandleDames");
		var eh = e.GetComponent<EnemysHealth>();
		Assert.True(Is(e, "Hit") && eh.CurrentHealth < 300);
		Host.Run(0.3f);
		Assert.True(Is(e, "Idle"));

		// Taking 1000 from 300 kills it: the box turns off and a single coin clone pays between
		// MinCoins 5 and MaxCoins 10, shown in TCoins.
		eh.ChangedHealth(-1000);
		Assert.True(Is(e, "Dead") && !e.GetComponent<BoxCollider2D>().enabled);
		Assert.InRange(Library.GetCoins(), 5, 10);
		Assert.Equal(Library.GetCoins().ToString(), Find("TCoins").GetComponent<Text>().text);
		Assert.Equal(1, Count("Coin(Clone)"));
	}

	// A fire ball hurts as the attack that fired it, though the fighter has gone on to its default attack.
	[Fact]
	public void EffectAEHurtsAsTheAttackThatFiredIt()
	{
		Level();
		var w = Wit(10, 0, 3);
		Put(5);
		(w.UsedAttackDefault, w.RamdonAttackDefault, w.TimeAttackDefault, w.Speed) = (true, new Vector2(1, 2), 0.3f, 2);
		w.GetComponent<EnemyDames>().EffectAttacks[0].GetComponent<EffectAE>().Explosion = false;
		Host.Run(0.3f);
		Assert.Equal(3, w.CurrentAttack);
		Host.Send(w.gameObject, "IntEffectAttack");
		Host.Send(w.gameObject, "EndAttack");
		Put(w.transform.position.x - 2.5f);
		Host.Run(0.6f);
		Assert.Equal(-1, w.CurrentDefAttack);
		Assert.Equal(950, Hp);
		Assert.Empty(Debug.errors);
		// The ball's TimeDestroy is 2, and about 2.1 s (0.6 + 1.5) pass after it is fired, so no
		// Fire clone is left.
		Host.Run(1.5f);
		Assert.Equal(0, Count("Fire(Clone)"));
	}

	[Fact]
	public void EnemyAutoTurnsAtRoadEndsFacesThePlayerShootsAndHits()
	{
		Level();
		var e = Body("Auto", 6, 0);
		Obj("Right", e.transform, new Vector2(0.6f, 0));
		Health(e);
		var bullet = Shot("Bullet");
		Add<Bullets>(bullet).Speed = 10;
		// The beam prefab has a Body sprite child and an End trigger with a non-single Bullets;
		// InstallBullet fires it once swapped in below.
		var beam = Host.Prefab(Obj("Beam"));
		Add<SpriteRenderer>(Obj("Body", beam.transform)).sprite = Blank("body");
		var end = Obj("End", beam.transform, new Vector2(0.5f, 0));
		Box(end, 0.5f, 0.5f, true);
		Add<SpriteRenderer>(end).sprite = Blank("end");
		var be = Add<Bullets>(end);
		(be.IsSingle, be.Speed) = (false, 0.2f);
		var a = Add<EnemyAuto>(e);
		(a.Speed, a.Damages, a.Bullet, a.FixBulletPosition, a.UsedAttack2) = (3, new[] { 30, 60 }, bullet, new Vector2(1, 0), true);
		(a.LimitLeft, a.LimitRight, a.LimitTop, a.LimitBottom) = (Mark(2, 0, null, 1), Mark(14, 0, null, 1), Mark(8, 6, null, 1), Mark(8, -3, null, 1));
		Mark(9, 0, "Ground-FX");
		// Six 0.2 s steps, each followed by EndAttack, keep any started attack from holding it in
		// place, so it walks and ends up at x scale -1.
		for (int i = 0; i < 6; i++)
		{
			Host.Run(0.2f);
			Host.Send(e, "EndAttack");
		}
		Assert.Equal(-1, e.transform.localScale.x);

		Put(12);
		Host.Run(0.5f);
		Assert.Equal(1, e.transform.localScale.x);
		Assert.Equal(1, Ani(e).GetInteger("Attacks"));
		// InstallBullet is sent with the bullet prefab and again after swapping in the beam, so
		// one clone of each exists; together they cost 60 within 0.5 s.
		Host.Send(e, "InstallBullet");
		a.Bullet = beam;
		Host.Send(e, "InstallBullet");
		Host.Send(e, "EndAttack");
		Assert.Equal(30, Find("Bullet(Clone)").GetComponent<Bullets>().Damage);
		Host.Run(0.5f);
		Assert.True(Find("Beam(Clone)").transform.Find("Body").localScale.x > 3);
		Assert.Equal(940, Hp);

		// Waits up to 30 frames for attack 1 to come round again and ends it, then steps 0.8 units
		// in front so the next choice is the close attack 2.
		for (int i = 0; i < 30 && Ani(e).GetInteger("Attacks") != 1; i++) Host.Frames();
		Host.Send(e, "EndAttack");
		Put(e.transform.position.x + 0.8f);
		Host.Frames();
		Assert.Equal(2, Ani(e).GetInteger("Attacks"));
		Host.Send(e, "HandleAttack", 5f);
		Assert.Equal(880, Hp);

		// An exploding shot ticks only on a player still inside.
		Put(-4);
		var boom = Object.Instantiate(bullet, player.transform.position, Quaternion.identity).GetComponent<Bullets>();
		(boom.Damage, boom.TotalSprite) = (10, 3);
		Host.Frames(2);
		Assert.Equal(870, Hp);
		Put(-8);
		Host.Frames(2);
		Host.Send(boom.gameObject, "HandleAttackSprite", 3);
		Host.Run(1.5f);
		Assert.Equal(870, Hp);
	}

	[Fact]
	public void WaspDivesAndExplodesBeetleDashesSpiderDropsEachHurtsOnTouch()
	{
		Level();
		var nest = Obj("Wasp", null, new Vector2(-5, 0.5f));
		Add<Rigidbody2D>(nest).gravityScale = 0;
		// The wasp is a bodyless trigger under the nest, which holds the only body, without
		// gravity.
		var wasp = Body("wasp", 0, 0, nest.transform, 1, 1, true, -1);
		Obj("Right", wasp.transform, new Vector2(0.6f, 0));
		Health(wasp);
		Add<bosswasp>(wasp);
		// Within 1.2 s the wasp dives, explodes into Dead and costs the player 30.
		Host.Run(1.2f);
		Assert.True(Is(wasp, "Dead"));
		Assert.Equal(970, Hp);
		// OnDestroy, sent as its animation event, leaves the nest gone by the next frame.
		Host.Send(wasp, "OnDestroy");
		Host.Frames();
		Assert.True(nest == null);

		var beetle = Body("Beetle", -4, 0);
		Obj("Right", beetle.transform, new Vector2(0.6f, 0));
		Add<Beetle>(beetle).Time = new Vector2(0.2f, 0.2f);
		Mark(4, 0, "Ground-FX");
		// The beetle costs 40 per touch: 970 to 930 by 0.7 s, then after turning to x scale -1,
		// 890 by 1.3 s.
		Host.Run(0.7f);
		Assert.Equal(930, Hp);
		Host.Run(0.6f);
		Assert.Equal(-1, beetle.transform.localScale.x);
		Assert.Equal(890, Hp);
		// Destroyed so it can add no damage to the spider checks.
		Object.Destroy(beetle);

		var web = Obj("Spider Web", null, new Vector2(3, 2.6f));
		var ray = Obj("Ray", web.transform);
		Add<SpriteRenderer>(ray).sprite = Blank("ray");
		var s = Body("Spider", 0, 0, web.transform, 1, 1, true, 0);
		s.transform.rotation = Quaternion.Euler(0, 0, 180);
		Obj("Right", s.transform, new Vector2(-0.6f, 0));
		var sp = Add<Spider>(s);
		(sp.TrenDuoi, sp.TocDo, sp.ThoiGianXuong, sp.DoDaiCuaToNhen) = (false, 3, new Vector2(1, 1), new Vector2(2, 2));
		Mark(5, 2.6f, "Ground-FX");
		Host.Run(0.8f);
		// By 0.8 s it has turned, with both its x scale and TocDo negative.
		Assert.True(s.transform.localScale.x < 0 && sp.TocDo < 0);
		Host.Run(0.6f);
		// After 0.6 s more it is below y 1, and the ray's y scale is 2, the value at both ends of
		// DoDaiCuaToNhen.
		Assert.True(ray.transform.localScale.y == 2 && s.transform.position.y < 1);
		// Standing under it costs 30 (890 to 860); 1.2 s later it is back above 2.5, still with
		// negative TocDo.
		Put(s.transform.position.x);
		Host.Frames(2);
		Assert.Equal(860, Hp);
		Host.Run(1.2f);
		Assert.True(s.transform.position.y > 2.5f && sp.TocDo < 0);
	}

	[Fact]
	public void GunTurretAimsAndFiresWhilePlayerInsideAndStopsOnLeaveOrDeath()
	{
		Level();
		var turret = Body("Turret", 8, 3, null, 1, 1, false, -1);
		var eh = Health(turret);
		Add<Turret>(turret);
		// The 14 by 8 trigger centred on (8, 3) spans x 1 to 15 and y -1 to 7, so the player at x
		// 0 is outside until moved to x 8.
		var gun = Body("gun turret", 0, 0, turret.transform, 14, 8, true, -1);
		gun.tag = "Untagged";
		// Fire and check points sit at x -0.4, 0 and 0.4 (i * 0.4 - 0.8 for i from 1 to 3).
		for (int i = 1; i < 4; i++)
		{
			Obj("fire (" + i + ")", gun.transform, new Vector2(i * 0.4f - 0.8f, 0.5f));
			Obj("check fire (" + i + ")", gun.transform, new Vector2(i * 0.4f - 0.8f, 1));
		}
		var bullet = Shot("Bullet Turret", 0.3f);
		Add<BulletTurret>(bullet).time = 1;
		var g = Add<gunturret>(gun);
		(g.bullet, g.Guns, g.Speed) = (bullet, new[] { true, false, true }, 60);
		Host.Run(0.5f);
		Assert.Equal(0, Count("Bullet Turret(Clone)"));

		Put(8);
		Host.Run(0.25f);
		Assert.True(Is(gun, "fire"));
		// With the player straight below the turret, the gun's z angle is expected near 180.
		Assert.InRange(gun.transform.eulerAngles.z, 179, 181);
		Assert.Equal(2, Count("Bullet Turret(Clone)"));
		Host.Run(0.1f);
		Assert.Equal(980, Hp);

		Put(-3);
		// Outside the zone the gun goes Idle, and with each bullet's time of 1 no clone is left
		// after 1.3 s.
		Host.Run(1.3f);
		Assert.True(Is(gun, "Idle"));
		Assert.Equal(0, Count("Bullet Turret(Clone)"));
		Put(8);
		Host.Frames();
		// Once its health is gone the gun is Dead and inactive, and it fires no more even with the
		// player back inside.
		eh.ChangedHealth(-1000);
		Host.Frames();
		Assert.True(Is(gun, "Dead") && !g.IsActive);
		Host.Run(1.3f);
		Assert.Equal(0, Count("Bullet Turret(Clone)"));
	}

	[Fact]
	public void BossPCCountsItsEyebotsAndDiesAtTotalKill()
	{
		Level();
		// The 20 by 10 trigger round (8, 3) covers the player at x 0.
		var boss = Body("Boss PC", 8, 3, null, 20, 10, true, -1);
		var text = Label("Text", Obj("Info kills", boss.transform).transform);
		var thunder = Obj("Big Thunders", boss.transform);
		thunder.SetActive(false);
		Add<CallHole>(boss).hole = HolePrefab;
		var eye = Shot("eyebot", 1);
		Label("Text", Obj("info kills", eye.transform).transform);
		Obj("Right", eye.transform, new Vector2(-0.6f, -0.5f));
		Health(eye, 100);
		Add<eyebot>(eye).Speed = -1;
		var pc = Add<BossPC>(boss);
		(pc.eyebot, pc.TotalKill, pc.WaitInt) = (eye, 2, 0.2f);
		// The next eyebot the boss makes, put where the case needs it.
		GameObject Next(float x, float y)
		{
			var old = Host.FindAll("eyebot(Clone)");
			// Polls up to 30 frames for an eyebot clone not in the earlier list, returning null if
			// none shows.
			for (int i = 0; i < 30; i++, Host.Frames())
				if (Host.FindAll("eyebot(Clone)").Except(old).FirstOrDefault() is GameObject g)
				{
					g.transform.position = new Vector2(x, y);
					Host.Frames();
					return g;
				}
			return null;
		}
		// Takes all 100 health of a fresh eyebot placed on the boss, then lets a frame pass.
		void Kill() { Next(8, 3).GetComponent<EnemysHealth>().ChangedHealth(-100); Host.Frames(); }

		Kill();
		Assert.Equal("1/2", text.text);
		Assert.False(thunder.activeSelf);
		// An eyebot left at (4, -0.5), near the player, brings the thunder out without adding a
		// kill; the thunder is off again 1.5 s later.
		Next(4, -0.5f);
		Assert.Equal(1, pc.CountKillEnemys);
		Assert.True(thunder.activeSelf);
		Host.Run(1.5f);
		Assert.False(thunder.activeSelf);
		int hp = Hp;
		// One put at (1, 0.5), a unit from the player, resets the kill count to 0 and costs 70 at
		// once and 20 more within 0.35 s.
		Next(1, 0.5f);
		Assert.Equal(0, pc.CountKillEnemys);
		Assert.Equal(hp - 70, Hp);
		Host.Run(0.35f);
		Assert.Equal(hp - 90, Hp);
		// Two kills after the reset reach TotalKill 2: the text reads 2/2, the boss is Dead, its
		// eyebots are gone 0.3 s later, and OnDestroyThis removes it, leaving two holes.
		Kill();
		Kill();
		Assert.Equal("2/2", text.text);
		Assert.True(Is(boss, "Dead"));
		Host.Run(0.3f);
		Assert.Equal(0, Count("eyebot(Clone)"));
		Host.Send(boss, "OnDestroyThis");
		Host.Frames();
		Assert.True(boss == null);
		Assert.Equal(2, Count("hole(Clone)"));
	}

	[Fact]
	public void PiccoloLeapsDropsHurtsAndTheLastTakesItsGroup()
	{
		Level();
		var group = Obj("piccolo", null, new Vector2(4, 0));
		// With the group mirrored, child 0 at local x 0 stands at world x 4 and child 1 at local x
		// 2 stands at world x 2.
		group.transform.localScale = new Vector3(-1, 1, 1);
		for (int i = 0; i < 2; i++)
		{
			var p = Body("EA4", i * 2, 0, group.transform, 1, 1, true, 0);
			Add<SpriteRenderer>(p);
			var pc = Add<piccoloEA4>(p);
			(pc.WalkX, pc.Walky, pc.NewWalkX, pc.NewWalkY, pc.SpriteIdle, pc.SpriteDown) = (4, 6, 4, -6, Blank("idle"), Blank("down"));
		}
		var near = group.transform.GetChild(0).gameObject;
		Host.Run(0.6f);
		// After 0.6 s child 0 has leapt left past x 2 and above y 2.9; 0.7 s later it shows the
		// down sprite, has cost 10, and the group holds one child.
		Assert.True(near.transform.position.x < 2 && near.transform.position.y > 2.9f);
		Host.Run(0.7f);
		Assert.Equal("down", near.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(990, Hp);
		Assert.Equal(1, group.transform.childCount);
		// OnDestroy on child 0 leaves the group gone by the next frame.
		Host.Send(near, "OnDestroy");
		Host.Frames();
		Assert.True(group == null);
	}

	[Fact]
	public void MageLocksTheGroundRainsBulletsAndBringsOutTheBoss()
	{
		Level();
		var mage = Body("mage new", 6, 0, null, 1, 2, false, 0);
		var eh = Health(mage);
		// Placed relative to the mage at x 6: Lock Ground at world x -3, the Limits square from x
		// -0.5 to 0.5 and y -0.5 to 0.5 round the player, and the 8 by 4 zone at x 3, from -1 to
		// 7.
		var lockGround = Obj("Lock Ground", mage.transform, new Vector2(-9, 0));
		Box(lockGround, 1, 10);
		lockGround.SetActive(false);
		var limits = Obj("Limits", mage.transform).transform;
		Obj("Top", limits, new Vector2(-6, 0.5f));
		Obj("Bottom", limits, new Vector2(-6, -0.5f));
		Obj("Left", limits, new Vector2(-6.5f, 0));
		Obj("Right", limits, new Vector2(-5.5f, 0));
		var zone = Obj("Script", mage.transform, new Vector2(-3, 0));
		Box(zone, 8, 4, true);
		var boss = Obj("Boss");
		boss.SetActive(false);
		var bullet = Host.Prefab(Obj("Mage Bullet"));
		Add<Animator>(bullet);
		Add<AudioSource>(bullet);
		Add<SpriteRenderer>(bullet);
		Add<CircleCollider2D>(bullet).isTrigger = true;
		Add<MageBullet>(bullet);
		var m = Add<MageNew>(zone);
		(m.Boss, m.bullet) = (boss, bullet);
		// After 1.1 s the ground is locked and 10 to 19 bullets sit inside the limit square, none
		// yet hurting; a second later the first explodes and 50 is gone.
		Host.Run(1.1f);
		Assert.True(lockGround.activeInHierarchy);
		var rain = Host.FindAll("Mage Bullet(Clone)");
		Assert.InRange(rain.Length, 10, 19);
		Assert.All(rain, b => Assert.InRange(b.transform.position.x, -0.5f, 0.5f));
		Assert.Equal(1000, Hp);
		Host.Run(1);
		Assert.True(Is(rain[0], "Explosion"));
		Assert.Equal(950, Hp);

		// Its death activates the Boss object and detaches Lock Ground to the scene root.
		eh.ChangedHealth(-1000);
		Host.Run(0.4f);
		Assert.True(boss.activeSelf);
		Assert.Null(lockGround.transform.parent);
	}

	[Fact]
	public void DiscipleSendsEffectsWhilePlayerInsideAndItsDeathMakesTheHole()
	{
		Level();
		var d = Body("Disciple", 6, 0, null, 1, 2, false, 0);
		var eh = Health(d);
		Add<CallHole>(d).hole = HolePrefab;
		// The zone, centred at world x 2, spans x -1 to 5, so the player at x 0 starts inside.
		var zone = Obj("Zone", d.transform, new Vector2(-4, 0));
		Box(zone, 6, 4, true);
		var fx = Host.Prefab(Obj("Disciple Effect"));
		for (int i = 0; i < 2; i++)
		{
			var c = Body("Effect", i * 4 - 2, 2, fx.transform, 0.5f, 0.5f, true, 0);
			Add<DiscipleEffect>(c);
		}
		var ds = Add<Disciple>(zone);
		(ds.Effect, ds.TimeCreate) = (fx, 0.5f);
		// With TimeCreate 0.5, one effect exists after 0.7 s and has cost 100; at x -5, outside
		// the zone, no new effect appears within a second.
		Host.Run(0.7f);
		Assert.Equal(1, Count("Disciple Effect(Clone)"));
		Assert.Equal(900, Hp);
		Put(-5);
		Host.Run(1);
		Assert.Equal(1, Count("Disciple Effect(Clone)"));
		// Death leaves two hole clones through CallHole.
		eh.ChangedHealth(-1000);
		Host.Frames();
		Assert.Equal(2, Count("hole(Clone)"));
	}

	[Fact]
	public void HeartShadowMakesUpToThreeShadowsThatFireAndGoDown()
	{
		Level();
		var heart = Body("Heart Shadow", 6, 0, null, 1, 2, false, 0);
		var eh = Health(heart);
		Add<CallHole>(heart).hole = HolePrefab;
		var zone = Obj("Zone", heart.transform, new Vector2(-4, 0));
		Box(zone, 6, 4, true);
		Obj("LimitBottom", zone.transform, new Vector2(0, -0.5f));
		// The shadow prefab has no body (gravity -1) and a HealthBar whose Time label carries an
		// Outline.
		var shadow = Host.Prefab(Body("Shadow Boss", 0, 0, null, 1, 2, false, -1));
		Add<SpriteRenderer>(shadow);
		Add<Outline>(Label("Time", Obj("HealthBar", shadow.transform).transform).gameObject);
		var fx = Shot("Shadow Effect");
		Add<ShadowEffect>(fx).TimeDestroy = 60;
		Add<ShadowBoss>(shadow).EffectSkill = fx;
		Add<HeartShadow>(zone).ShadowBoss = shadow;
		// After 1.1 s the first shadow stands at (-1, 0, 0); 0.9 s later the player has lost 150.
		Host.Run(1.1f);
		var first = Find("Shadow Boss(Clone)");
		Assert.Equal(new Vector3(-1, 0, 0), first.transform.position);
		Host.Run(0.9f);
		Assert.Equal(850, Hp);
		// By 2.8 s more there are three shadows and 15 effects, and the first shadow is in Down.
		Host.Run(2.8f);
		Assert.Equal(3, Count("Shadow Boss(Clone)"));
		Assert.Equal(15, Count("Shadow Effect(Clone)"));
		Assert.True(Is(first, "Down"));
		// OnDestroy is sent twice to the first shadow; 1.2 s later it is gone, yet three shadows
		// still exist.
		Host.Send(first, "OnDestroy");
		Host.Send(first, "OnDestroy");
		Host.Run(1.2f);
		Assert.True(first == null);
		Assert.Equal(3, Count("Shadow Boss(Clone)"));
		eh.ChangedHealth(-1000);
		Host.Frames();
		Assert.Equal(2, Count("hole(Clone)"));
	}

	[Fact]
	public void DragonBossShutsTheDoorsDivesSlamsAndOpensThemWhenGone()
	{
		Level();
		var d = Obj("Dragon Boss", null, new Vector2(8, 0.5f));
		Add<Rigidbody2D>(d).gravityScale = 0;
		Add<AudioSource>(d);
		// The 16 by 6 trigger spans x 0 to 16 and covers the player; the 3 by 3 box and the radius
		// 2 circle start disabled.
		Box(d, 16, 6, true);
		Box(d, 3, 3, true).enabled = false;
		var circle = Add<CircleCollider2D>(d);
		(circle.radius, circle.isTrigger, circle.enabled) = (2, true, false);
		Add<CallHole>(d).hole = HolePrefab;
		var fx = Host.Prefab(Obj("Slam"));
		Add<Rigidbody2D>(fx).gravityScale = 0;
		Add<EffectFX>(fx).Speed = 0;
		Add<DragonBoss>(d).Effect = fx;
		// The Script child holds the health and the Bottom, Right and Top points; gravity -1 gives
		// it no body of its own.
		var body = Body("Script", 0, 0, d.transform, 3, 3, false, -1);
		var eh = Health(body);
		Obj("Bottom", body.transform, new Vector2(0, -1.5f));
		Obj("Right", body.transform, new Vector2(1.6f, 0));
		Obj("Top", body.transform, new Vector2(0, 1.6f));
		var doors = Obj("Doors", d.transform);
		doors.SetActive(false);
		var mc = Find("Main Camera").GetComponent<MainCamera>();
		// One frame in, the inactive Doors child is switched on and moved to the scene root.
		Host.Frames();
		Assert.True(doors.activeSelf && doors.transform.parent == null);
		// It climbs above y 4 in the first second; 1.5 s later it faces left, has dived below x 1
		// with the circle on and the camera shaking, and has cost 250.
		Host.Run(1);
		Assert.True(d.transform.position.y > 4);
		Host.Run(1.5f);
		Assert.Equal(-1, d.transform.localScale.x);
		Assert.Equal(750, Hp);
		Assert.True(d.transform.position.x < 1 && mc.IsShake && circle.enabled);
		// 1.6 s later it is back above y 1 with the circle off.
		Host.Run(1.6f);
		Assert.True(d.transform.position.y > 1 && !circle.enabled);

		eh.ChangedHealth(-1000);
		Host.Run(1);
		// After the death run, destroying the Script child removes the dragon and the doors within
		// two frames, leaving two holes.
		Object.Destroy(body);
		Host.Frames(2);
		Assert.True(d == null && doors == null);
		Assert.Equal(2, Count("hole(Clone)"));
	}
}
