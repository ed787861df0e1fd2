/*
 * Tests the level flow on the example layouts: the hole's star and unlock saving and the cleared
 * panel's buttons, dragon balls, camera following and limits, area activation, moving rocks, the
 * bridge and button, the chest-and-dragon ride and the tile and import helpers. Static helpers
 * move the player onto an object and advance frames so trigger callbacks run, then assertions read
 * Library's saved values, UI texts, colours and the active scene. Library values such as stars,
 * level and hearts are set before Load so the scene starts from them.
 */
using System.Linq;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The level's flow and objects, on the example's level layout.
public class FlowTests : Stage
{
	/// <summary>
	/// Looked up on each call, so it still finds the player after a scene reload.
	/// </summary>
	internal static GameObject Player => Find("Player");
	internal static string Txt(string name) => Find(name).GetComponent<Text>().text;
	/// <summary>
	/// Placing the player on the object and running two frames lets its trigger notice the player.
	/// </summary>
	internal static void Touch(GameObject g, int frames = 2)
	{
		Player.transform.position = g.transform.position;
		Host.Frames(frames);
	}
	internal static GameObject Spot(string name, Vector2 at, float w = 1, float h = 1, Transform parent = null)
	{
		var g = Obj(name, parent, at);
		Box(g, w, h, true);
		return g;
	}
	/// <summary>
	/// After the button's message the panel's OnClose is sent twice, then two frames run for any
	/// scene change.
	/// </summary>
	static void Cleared(string button)
	{
		var panel = Find("Level Cleared");
		Host.Send(panel, button);
		Host.Send(panel, "OnClose");
		Host.Send(panel, "OnClose");
		Host.Frames(2);
	}

	[Fact]
	public void HoleSavesStarsAndUnlocksAndTheClearedPanelGoesHomeReloadsOrGoesOn()
	{
		// Level 3 starts with 1 star saved; two hearts left make the hole save 2 and unlock level
		// 4.
		Library.SetStar(3, 1);
		Load("level3");
		Library.Myheart = 2;
		Find("Information").GetComponent<Information>().UpdataCoins(7);
		Host.Run(2.1f);
		Touch(Find("hole(Clone)"));
		Assert.Equal((2, 4), (Library.GetStar(3), Library.GetLevel()));
		var stars = Enumerable.Range(1, 3).Select(i => Find("Star " + i).GetComponent<Image>().color);
		// Earned stars show white and unearned ones the given colour: two white and one brown for
		// 2 stars.
		Assert.Equal(new[] { Color.white, Color.white, Library.HexColor("#9B6626FF") }, stars);
		// Coins are padded to two digits and the 2.1 seconds played show as 00:02.
		Assert.Equal(("Coins : 07", "Time : 00:02"), (Txt("Coins"), Txt("Time")));

		Cleared("OnReload");
		Assert.Equal("level3", SceneManager.GetActiveScene().name);
		Assert.False(Find("Level Cleared").activeSelf);
		Touch(Find("hole(Clone)"));
		Cleared("OnNextLevel");
		// Going on waits 1.6 seconds before level4 is the active scene.
		Host.Run(1.6f);
		Assert.Equal("level4", SceneManager.GetActiveScene().name);
		Touch(Find("hole(Clone)"));
		Cleared("OnHome");
		Assert.Equal("Main Scene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HoleKeepsHigherStarsGivesAtMostThreeAndABossCallsItsOwnHole()
	{
		Library.SetStar(3, 3);
		Library.SetLevel(9);
		Load("level3");
		Library.Myheart = 1;
		Touch(Find("hole(Clone)"));
		// One heart would be 1 star, but the saved 3 stays, and the unlock at 9 is not lowered.
		Assert.Equal((3, 9), (Library.GetStar(3), Library.GetLevel()));

		Library.Myheart = 3;
		// Three hearts plus two bonus still save only 3 stars.
		Library.PlusHeart = 2;
		Load("level5");
		var boss = Enemy(new Vector2(-5, 0)).gameObject;
		var ch = Add<CallHole>(boss);
		(ch.hole, ch.scene) = (HolePrefab, "level9");
		Host.Frames();
		// Destroying the boss makes CallHole leave a hole at its position that leads to level9.
		Host.Send(boss, "DestroyThis");
		Touch(Find("hole(Clone)"));
		Assert.Equal(3, Library.GetStar(5));
		var made = Host.FindAll("hole(Clone)").Single(h => h.transform.position == new Vector3(-5, 0, 0));
		Assert.Equal("level9", made.GetComponent<hole>().scene);
	}

	[Fact]
	public void EnemyDropsADragonBallThatFliesToTheHudAndTheSeventhOpensAHole()
	{
		Load("level3");
		var ball = Host.Prefab(Obj("Dragonball"));
		Add<Rigidbody2D>(ball).gravityScale = 0;
		Box(ball, 1, 1, true);
		Add<SpriteRenderer>(ball);
		Add<CallHole>(ball).hole = HolePrefab;
		Add<DragonBall>(ball);
		var enemy = Find("Enemy");
		// ThemNgoc on the scene's walker drops the ball when it dies; the 300 damage below kills
		// it.
		Add<ThemNgoc>(enemy).dragonball = ball;
		var icon = Find("IDragonball");
		icon.transform.position = new Vector2(27, 4);
		Host.Frames();
		enemy.GetComponent<EnmitysHealth>().MinusHealth(300, Vector2.zero);
		Host.Frames();
		var drop = Find("Dragonball(Clone)");
		Touch(drop);
		// Collecting raises the count to 1, shown padded as 01; the ball then flies to the icon
		// and is gone within 1 second.
		Assert.Equal((1, "01"), (Library.TotalDragonball, Txt("TDragonball")));
		Host.Run(1);
		Assert.True(drop == null);
		Assert.Contains("Plus", icon.GetComponent<Animator>().triggers);

		Library.TotalDragonball = 6;
		Touch(Object.Instantiate(ball, new Vector2(40, 0), Quaternion.identity));
		// The seventh ball shows 07, resets the count to 0 and opens a hole at its own spot
		// leading to the next level, level4.
		Assert.Equal((0, "07"), (Library.TotalDragonball, Txt("TDragonball")));
		var made = Host.FindAll("hole(Clone)").Single(h => h.transform.position == new Vector3(40, 0, 0));
		Assert.Equal("level4", made.GetComponent<hole>().scene);
	}

	[Fact]
	public void CameraFollowsShakesKeepsInsideTheMapMovesToMovePosAndBackgroundsFollow()
	{
		Load("level1");
		var cam = Camera.main.transform;
		var mc = cam.GetComponent<MainCamera>();
		var hills = Obj("Hills", null, null, "BackGround");
		// The background layer is tagged BackGround; Parallax moves it half as far as the camera
		// moves.
		hills.transform.position = new Vector3(0, 0, -0.5f);
		Add<Parallaxing>(Obj("Parallax"));
		float x0 = cam.position.x;
		Host.Hold(KeyCode.D, 1);
		// After holding D for a second the camera trails the player by between 0.05 and 1 unit.
		Assert.InRange(cam.position.x, Player.transform.position.x - 1, Player.transform.position.x - 0.05f);
		Assert.Equal(0.5f * (cam.position.x - x0), hills.transform.position.x, 3);

		Host.Run(1);
		var rest = cam.position;
		Host.Frames();
		Assert.True((cam.position - rest).magnitude < 0.001f);
		// Seeding Random makes the shake offset repeatable; the shake has ended after 0.2 more
		// seconds.
		Random.InitState(1);
		mc.ShakeCamera(0.5f, 0.1f);
		Host.Frames();
		Assert.True((cam.position - rest).magnitude > 0.01f);
		Host.Run(0.2f);
		Assert.False(mc.IsShake);

		Player.transform.position = new Vector2(EndX - 1, 8);
		Host.Run(0.5f);
		// Near the map's right end the camera is clamped so its half-width stays inside: x is EndX
		// minus horzExtent, and y is held at 1.9.
		Assert.Equal(EndX - mc.horzExtent, cam.position.x, 3);
		Assert.Equal(1.9f, cam.position.y, 3);
		(mc.MoveCamera, mc.MovePos) = (true, new Vector2(3, 4));
		Host.Frames();
		Assert.Equal(new Vector3(3, 4, -10), cam.position);
	}

	[Fact]
	public void FlyCameraStaysInsideTheLimitMap()
	{
		Load("level13");
		var cam = Camera.main.transform;
		// The fly camera's margin is half a unit wider than its half-width.
		float half = cam.GetComponent<MainCamera>().horzExtent + 0.5f;
		Host.Run(0.5f);
		Assert.Equal((0f, 3.5f), (cam.position.x, cam.position.y));
		Player.transform.position = new Vector2(EndX + 5, 20);
		Host.Run(0.5f);
		// With the player past the end and high up, x clamps to EndX minus that margin and y to
		// 6.5.
		Assert.Equal(EndX - half, cam.position.x, 3);
		Assert.Equal(6.5f, cam.position.y, 3);
	}

	[Fact]
	public void AreasSwitchOnTheirObjectsAndTheCheckpointCallsTheManager()
	{
		Load("level1");
		// Builds an object that starts inactive so the test can see an area switch it on.
		GameObject Off(string name)
		{
			var g = Obj(name);
			g.SetActive(false);
			return g;
		}
		GameObject e1 = Off("E1"), e2 = Off("E2"), e3 = Off("E3"), e4 = Obj("E4");
		var op = Add<Optimization>(Spot("Area", new Vector2(5, 0)));
		op.Objs = new[] { e1 };
		var far = Add<Optimization>(Spot("Far", new Vector2(40, 0)));
		far.Objs = new[] { e2 };
		Add<CallOp>(Spot("Call", new Vector2(15, 0))).otz = far;
		// A 6 by 4 area centred at -5, reaching x -8 to -2, that handles E3 by the player's side.
		var big = Add<BigOptimization>(Spot("Big", new Vector2(-5, 0), 6, 4));
		(big.Obj, big.Left, big.E3, big.Right, big.E4) = (e3, true, true, true, false);
		var other = Add<BigOptimization>(Obj("Other Big"));
		other.Obj = e4;
		Add<OptimizationManager>(Obj("Optimization Manager")).BigOptimizations = new[] { big, other };
		// The checkpoint hands its big area to the manager, which turns E3 on and the other big
		// area's E4 off.
		Add<SavePosition>(Spot("Checkpoint 2", new Vector2(2, 0))).Obj = big.gameObject;
		Host.Frames();

		Touch(op.gameObject);
		// Entering an area turns its object on and destroys the area; CallOp does the same to an
		// area elsewhere.
		Assert.True(e1.activeSelf && op == null && !e2.activeSelf);
		Touch(Find("Call"));
		Assert.True(e2.activeSelf && far == null && Find("Call") == null);

		// At -7 E3 is on; at -3 and at -12 it is off.
		Player.transform.position = new Vector2(-7, 0);
		Host.Frames(2);
		Assert.True(e3.activeSelf);
		Player.transform.position = new Vector2(-3, 0);
		Host.Frames(2);
		Assert.False(e3.activeSelf);
		Player.transform.position = new Vector2(-12, 0);
		Host.Frames(2);
		Assert.False(e3.activeSelf);

		Touch(Find("Checkpoint 2"));
		Assert.True(e3.activeSelf && !e4.activeSelf);
		// The checkpoint also saves its position, (2, 0).
		Assert.Equal(new Vector3(2, 0, 0), Library.SavePosition);
	}

	[Fact]
	public void RocksBounceBetweenTheirMarkersAndTheSideRockCarriesThePlayer()
	{
		Load("level1");
		var rock = Obj("Rock", null, new Vector2(-5, 2));
		Add<Rigidbody2D>(rock).isKinematic = true;
		Box(rock, 1, 0.5f);
		var rw = Add<RockWalk>(rock);
		(rw.TopBottom, rw.mask_endpos) = (true, LayerMask.GetMask("EndPos"));
		// Markers on EndPos at y 4.5 and 0.5 make the rock turn back.
		foreach (var y in new[] { 4.5f, 0.5f }) Box(Obj("Rock End", null, new Vector2(-5, y), null, "EndPos"), 0.2f, 0.2f, true);
		Player.transform.position = new Vector2(-5, 3.25f);
		Host.Run(0.45f);
		// The player stands on the rock about 1.2 above it; its Speed flips from -3 to 3 at the
		// markers.
		Assert.InRange(Player.transform.position.y - rock.transform.position.y, 1.1f, 1.3f);
		Host.Run(0.15f);
		Assert.Equal(-3, rw.Speed);
		Host.Run(0.8f);
		Assert.Equal(3, rw.Speed);
		Assert.InRange(rock.transform.position.y, 1.5f, 3.5f);

		var side = Spot("Side Rock", new Vector2(5, 0), 2, 3);
		Add<RockWalk>(side).LeftRight = true;
		Player.transform.position = new Vector2(5, 0);
		Host.Run(0.6f);
		// The side rock takes the player as a child and carries them past x 8; moving away
		// unparents them.
		Assert.Equal(side.transform, Player.transform.parent);
		Assert.InRange(Player.transform.position.x, 8, side.transform.position.x);
		Player.transform.position = new Vector2(-8, 0);
		Host.Frames(2);
		Assert.Null(Player.transform.parent);
	}

	[Fact]
	public void BridgeFlickersButtonFreesItsObjectLockGroundShowsAndInitsMakesCopies()
	{
		Load("level1");
		var bridge = Add<BridgeFlicker>(Obj("Bridge", null, new Vector2(-3, 5)));
		var plank = Obj("Plank", bridge.transform);
		var sprites = new[] { Add<SpriteRenderer>(plank), Add<SpriteRenderer>(Obj("Fire", plank.transform)), Add<SpriteRenderer>(Obj("Board", bridge.transform)) };
		var solid = Box(plank, 1, 1);
		var door = Obj("Door", null, new Vector2(-5, 3));
		var rig = Add<Rigidbody2D>(door);
		rig.constraints = RigidbodyConstraints2D.FreezeAll;
		Box(door, 1, 1);
		var button = Spot("Button", new Vector2(-8, 0));
		var paint = Add<SpriteRenderer>(button);
		Add<blackButton>(button).obj = door;
		var lockGround = Spot("Lock", new Vector2(8, 0));
		Add<LockGround>(lockGround);
		var wall = Obj("Wall", lockGround.transform);
		wall.SetActive(false);
		var maker = Obj("Maker", null, new Vector2(-6, 5));
		// Copies take the maker's mirrored scale; three are made and the maker is destroyed.
		maker.transform.localScale = new Vector3(-1, 1, 1);
		var make = Add<inits>(maker);
		(make.Obj, make.Total) = (Host.Prefab(Obj("Stone")), 3);

		Host.Run(0.55f);
		// The bridge flickers off, sprites and solid box, within 0.55 seconds and is back half a
		// second later.
		Assert.DoesNotContain(sprites, s => s.enabled);
		Assert.False(solid.enabled);
		Assert.Equal(3, Host.FindAll("Stone(Clone)").Count(s => s.transform.localScale.x == -1));
		Assert.True(maker == null);
		Host.Run(0.5f);
		Assert.True(sprites.All(s => s.enabled) && solid.enabled);

		// A rock resting on the button does not release the door.
		var rock = Obj("Rock", null, new Vector2(-8, 0));
		Add<Rigidbody2D>(rock);
		Box(rock, 0.5f, 0.5f);
		Host.Frames(2);
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, rig.constraints);
		Object.Destroy(rock);
		Touch(button);
		// The player on the button leaves the door free to move vertically only and turns the
		// button blue.
		Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, rig.constraints);
		Assert.Equal(Library.HexColor("#00A0FFFF"), paint.color);
		// The lock ground freezes the door again, paints the button black, shows its wall and
		// disables its own collider.
		Touch(lockGround);
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, rig.constraints);
		Assert.Equal(Color.black, paint.color);
		Assert.True(wall.activeSelf);
		Assert.False(lockGround.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void ChestWakesTheDragonThatCarriesThePlayerAndLeavesACheckpoint()
	{
		Load("level1");
		Find("Ground").SetActive(false);
		// The level's ground is swapped for a short strip so the dragon flies from it to the
		// Landing block at x 2.
		Box(Obj("Near", null, new Vector2(-8, -1.5f), "Ground", "Ground"), 8, 1);
		var dragon = Obj("dragon", null, new Vector2(-6, 1.5f));
		Add<Rigidbody2D>(dragon).isKinematic = true;
		// The dragon's 1 by 1 body starts as a trigger and turns solid once the chest is opened.
		var body = Box(dragon, 1, 1, true);
		Box(dragon, 1, 3, true);
		var speech = Obj("Speech", dragon.transform);
		Add<Dragon>(dragon).mask_ground = LayerMask.GetMask("Ground");
		Box(Obj("Landing", null, new Vector2(2, 1.5f), null, "Ground"), 1, 1);
		var chest = Spot("Chest", new Vector2(-8, 0));
		Add<Chest>(chest);
		Host.Frames();

		Touch(chest);
		Assert.True(!body.isTrigger && chest == null && !speech.activeSelf);
		Player.transform.position = dragon.transform.position + new Vector3(0, 1.5f);
		Host.Frames(2);
		// Standing on it locks the player's horizontal control while it flies.
		Assert.True(Player.GetComponent<Controller>().LockX);
		Host.Run(0.8f);
		Assert.True(Player.transform.position.x > -3.5f && Player.transform.position.y > 2.5f);
		Host.Run(0.7f);
		// After landing the player is level with it, the body is a trigger again, control is
		// unlocked and its position becomes the save point.
		Assert.InRange(Player.transform.position.x - dragon.transform.position.x, -0.1f, 0.1f);
		Assert.True(dragon.transform.position.x > 0);
		Assert.True(body.isTrigger);
		Assert.False(Player.GetComponent<Controller>().LockX);
		Assert.Equal(dragon.transform.position, Library.SavePosition);
		Host.Run(0.6f);
		Assert.True(dragon == null);
	}

	[Fact]
	public void TileShowsInItsSliceOpacityIsSetAndTheImporterComplains()
	{
		MeshRenderer tile = null, layer = null, other = null;
		Host.Build(() =>
		{
			tile = Add<MeshRenderer>(Obj("Tile"));
			var anim = Add<TileAnimator>(tile.gameObject);
			(anim.StartTime, anim.Duration, anim.TotalAnimationTime) = (0.2f, 0.2f, 0.6f);
			layer = Add<MeshRenderer>(Obj("Layer"));
			other = Add<MeshRenderer>(Obj("Other Layer"));
			layer.material = other.material = new Material(Shader.Find("Tiled2Unity/Default"));
			Add<TiledInitialShaderProperties>(layer.gameObject).InitialOpacity = 0.5f;
			Add<TiledInitialShaderProperties>(other.gameObject);
			Add<ImportBehaviour>(Obj("Map")).Tiled2UnityXmlPath = "Maps/level.xml";
		});
		// The opacity component sets the material colour's alpha; without a value the colour stays
		// white.
		Assert.Equal(new Color(1, 1, 1, 0.5f), layer.material.GetColor("_Color"));
		Assert.Equal(Color.white, other.material.GetColor("_Color"));
		// Frame counts are cumulative, so visibility is read after 5, 15, 25 and 45 frames.
		var seen = new[] { 5, 10, 10, 20 }.Select(n => { Host.Frames(n); return tile.enabled; });
		Assert.Equal(new[] { false, true, false, true }, seen);
		// The importer reports an error when it is left in the scene.
		Assert.Contains("ImportBehaviour based on 'Maps/level.xml' left in scene after importing. Check if import was successful and remove this object from scene Map", Debug.errors);
	}
}
