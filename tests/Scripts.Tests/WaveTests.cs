/*
 * Checks the level scripts that gate progress: bosses, pitchforks, conditional doors, room and
 * player checks, and the NPC and still counters. Each test loads a level, builds a small
 * arrangement of objects with the Scenes and FlowTests helpers, adds the script, and runs a frame
 * so it starts. The test then kills or destroys the watched objects one at a time and checks the
 * "done/total" text, spawned prefabs, doors, the camera lock and the objects the script removes.
 * Gone runs frames after each Destroy because Unity removes the object only at the end of the
 * frame, and only then can the scripts count it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FlowTests;
using static Scenes;

// Boss and door conditions and waves, built as a level holds them on the example's layout.
public class WaveTests : Stage
{
	/// <summary>
	/// An enemy tagged "Enemys" with a 1×2 box, an animator and a HealthBar/Bar child, which
	/// EnemysHealth is added after.
	/// </summary>
	static EnemysHealth Foe(string name, Vector2 at = default)
	{
		var g = Obj(name, null, at, "Enemys");
		Add<Animator>(g);
		Box(g, 1, 2);
		Obj("Bar", Obj("HealthBar", g.transform).transform);
		return Add<EnemysHealth>(g);
	}
	/// <summary>
	/// Takes the health from full to exactly zero.
	/// </summary>
	static void Kill(EnemysHealth h) => h.ChangedHealth(-h.TotalHealth);
	/// <summary>
	/// Two frames by default. Callers pass 3 where the removal sets off a further step that must
	/// also finish.
	/// </summary>
	static void Gone(GameObject g, int frames = 2)
	{
		Object.Destroy(g);
		Host.Frames(frames);
	}
	static bool Locked(MainCamera mc, Vector2 at)
	{
		// Runs a frame, then requires the camera to be held still at the point (at z -10) and the
		// player's health to be locked.
		Host.Frames();
		return mc.MoveCamera && Camera.main.transform.position == new Vector3(at.x, at.y, -10) && Player.GetComponent<HealthManager>().lockHealth;
	}
	/// <summary>
	/// The arena holds an info child with a "Text" label and a "Doors" child, which the counting
	/// scripts update and open.
	/// </summary>
	static GameObject Arena(out Text text, string info = "info")
	{
		var arena = Obj("Arena");
		text = Label("Text", Obj(info, arena.transform).transform);
		Obj("Doors", arena.transform);
		return arena;
	}

	[Fact]
	public void BossMoreAndBosslv18OpenTheWayWhenTheirEnemiesAreGone()
	{
		Load("level18");
		var lockGround = Obj("Lock Ground");
		var more = Obj("Boss More", null, new Vector2(-5, 3));
		var boss = Foe("Boss", new Vector2(-2, 3));
		boss.transform.parent = more.transform;
		// The hole spawned through CallHole is set to lead to level19.
		Add<BossMore>(more).Dragonball = Host.Prefab(Obj("Dragonball"));
		var ch = Add<CallHole>(more);
		(ch.hole, ch.scene) = (HolePrefab, "level19");
		var arena = Spot("Boss 18", new Vector2(-5, 0), 4, 4);
		var doors = Obj("Doors", arena.transform);
		// Four stages and the doors, each holding one "Enemy" child and starting inactive.
		var stages = Enumerable.Range(1, 4).Select(i => Obj("b" + i, arena.transform)).ToArray();
		foreach (var g in stages.Append(doors))
		{
			Obj("Enemy", g.transform);
			g.SetActive(false);
		}
		// This hole is a child of the arena and starts hidden.
		var hole = (GameObject)Object.Instantiate(HolePrefab, new Vector2(-5, 0), Quaternion.identity, arena.transform);
		hole.SetActive(false);
		Add<Bosslv18>(arena);
		Host.Frames();

		Kill(boss);
		Host.Frames();
		Gone(boss.gameObject);
		// The boss's death removes Lock Ground and Boss More, drops the Dragonball where the boss
		// stood, and places a hole at Boss More's position.
		Assert.True(lockGround == null && more == null);
		Assert.Equal(new Vector3(-2, 3, 0), Find("Dragonball(Clone)").transform.position);
		Assert.Contains(Host.FindAll("hole(Clone)"), h => h.transform.position == new Vector3(-5, 3, 0) && h.GetComponent<hole>().scene == "level19");

		Touch(arena);
		Assert.True(doors.activeSelf);
		for (int i = 0; i < 4; i++)
		{
			// Stages open one at a time: after i stage enemies are gone, i + 1 stages are active.
			Assert.Equal(i + 1, stages.Count(s => s.activeSelf));
			Gone(stages[i].transform.GetChild(0).gameObject, 3);
		}
		// After the last stage the hole is shown and moved out of the arena, so it survives when
		// the arena is destroyed.
		Assert.True(hole.activeSelf && hole.transform.parent == null && arena == null);
	}

	[Fact]
	public void PitchforkOpensItsObjectOrFinishesItsBossAndDoorsBlowWhenTheirFoesAreGone()
	{
		Load("level8");
		var boss = Foe("Boss", new Vector2(-6, 3));
		var gate = Obj("Gate");
		gate.SetActive(false);
		var forks = new[] { Foe("Pitchfork"), Foe("Pitchfork") };
		Add<Pitchfork>(forks[0].gameObject).obj = gate;
		var fork = Add<Pitchfork>(forks[1].gameObject);
		(fork.IsBoss, fork.Health) = (true, boss);
		var warden = Foe("Warden", new Vector2(-8, 3));
		var door = Add<Animator>(Obj("Door", Obj("doors", warden.transform).transform));
		Add<DoorWarning>(warden.gameObject);
		var cond = Spot("Condition", new Vector2(-4, 0), 3, 3);
		var gateway = Add<Animator>(Obj("Door", Obj("doors", cond.transform).transform));
		Label("Text", Obj("info kills", cond.transform).transform);
		var foes = new[] { Obj("Foe"), Obj("Foe") };
		Add<ConditionDoor>(cond).Enemys = foes;
		// Both door animators start off so the tests can see which scripts turn them on.
		door.enabled = gateway.enabled = false;
		Host.Frames();
		// ConditionDoor counts the two foes it was given.
		Assert.Equal("0/2", Txt("Text"));

		foreach (var h in forks.Append(warden)) Kill(h);
		Host.Frames();
		// The fourth AudioSource on Sound Effects has been played once, for the warden's door.
		Assert.True(gate.activeSelf && boss.IsDead && door.enabled);
		var sound = Find("Sound Effects").GetComponents<AudioSource>()[3];
		Assert.Equal(1, sound.playCount);

		Touch(cond);
		Gone(foes[0]);
		Assert.Equal("1/2", Txt("Text"));
		// One of the two foes is not enough to open the gateway.
		Assert.False(gateway.enabled);
		Gone(foes[1], 3);
		Assert.Equal("2/2", Txt("Text"));
		Assert.True(gateway.enabled);
		// Opening the gateway plays the same sound a second time.
		Assert.Equal(2, sound.playCount);
		Gone(gateway.gameObject);
		// Once its door is gone, the condition object removes itself.
		Assert.True(cond == null);
	}

	[Fact]
	public void CheckPlayerWakesItsRoomPlayerCheckEndsTheBossAndCreateObjectShowsItsPrize()
	{
		Load("level10");
		var room = Obj("Room");
		var parts = new[] { Obj("Boxs", room.transform), Obj("Lazes", room.transform) };
		var check = Spot("Check", new Vector2(-5, 0), 1, 1, room.transform);
		Add<CheckPlayer>(check);
		var boss = Obj("Boss");
		boss.SetActive(false);
		var minions = new[] { Obj("Minion"), Obj("Minion") };
		var watch = Spot("Player Check", new Vector2(-8, 0));
		var pc = Add<PlayerCheck>(watch);
		(pc.obj, pc.CheckObjs) = (boss, minions);
		var ch = Add<CallHole>(watch);
		(ch.hole, ch.scene) = (HolePrefab, "level11");
		var foe = Enemy(new Vector2(-3, 0));
		var prize = Obj("Prize");
		Add<CreateObject>(foe.gameObject).obj = prize;
		foreach (var g in parts.Append(prize)) g.SetActive(false);
		Host.Frames();

		Touch(check);
		// Touching the check wakes the room's parts, tags the room "Enemys" and removes the check.
		Assert.True(parts.All(p => p.activeSelf) && room.tag == "Enemys" && check == null);
		Touch(watch);
		Assert.True(boss.activeSelf);
		Gone(minions[0]);
		// The boss stays while any watched minion is still alive.
		Assert.True(boss != null && watch != null);
		Gone(minions[1]);
		Assert.True(boss == null && watch == null);
		// With both minions gone, the boss and the watcher are removed and a hole to level11
		// appears where the watcher stood.
		Assert.Contains(Host.FindAll("hole(Clone)"), h => h.transform.position == new Vector3(-8, 0, 0) && h.GetComponent<hole>().scene == "level11");

		foe.GetComponent<EnmitysHealth>().MinusHealth(300, Vector2.zero);
		Host.Frames();
		Assert.True(prize.activeSelf);
		// Killing the foe shows the prize, and CreateObject then removes itself.
		Assert.Null(foe.GetComponent<CreateObject>());
	}

	[Fact]
	public void NPClv6KeepsTenEnemiesCountsTwentyThenTheSixOfStepTwo()
	{
		Load("level6");
		var arena = Obj("Arena");
		var info = Obj("Info", arena.transform);
		var images = new[] { Picture("Image (1)", info.transform).gameObject, Picture("Image (2)", info.transform).gameObject };
		images[1].SetActive(false);
		var text = Label("Text", info.transform);
		var step2 = Obj("Step2", arena.transform);
		for (int i = 0; i < 6; i++) Obj("Frog", step2.transform);
		step2.SetActive(false);
		var npc = Obj("NPC", arena.transform, new Vector2(-3, 3));
		var anim = Add<Animator>(npc);
		var n = Add<NPClv6>(npc);
		GameObject Wall(float x, float y)
		{
			var g = Obj("Wall", null, new Vector2(x, y));
			Box(g, 1, 1, true);
			return g;
		}
		(n.Left, n.Right, n.Top, n.Bottom) = (Wall(-8, 3), Wall(2, 3), Wall(-3, 8), Wall(-3, -1));
		(n.Enemy, n.Dragonball) = (Host.Prefab(Obj("Robot")), Host.Prefab(Obj("Dragonball")));
		Host.Frames();
		Assert.Equal(10, Host.FindAll("Robot(Clone)").Length);
		// Ten robots are kept alive, all spawned between x -6 and 0.
		Assert.True(Host.FindAll("Robot(Clone)").All(r => r.transform.position.x >= -6 && r.transform.position.x <= 0));

		for (int i = 1; i < 20; i++) Gone(Host.FindAll("Robot(Clone)")[0]);
		// Each destroyed robot is replaced until 20 are counted: after 19 deaths, 10 are still
		// alive.
		Assert.Equal(("19/20", 10), (text.text, Host.FindAll("Robot(Clone)").Length));
		Gone(Host.FindAll("Robot(Clone)")[0]);
		// The 20th death clears the robots and moves on to the six frogs of Step2, swapping the
		// info images.
		Assert.Equal(("0/6", 0), (text.text, Host.FindAll("Robot(Clone)").Length));
		Assert.True(step2.activeSelf && !images[0].activeSelf && images[1].activeSelf);
		foreach (Transform frog in step2.transform) Gone(frog.gameObject);
		Assert.Equal("6/6", text.text);
		// All six frogs gone ends the NPC in its Dead state.
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
		Host.Send(npc, "OnDestroyParent");
		Host.Frames();
		// The OnDestroyParent event removes the arena and leaves a Dragonball.
		Assert.True(arena == null && Find("Dragonball(Clone)") != null);
	}

	[Fact]
	public void NPClv9CountsTheEnemiesGetEnemysFindsThenMovesTheCameraAndOpensTheDoors()
	{
		Load("level9");
		var arena = Arena(out var text);
		var group = Obj("Group", Obj("BQ").transform);
		var foes = new[] { Obj("Robot", group.transform), Obj("Spider", group.transform), Obj("Robot", group.transform) };
		GameObject npc = null;
		Host.Build(() =>
		{
			npc = Obj("NPC", arena.transform);
			Add<Animator>(npc);
			Add<NPClv9>(npc).DragonBall = Host.Prefab(Obj("Dragonball"));
			Add<GetEnemys>(npc).BQ = group.transform.parent.gameObject;
		});
		var mc = Camera.main.GetComponent<MainCamera>();
		var rig = Player.GetComponent<Rigidbody2D>();
		Host.Frames();
		// Only the two Robots under the group count, so the Spider is left out of "0/2".
		Assert.Equal("0/2", text.text);
		Gone(foes[0]);
		Assert.Equal("1/2", text.text);
		Gone(foes[2]);
		Assert.Equal("2/2", text.text);
		Assert.True(Locked(mc, new Vector2(55.8f, -14.79f)) && Player.GetComponent<Controller>().LockX);
		// The camera and the player are held, with the body fully frozen, while the doors open.
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, rig.constraints);
		Host.Run(1);
		// The doors are off after 1 s, and after a further 0.5 s every lock is released.
		Assert.False(Find("Doors").activeSelf);
		Host.Run(0.5f);
		Assert.False(mc.MoveCamera || Player.GetComponent<Controller>().LockX || Player.GetComponent<HealthManager>().lockHealth);
		Assert.Equal(RigidbodyConstraints2D.FreezeRotation, rig.constraints);
		Assert.True(npc.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dead"));
		Host.Send(npc, "OnDestroyParent");
		Host.Frames();
		Assert.True(arena == null && Find("Dragonball(Clone)") != null);
	}

	[Fact]
	public void NPClv21RefillsFrogsUntilItsTotalThenOpensTheDoors()
	{
		Load("level20");
		var arena = Arena(out var text);
		Obj("Left", arena.transform, new Vector2(-8, 0));
		Obj("Right", arena.transform, new Vector2(-2, 0));
		var frogs = new[] { Obj("Frog"), Obj("Frog") };
		var npc = Obj("NPC", arena.transform, new Vector2(-5, 2));
		Add<Animator>(npc);
		var n = Add<NPClv21>(npc);
		(n.Frogs, n.Frog, n.Total, n.CameraPosition) = (frogs, Host.Prefab(Obj("Frog")), 3, new Vector2(7, 3));
		var mc = Camera.main.GetComponent<MainCamera>();
		Host.Frames();
		Assert.Equal("0/3", text.text);
		Gone(frogs[0]);
		var spawned = Find("Frog(Clone)").transform.position;
		// Each frog death spawns a replacement at the NPC's height of 2, between the Left marker
		// at -8 and the Right marker at -2.
		Assert.True(text.text == "1/3" && spawned.y == 2 && spawned.x >= -8 && spawned.x <= -2);
		Gone(frogs[1]);
		Gone(Find("Frog(Clone)"));
		Assert.Equal("3/3", text.text);
		// Once the total is reached no further frog is spawned.
		Assert.Empty(Host.FindAll("Frog(Clone)"));
		Assert.True(Locked(mc, new Vector2(7, 3)));
		Host.Run(1.5f);
		// After 1.5 s the doors are open and the camera and player are free.
		Assert.False(Find("Doors").activeSelf || mc.MoveCamera || Player.GetComponent<Controller>().LockX);
		Assert.True(npc.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dead"));
	}

	[Fact]
	public void StillCountsRobotsThenFrogsAndOpensItsBoxes()
	{
		Load("level12");
		var still = Obj("Still");
		var info = Obj("Info", still.transform);
		var text = Label("Total", Obj("Panel", info.transform).transform);
		var icon = Add<SpriteRenderer>(Obj("Icon", info.transform));
		var boxes = Obj("Boxs", still.transform);
		var shut = new[] { Obj("Box 1", boxes.transform), Obj("Box 2", boxes.transform) };
		// Two areas, at x 20 and x 10, each with a Start child.
		foreach (var x in new[] { 20, 10 }) Obj("Start", Obj("Area", still.transform, new Vector2(x, 0)).transform, new Vector2(-4, 0));
		foreach (var b in shut) b.SetActive(false);
		GameObject robot = Obj("Robot"), frog = Obj("Frog");
		var s = Add<still>(still);
		(s.enmitys1, s.enmitys2, s.totals, s.frog) = (new[] { robot }, new[] { frog }, new[] { 2, 1 }, Blank("frog"));
		(s.robot, s.Frog) = (Host.Prefab(Obj("Robot")), Host.Prefab(Obj("Frog")));
		var mc = Camera.main.GetComponent<MainCamera>();
		Host.Frames();
		// The first stage needs 2 robots, from totals[0].
		Assert.Equal("0/2", text.text);
		Gone(robot);
		Assert.Equal("1/2", text.text);
		Host.Run(1);
		var again = Find("Robot(Clone)");
		// About one second after a robot dies, a new one appears between x 6 and 10.
		Assert.InRange(again.transform.position.x, 6, 10);
		Gone(again);
		Assert.Equal("2/2", text.text);
		// The second robot death holds the camera at (92, 0) while the next stage starts.
		Assert.True(Locked(mc, new Vector2(92, 0)));
		Host.Run(0.3f);
		Assert.True(shut[0].activeSelf && icon.sprite == s.frog);
		// 0.3 s later the first box opens, the icon shows the frog sprite, and the count restarts
		// for 1 frog.
		Assert.Equal("0/1", text.text);
		Host.Run(1);
		// After another second the camera and health locks are released.
		Assert.False(mc.MoveCamera || Player.GetComponent<HealthManager>().lockHealth);
		Gone(frog);
		Assert.Equal("1/1", text.text);
		Host.Run(0.3f);
		// The frog's death opens the second box and hides the info panel.
		Assert.True(shut[1].activeSelf && !info.activeSelf);
	}

	[Fact]
	public void NnStillCountsItsTargetsAndOpensItsDoors()
	{
		Load("level15");
		var nn = Arena(out var text);
		var targets = new[] { Obj("Target"), Obj("Target") };
		Add<nn_still>(nn).objs = targets;
		var mc = Camera.main.GetComponent<MainCamera>();
		Host.Frames();
		Assert.Equal("0/2", text.text);
		Gone(targets[0]);
		Assert.Equal("1/2", text.text);
		Gone(targets[1]);
		Assert.Equal("2/2", text.text);
		// With both targets gone, the camera is held at its point and the player's sideways
		// movement is locked.
		Assert.True(Locked(mc, new Vector2(54.92f, -15.32f)) && Player.GetComponent<Controller>().LockX);
		Host.Run(1);
		Assert.False(Find("Doors").activeSelf);
		Host.Run(0.5f);
		// The doors open after 1 s, and all locks are released by 1.5 s.
		Assert.False(mc.MoveCamera || Player.GetComponent<Controller>().LockX || Player.GetComponent<HealthManager>().lockHealth);
	}
}
