/*
 * Plays the player's character in loaded levels, with keys held and tapped through Host and
 * animation events sent to "Player" by hand. It covers spawning at sp0, walking and double
 * jumping, flying, skills and their power costs, hits and projectiles, power levels and charging,
 * pickups, hearts, knockback and deaths, kill zones, the pause menu and the HUD. The static
 * getters look up "Player" again each time they are read, so they still work after a scene reload
 * replaces the player object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The player's jobs in the example's level: keys held and tapped, animation events sent to "Player".
public class PlayerTests : Stage
{
	static GameObject P => Find("Player");
	static Controller Ctl => P.GetComponent<Controller>();
	static PowerManager Pm => P.GetComponent<PowerManager>();
	static HealthManager Hm => P.GetComponent<HealthManager>();
	static Animator Ani => P.GetComponent<Animator>();
	static Rigidbody2D Rig => P.GetComponent<Rigidbody2D>();
	/// <summary>
	/// Stands in for an animation event, calling the named method on the player with an optional
	/// argument.
	/// </summary>
	static void Event(string method, object arg = null) => Host.Send(P, method, arg);

	// A trigger of the given kind put where the player stands.
	static T AtPlayer<T>(string name) where T : Component
	{
		T c = null;
		Host.Build(() =>
		{
			// Placed at the player's position with a 1×1 box marked as a trigger, so the pickup or
			// zone touches the player on the next frame.
			var g = Scenes.Obj(name, null, P.transform.position);
			Scenes.Box(g, 1, 1, true);
			c = Scenes.Add<T>(g);
		});
		return c;
	}

	[Fact]
	public void EitherListsCharacterStandsAtSp0WithItsStars()
	{
		// The handler stays subscribed for the whole test, so sp0 is moved to (3, 4) in level13 as
		// well. That is why x is 3 after both loads.
		SceneManager.sceneLoaded += (s, m) => GameObject.Find("sp0").transform.position = new Vector2(3, 4);
		Library.StartPlayer("Hero", 3);
		Load("level1");
		var cl = P.GetComponent<ConfigLevel>();
		// The Player object is a child of the spawned character's clone.
		Assert.Equal("Hero(Clone)", P.transform.parent.name);
		Assert.Equal(3, P.transform.position.x);
		// After one frame the player is still near sp0's height of 4.
		Assert.True(P.transform.position.y > 3.9f);
		Assert.False(Ctl.IsFly);
		Assert.Equal(new[] { 100, 120, 150, 0, 200, 250, 400 }, cl.Dames1);
		Assert.Equal(8, Library.lucky);
		// At 3 saved stars the star sprite is ImageStars[2]. Vegito has the default 1 star below,
		// which gives ImageStars[0].
		Assert.Equal(cl.ImageStars[2], P.transform.Find("Star(Clone)").GetComponent<SpriteRenderer>().sprite);

		Library.SetCharacter(2);
		Load("level13");
		cl = P.GetComponent<ConfigLevel>();
		Assert.Equal("Vegito(Clone)", P.transform.parent.name);
		Assert.Equal(3, P.transform.position.x);
		// Flying is on in level13 and off in level1.
		Assert.True(Ctl.IsFly);
		Assert.Equal(new[] { 96, 112, 144, 0, 192, 240, 400 }, cl.Dames2);
		Assert.Equal(10, Library.lucky);
		Assert.Equal(cl.ImageStars[0], P.transform.Find("Star(Clone)").GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void WalksBothWaysAndJumpsTwice()
	{
		Load("level1");
		Host.Press(KeyCode.D);
		Host.Run(0.5f);
		Assert.Equal(8, Rig.velocity.x);
		Assert.Equal(1, P.transform.localScale.x);
		// At 8 units/s for 0.5 s the travel is 4 units, which matches the asserted window of 3.8
		// to 4.2.
		Assert.InRange(P.transform.position.x, 3.8f, 4.2f);
		Host.Release(KeyCode.D);
		Host.Press(KeyCode.A);
		// Two frames are enough for the turn to reverse both velocity and facing.
		Host.Frames(2);
		Assert.Equal(-8, Rig.velocity.x);
		Assert.Equal(-1, P.transform.localScale.x);
		Host.Release(KeyCode.A);

		for (int i = 0; i < 3; i++)
		{
			float before = Rig.velocity.y;
			Host.Tap(KeyCode.Space);
			// The first two taps give an upward kick above 9. The third tap in the air adds
			// nothing, and the velocity keeps falling.
			if (i < 2) Assert.True(Rig.velocity.y > 9);
			else Assert.True(Rig.velocity.y < before);
			Host.Run(0.2f);
		}
		Host.Run(2);
		// Landing resets the jump count, so the next tap jumps again.
		Assert.True(Ctl.IsGround());
		Host.Tap(KeyCode.Space);
		Assert.True(Rig.velocity.y > 9);
	}

	[Fact]
	public void FliesInAFlyLevelElseShowsTheHint()
	{
		Load("level13");
		Host.Hold(KeyCode.W, 0.3f);
		float y = P.transform.position.y;
		Assert.True(y > 2);
		Host.Run(0.5f);
		// Releasing W leaves the player hovering, with no fall over the 0.5 s.
		Assert.Equal(y, P.transform.position.y);
		Host.Hold(KeyCode.S, 0.1f);
		Assert.True(P.transform.position.y < y - 0.5f);
		Host.Hold(KeyCode.S, 2);
		Host.Frames();
		// Holding S brings the player down to the ground, where the GroundFX child is off.
		Assert.True(Ctl.IsGround() && !P.transform.Find("GroundFX").gameObject.activeSelf);

		Load("level1");
		Host.Hold(KeyCode.W, 0.1f);
		var hint = Find("Warning").GetComponent<Text>();
		Assert.True(hint.enabled);
		Host.Run(3);
		// Unity's == reports a destroyed object as null, so this shows the hint was destroyed
		// within 3 s.
		Assert.True(hint == null);
	}

	[Fact]
	public void SkillsNeedAndSpendTheirPower()
	{
		Load("level1");
		void Key(KeyCode key, int attack, int power)
		{
			Host.Tap(key);
			// Each tap starts an attack number and may spend power, and EndAttack resets the
			// number to 0.
			Assert.Equal(attack, Ani.GetInteger("Attacks"));
			Assert.Equal(power, Pm.CurrentPower);
			Event("EndAttack");
			Assert.Equal(0, Ani.GetInteger("Attacks"));
		}
		Key(KeyCode.J, 1, 1000);
		// PlusSkillJ moves the next J press on to attack 2, which costs 50 (1000 to 950).
		Event("PlusSkillJ");
		Key(KeyCode.J, 2, 950);
		Event("PlusSkillJ");
		Event("PlusSkillJ");
		// After two more PlusSkillJ events, the next J press is attack 1 again and costs nothing.
		Key(KeyCode.J, 1, 950);
		Key(KeyCode.K, 5, 750);
		Key(KeyCode.K, 5, 550);
		// K twice costs 200 each (950, 750, 550), and the third K is attack 6, costing 300 (550 to
		// 250).
		Key(KeyCode.K, 6, 250);
		// With 250 power L does not start, and the power stays as it was.
		Key(KeyCode.L, 0, 250);
	}

	// An enemy of the other health kind ("Enemys", EnemysHealth with its health bar), standing on the ground.
	static EnemysHealth WitEnemy(Vector2 at)
	{
		EnemysHealth h = null;
		Host.Build(() =>
		{
			var g = Scenes.Obj("Wit", null, at, "Enemys");
			Scenes.Add<Rigidbody2D>(g);
			Scenes.Box(g, 1, 2);
			Scenes.Add<Animator>(g);
			Scenes.Obj("Bar", Scenes.Obj("HealthBar", g.transform).transform);
			// EnemysHealth is added after its HealthBar/Bar child already exists.
			h = Scenes.Add<EnemysHealth>(g);
		});
		return h;
	}

	[Fact]
	public void HitsAndProjectilesHurtEnemies()
	{
		Load("level1");
		// The player at x 18.5 faces the scene's "Enemy", with the Wit at 17 behind it.
		P.transform.position = new Vector2(18.5f, 0);
		var enemy = Find("Enemy").GetComponent<EnmitysHealth>();
		var wit = WitEnemy(new Vector2(17, 0));
		Host.Tap(KeyCode.J);
		Event("HandleDames");
		// One J hit deals between 76 and 173 damage to a foe with 300 health.
		Assert.InRange(enemy.CurrentHealth, 300 - 173, 300 - 76);
		var number = enemy.transform.Find("Health Bar/HM Text(Clone)");
		float low = number.position.y;
		Host.Frames(5);
		// The damage number rises more than half a unit over five frames.
		Assert.True(number.position.y > low + 0.5f);
		Event("EndAttack");

		Host.Tap(KeyCode.A);
		// Turning with A makes the same hit land on the Wit behind, taking it from 1000 by the
		// same range.
		Host.Tap(KeyCode.J);
		Event("HandleDames");
		Assert.InRange(wit.CurrentHealth, 1000 - 173, 1000 - 76);
		Assert.NotNull(wit.transform.Find("HealthBar/HM Text(Clone)"));
		Event("EndAttack");

		int before = enemy.CurrentHealth;
		Host.Tap(KeyCode.D);
		Host.Tap(KeyCode.K);
		// The Effects event for attack 5 launches the Skill projectile.
		Event("Effects", 5);
		Assert.NotNull(Find("Skill(Clone)"));
		Host.Run(0.3f);
		Assert.True(enemy.CurrentHealth < before);
		// Within 0.3 s the projectile has hurt the enemy and been removed.
		Assert.Null(Find("Skill(Clone)"));
		Host.Run(0.3f);
		// The attack ends by itself here, with no EndAttack sent.
		Assert.Equal(0, Ani.GetInteger("Attacks"));
	}

	[Fact]
	public void PowerLevelFollowsTheBarAndIChargesIt()
	{
		Load("level1");
		var cl = P.GetComponent<ConfigLevel>();
		// At the starting 1000 power the player is on Level2, with its animator and SpeedKills2.
		Assert.Same(Pm.Level2, Ani.runtimeAnimatorController);
		Assert.Same(cl.SpeedKills2, Ctl.SpeedSkill);
		Host.Tap(KeyCode.L);
		Event("EndAttack");
		Host.Run(0.5f);
		// L spends 500, and at 500 the player drops to Level1's animator, damage table and skill
		// costs.
		Assert.Equal(500, Pm.CurrentPower);
		Assert.Same(Pm.Level1, Ani.runtimeAnimatorController);
		Assert.Same(cl.Dames1, P.GetComponent<DamesManager>().dames);
		Assert.Same(cl.SkillPowers1, Pm.SkillPower);

		// The charge animation's events start and stop the charge.
		Host.Press(KeyCode.I);
		Host.Frames();
		Assert.Equal(4, Ani.GetInteger("Attacks"));
		Event("StatePlusPW", 1);
		Host.Run(1);
		Host.Release(KeyCode.I);
		Host.Frames();
		Assert.Equal(0, Ani.GetInteger("Attacks"));
		Event("StatePlusPW", 0);
		Host.Frames();
		int charged = Pm.CurrentPower;
		// About one second of charging from 500 lands between 600 and 700, and the power holds
		// still once stopped.
		Assert.InRange(charged, 600, 700);
		Host.Run(0.2f);
		Assert.Equal(charged, Pm.CurrentPower);

		Host.Press(KeyCode.I);
		Host.Frames();
		Event("StatePlusPW", 1);
		Host.Run(2.5f);
		// A longer charge ends at 1000, where Level2 and Dames2 come back.
		Assert.Equal(1000, Pm.CurrentPower);
		Assert.Same(Pm.Level2, Ani.runtimeAnimatorController);
		Assert.Same(cl.Dames2, P.GetComponent<DamesManager>().dames);
	}

	[Fact]
	public void PickupsHealAddPowerAndLendMaxPowerFor30s()
	{
		Load("level1");
		var cl = P.GetComponent<ConfigLevel>();
		var bar = Find("power").GetComponent<Image>();
		Hm.MinusHealth(500, 1, Vector2.zero);
		Pm.UsePower(500);
		P.transform.position = Find("HP").transform.position;
		Host.Frames();
		// Damage and power use both left 500, and the HP pickup adds 100 health.
		Assert.Equal(600, Hm.currentHealth);
		AtPlayer<Plus>("MP").PlusMP = true;
		Host.Frames();
		// The MP pickup adds 100 power, from 500 to 600.
		Assert.Equal(600, Pm.CurrentPower);
		var enemy = Find("Enemy").GetComponent<EnmitysHealth>();
		enemy.MinusHealth(1000, Vector2.zero);
		Host.Frames(6);
		// Killing the enemy drops a coin that rises more than a unit above it within six frames.
		Assert.True(Find("Coin(Clone)").transform.position.y > enemy.transform.position.y + 1);

		AtPlayer<Plus>("Max").PlusMaxPower = true;
		Host.Frames();
		Assert.True(P.transform.Find("Max Power").gameObject.activeSelf);
		Assert.Same(Ctl.MFullPower.shader, P.GetComponent<SpriteRenderer>().material.shader);
		Assert.Equal(1.5f, Ctl.PlusDame);
		Assert.Equal(Library.HexColor("#00BFFFFF"), bar.color);
		// Under max power the costs at indexes 4 and 5 are halved (200 to 100, 300 to 150), and
		// damage is multiplied by 1.5.
		Assert.Equal(new[] { 0, 50, 100, 0, 100, 150, 500 }, cl.SkillPowers1);
		Assert.Equal(new[] { 0, 50, 100, 0, 100, 150, 500 }, cl.SkillPowers2);
		Time.timeScale = 10;
		// The effect lasts 30 s as counted by Host.Run: it is still on at 29.5 and gone by 30.1,
		// after which shader, multiplier, bar colour and costs return.
		Host.Run(29.5f);
		Assert.True(P.transform.Find("Max Power").gameObject.activeSelf);
		Host.Run(0.6f);
		Assert.False(P.transform.Find("Max Power").gameObject.activeSelf);
		Assert.Same(Ctl.Mdefault.shader, P.GetComponent<SpriteRenderer>().material.shader);
		Assert.Equal(1, Ctl.PlusDame);
		Assert.Equal(Library.HexColor("#FFB800FF"), bar.color);
		Assert.Equal(new[] { 0, 50, 100, 0, 200, 300, 500 }, cl.SkillPowers1);
		Assert.Equal(new[] { 0, 50, 100, 0, 200, 300, 500 }, cl.SkillPowers2);

		// A second pickup while max power lasts starts its 30 s afresh.
		AtPlayer<Plus>("Max").PlusMaxPower = true;
		Host.Run(20);
		// The second pickup at 20 s restarts the timer, so the effect is still on at 35 and off by
		// 50.5 (20 + 30).
		AtPlayer<Plus>("Max").PlusMaxPower = true;
		Host.Run(15);
		Assert.True(P.transform.Find("Max Power").gameObject.activeSelf);
		Host.Run(15.5f);
		Assert.False(P.transform.Find("Max Power").gameObject.activeSelf);
		Assert.Equal(new[] { 0, 50, 100, 0, 200, 300, 500 }, cl.SkillPowers1);
	}

	[Fact]
	public void HeartsAddALifeAndAnEnemysHeartDropsWhereItDied()
	{
		Load("level1");
		P.transform.position = Find("Heart Holder").transform.position;
		Host.Frames(2);
		// The Heart Holder pickup raises the hearts from 3 to 4, and the HUD shows two digits.
		Assert.Equal(4, Library.heart);
		Assert.Equal("04", Find("THeart").GetComponent<Text>().text);
		Assert.Null(Find("Heart Holder"));

		var wit = WitEnemy(new Vector2(5, 0));
		var drop = Host.Prefab(Scenes.Obj("Dropped"));
		// The Heart script sits on a child of the Wit and is given the prefab to drop.
		Host.Build(() => Scenes.Add<Heart>(Scenes.Obj("Heart", wit.transform)).obj = drop);
		Host.Frames();
		// Wit's 1000 health comes off at once.
		wit.ChangedHealth(-1000);
		Host.Frames();
		var at = wit.transform.position;
		// The drop happens when the enemy is destroyed, at the position it had, and its Heart
		// child goes with it.
		Object.Destroy(wit.gameObject);
		Host.Frames(2);
		Assert.Equal(at, Find("Dropped(Clone)").transform.position);
		Assert.Null(Find("Heart"));
	}

	[Fact]
	public void DamageKnocksBackAndDeathsSpendHeartsUntilTheLoseMenu()
	{
		Load("level1");
		Host.Hold(KeyCode.D, 1.3f);
		// Walking 1.3 s right stores a respawn point at x 10.
		Assert.Equal(new Vector3(10, 0), Library.SavePosition);
		Hm.MinusHealth(100, -1, Vector2.zero);
		Assert.Equal(900, Hm.currentHealth);
		Assert.Equal(0.9f, Find("Life").transform.localScale.x, 3);
		// A -1 direction gives a knockback of -5 on x, and the Life bar shrinks to 900/1000 = 0.9.
		Assert.Equal(-5, Rig.velocity.x);
		Hm.lockHealth = true;
		// While lockHealth is set, damage is ignored.
		Hm.MinusHealth(100, -1, Vector2.zero);
		Assert.Equal(900, Hm.currentHealth);
		Hm.lockHealth = false;

		for (int heart = 2; heart >= 0; heart--)
		{
			// Each death plays Dead. The Dead event and 2.1 s later take one heart off (3, 2, 1,
			// 0), and while hearts remain the player respawns at x 10 with full health.
			Hm.MinusHealth(1000, -1, Vector2.zero);
			Host.Frames();
			Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
			Event("Dead");
			Host.Run(2.1f);
			Assert.Equal(heart, Library.heart);
			Assert.Equal("0" + heart, Find("THeart").GetComponent<Text>().text);
			if (heart == 0) break;
			Assert.Equal(1000, Hm.currentHealth);
			Assert.Equal(10, P.transform.position.x);
		}
		// On the last heart the lose menu replaces the controls and the player is deactivated.
		Assert.True(Find("Lose Menu").activeSelf);
		Assert.False(Find("Control Freark").activeSelf);
		Assert.False(P.activeSelf);
	}

	[Fact]
	public void DeadGroundAndPerventZonesKillAtOnce()
	{
		Load("level1");
		AtPlayer<pervent>("Zone");
		Host.Frames();
		// A pervent zone takes all health at once and marks the player dead.
		Assert.Equal(0, Hm.currentHealth);
		Assert.True(Hm.dead);

		Load("level1");
		// A thin trigger marked "DeadGround" just below the player kills on contact.
		Host.Build(() => Scenes.Box(Scenes.Obj("Lava", null, new Vector2(0, -1), null, "DeadGround"), 1, 0.2f, true));
		Host.Frames();
		Assert.Equal(0, Hm.currentHealth);
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
	}

	[Fact]
	public void EscapePausesAndTheMenuResumesRestartsOrExits()
	{
		Load("level1");
		var pause = Find("Pause Menu");
		Host.Tap(KeyCode.Escape);
		// Escape stops time, shows the pause menu and hides the controls, and Resume undoes all
		// three.
		Assert.Equal(0, Time.timeScale);
		Assert.True(pause.activeSelf);
		Assert.False(Find("Control Freark").activeSelf);
		Host.Send(pause, "Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(pause.activeSelf);
		Assert.True(Find("Control Freark").activeSelf);

		Library.Myheart = 1;
		var old = P;
		Host.Tap(KeyCode.Escape);
		Host.Send(Find("Pause Menu"), "Restart");
		Host.Frames(2);
		// Restart destroys the old player, reloads the same level and resets hearts to 3.
		Assert.True(old == null);
		Assert.Equal("level1", SceneManager.GetActiveScene().name);
		Assert.Equal(3, Library.heart);
		Host.Hold(KeyCode.D, 0.5f);
		// Walking still moves the player, so time is running again after the restart.
		Assert.True(P.transform.position.x > 3);

		Library.Myheart = 1;
		Host.Tap(KeyCode.Escape);
		Host.Send(Find("Pause Menu"), "Exit");
		Host.Frames();
		Assert.Equal("Main Scene", SceneManager.GetActiveScene().name);
		Assert.Equal(3, Library.heart);
		// Exit goes to the main scene with hearts reset to 3 and time running again.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HudShowsCoinsTimeAndHeldDirection()
	{
		Load("level1");
		Find("Enemy").GetComponent<EnmitysHealth>().MinusHealth(300, Vector2.zero);
		Host.Frames();
		int coins = Library.GetCoins();
		// Killing the enemy pays 5 to 10 coins, shows them with two digits and fires the coin
		// icon's Plus trigger.
		Assert.InRange(coins, 5, 10);
		Assert.Equal(coins.ToString("00"), Find("TCoins").GetComponent<Text>().text);
		Assert.Contains("Plus", Find("ICoins").GetComponent<Animator>().triggers);
		Time.timeScale = 10;
		Host.Run(61.5f);
		Time.timeScale = 1;
		// At 61.5 s the clock reads minutes:seconds, "01:01".
		Assert.Equal("01:01", Find("Information").GetComponent<Information>().GetTime());

		var dpad = Find("DPad").GetComponent<DPad>();
		var image = dpad.GetComponent<Image>();
		foreach (var (key, sprite) in new[] { (KeyCode.A, dpad.Left), (KeyCode.D, dpad.Right), (KeyCode.W, dpad.Top), (KeyCode.S, dpad.Bottom) })
		{
			Host.Press(key);
			Host.Frames();
			// Each held direction shows its own DPad sprite.
			Assert.Same(sprite, image.sprite);
			Host.Release(key);
		}
		Host.Frames(2);
		// Two frames after the last release the default sprite is back.
		Assert.Same(dpad.Default, image.sprite);
	}
}
