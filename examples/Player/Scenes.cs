// The scenes the Unity player would load, built in code when SceneManager raises sceneLoaded: the objects, names,
// tags, layers, children, components and inspector fields that the game's scripts look up or are handed.
// Sprites, clips and materials are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds everything the game's scripts find by name, tag or layer: Install makes the shared
/// prefabs once, and the sceneLoaded handler it registers builds the menu or a level. Program calls
/// Install before the first LoadScene, so the handler is already registered and the prefab fields
/// below are filled by the time any scene is built.
/// </summary>
public static class Scenes
{
	// The characters by store index: the first is in Config's Character array, the others are loaded from Resources.
	public static readonly string[] Characters = { "Hero", "Goku Black", "Vegito", "Gotenks", "Ssjb Vegito" };
	/// <summary>
	/// Parallel to Characters: entry i of the store gets Prices[i] as its "Cost" label, and the
	/// loop in BuildMenu indexes both arrays with the same i, so the two arrays must keep the same
	/// length.
	/// </summary>
	public static readonly int[] Prices = { 0, 1000, 2000, 3000, 4000 };
	/// <summary>
	/// Traced through BuildLevel: the ground box is centred at y = GroundTop - 0.5 with height 1,
	/// so its top edge is at y = -1; it is centred at x = 60 / 2 - 5 = 25 with width 60 + 10 = 70,
	/// so it spans x = -10 to 60. The hole is placed at x = 45 and the "End Map" marker at x = 60.
	/// </summary>
	public const float GroundTop = -1, HoleX = 45, EndX = 60;

	/// <summary>
	/// Filled once by Install and reused by every scene: Character hands Popup to several fields
	/// and Effect to every skill-effect field, and Enemy passes Popup and Coin to EnmitysHealth.
	/// </summary>
	public static GameObject Hero, HolePrefab, Effect, Popup, Coin;

	/// <summary>
	/// The order matters: Popup and Effect must exist before the Character calls, because Character
	/// copies these fields into its components, and a null there would stay null.
	/// </summary>
	public static void Install()
	{
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			// Build index 0 is "Main Scene", and any other index is built as a level, with the
			// index passed through as the level number.
			if (scene.buildIndex == 0) BuildMenu();
			else BuildLevel(scene.buildIndex);
		};
		Popup = Host.Prefab(Obj("Popup"));
		Coin = Host.Prefab(Obj("Coin"));
		Add<Rigidbody2D>(Coin);
		Add<Coins>(Coin);
		Effect = Host.Prefab(Projectile());
		// The hole's target scene is not set here; each BuildLevel rewrites it on this prefab just
		// before cloning it.
		HolePrefab = Host.Prefab(Obj("hole", null, Vector2.zero, "Untagged"));
		Add<BoxCollider2D>(HolePrefab).isTrigger = true;
		Add<hole>(HolePrefab);
		// Only the first character is kept in a field, and it is the one handed to Config in every
		// level; the other characters are handed to Host.Register under their names.
		Hero = Character(Characters[0]);
		foreach (var name in Characters.Skip(1)) Host.Register(name, Character(name));
	}

	// Helpers: an object with a name, parent, position, tag and layer, and a component added to it.
	public static GameObject Obj(string name, Transform parent = null, Vector2? position = null, string tag = null, string layer = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		// Sets the local position, so a given position is relative to the parent when there is
		// one.
		if (position.HasValue) g.transform.localPosition = position.Value;
		if (tag != null) g.tag = tag;
		if (layer != null) g.layer = LayerMask.NameToLayer(layer);
		return g;
	}
	public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
	/// <summary>
	/// A 64 by 64 texture at 64 pixels per unit, with the pivot at its centre, gives a sprite that
	/// is one unit square.
	/// </summary>
	public static Sprite Blank(string name) => Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 64);
	/// <summary>
	/// Names are numbered from zero, so Blanks("star", 5) gives "star0" to "star4", and
	/// Clips("voice 1 ", 8) gives "voice 1 0" to "voice 1 7".
	/// </summary>
	public static Sprite[] Blanks(string name, int count) => Enumerable.Range(0, count).Select(i => Blank(name + i)).ToArray();
	/// <summary>
	/// 22050 samples at 44100 Hz on one channel make a half-second clip.
	/// </summary>
	public static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);
	public static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => Clip(name + i)).ToArray();
	public static Text Label(string name, Transform parent, string text = "", bool enabled = true)
	{
		var t = Add<Text>(Obj(name, parent));
		t.text = text;
		// A label built with enabled false keeps its GameObject active and only hides the Text
		// component, which Program's show command reports as "(hidden)".
		t.enabled = enabled;
		return t;
	}
	public static Image Picture(string name, Transform parent)
	{
		var g = Obj(name, parent);
		Add<Animator>(g);
		return Add<Image>(g);
	}
	public static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
	{
		var box = Add<BoxCollider2D>(g);
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}
	/// <summary>
	/// Tries GameObject.Find first and falls back to the first match from Host.FindAll when it
	/// gives null, so that Program's show and call commands and Status can still reach objects the
	/// first search misses.
	/// </summary>
	public static GameObject Find(string name) => GameObject.Find(name) ?? Host.FindAll(name).FirstOrDefault();

	// "Main Scene": the menu with its panels.
	static void BuildMenu()
	{
		var camera = Obj("Main Camera", null, null, "MainCamera");
		Add<Camera>(camera);
		var admob = Add<ADS>(Obj("Admob"));
		// Marks this ADS as the menu's own; the ADS added to each level camera leaves IsMainScene
		// unset.
		admob.IsMainScene = true;
		var canvas = Obj("Canvas").transform;
		Label("infoupdate", canvas, "Coming soon", false);
		Label("Info Plus", canvas, "", false);

		var warning = Add<Warning>(Obj("Warning", canvas));
		Add<Animator>(warning.gameObject);
		warning.content = Label("Content", warning.transform);

		var store = Add<Store>(Obj("Store", canvas));
		Add<Animator>(store.gameObject);
		store.Coins = Label("Coins", store.transform);
		store.OwnedButton = Blank("owned");
		store.BuyButton = Blank("buy");
		store.Warning = warning.gameObject;
		store.Shop = Obj("Shop", store.transform);
		// Shop entry i is named Characters[i] and shows Prices[i], and each entry holds an Icon
		// and a Button, with Cost and Lock under the Button.
		for (int i = 0; i < Characters.Length; i++)
		{
			var entry = Obj(Characters[i], store.Shop.transform);
			Picture("Icon", entry.transform);
			var button = Picture("Button", entry.transform);
			Label("Cost", button.transform, Prices[i].ToString());
			Obj("Lock", button.transform);
		}
		// The cross links are set only after both objects exist: warning and store refer to each
		// other, and so do warning and upgrade at 210 and 211.
		warning.store = store;
		admob.store = store;

		var upgrade = Add<Upgrade>(Obj("Upgrade", canvas));
		Add<Animator>(upgrade.gameObject);
		var one = Obj("1", upgrade.transform).transform;
		Picture("Star", one);
		Label("Coins", one);
		var upgradeButton = Picture("Upgrade", one);
		Add<Button>(upgradeButton.gameObject);
		Label("Text", upgradeButton.transform);
		Label("Info", one);
		Add<Button>(Picture("Cancel", one).gameObject);
		Picture("ICon", upgrade.transform);
		Add<Animator>(Obj("Panel", upgrade.transform));
		Label("Text", upgrade.transform);
		var two = Obj("2", upgrade.transform).transform;
		Obj("Bar", Obj("Damages", two).transform);
		Obj("Bar", Obj("Critical", two).transform);
		// Five star sprites and five entries in proportions and Olds, matching the five
		// characters; Icons and Names are sized from Characters directly.
		upgrade.Stars = Blanks("star", 5);
		upgrade.Icons = Blanks("icon", Characters.Length);
		upgrade.proportions = new[] { 80, 60, 40, 20, 0 };
		upgrade.Olds = new[] { 1000, 2000, 3000, 4000, 0 };
		upgrade.Names = Characters.ToArray();
		upgrade.warning = warning;
		warning.upgrade = upgrade;

		var credit = Add<Credit>(Obj("Credit", canvas));
		Add<Animator>(credit.gameObject);
		// Menu points at the Credit panel's own GameObject.
		credit.Menu = credit.gameObject;

		var select = Add<LevelSelect>(Obj("Level Select", canvas));
		Add<Animator>(select.gameObject);
		Obj("Title", select.transform);
		for (int i = 1; i <= 10; i++)
		{
			var button = Picture("Level " + i, select.transform);
			Label("Number", button.transform, i.ToString());
			Obj("Lock", button.transform);
		}
		Picture("Next", select.transform);
		Picture("Back", select.transform);
		// The two page pictures are children of the canvas, not of "Level Select", so deactivating
		// that panel does not hide them.
		select.pages = new[] { Picture("Page 1", canvas).gameObject, Picture("Page 2", canvas).gameObject };
		select.pagehide = Blank("page hide");
		select.pageshow = Blank("page show");
		(select.inext, select.iback, select.inext1, select.iback1) = (Blank("next"), Blank("back"), Blank("next off"), Blank("back on"));
		(select.Level1Star, select.Level2Star, select.Level3Star, select.levellock) = (Blank("1 star"), Blank("2 stars"), Blank("3 stars"), Blank("lock"));
		select.loading = Obj("Loading", canvas);
		select.loading.SetActive(false);

		var menu = Add<Buttons>(Obj("Menu", canvas));
		(menu.playSelect, menu.Store, menu.Warning, menu.Credit, menu.upgrade) =
			(select.gameObject, store.gameObject, warning.gameObject, credit.gameObject, upgrade.gameObject);
		var sound = Obj("Sound", canvas);
		Add<Menus>(sound).Tsound = Label("Text", sound.transform);
		Add<Rating>(Obj("Rating", canvas));
		Add<Shared>(Obj("Share", canvas)).store = store;
		// Panels are switched off only after their children and fields are in place, so the menu
		// opens with just "Menu", "Sound", "Rating", "Share" and the hidden labels active.
		foreach (var panel in new[] { warning.gameObject, store.gameObject, upgrade.gameObject, credit.gameObject, select.gameObject })
			panel.SetActive(false);
	}

	// A character prefab: a root named as the character, holding "Player" as its first child.
	static GameObject Character(string name)
	{
		// The root is turned into a prefab before "Player" and its children are added under it.
		var root = Host.Prefab(Obj(name));
		// "Player" gets both the tag and the layer "Player"; Enemy's mask_player is built from the
		// same layer name.
		var player = Obj("Player", root.transform, null, "Player", "Player");
		Add<Rigidbody2D>(player).freezeRotation = true;
		Box(player, 1, 2);
		Add<Animator>(player);
		Add<SpriteRenderer>(player).sprite = Blank(name);
		Add<AudioSource>(player);
		// A second AudioSource is added on purpose, so this object carries two.
		Add<AudioSource>(player);
		var aura = Obj("Max Power", player.transform);
		aura.SetActive(false);
		var right = Obj("Right", player.transform, new Vector2(0.6f, 0));
		var bottom = Obj("Bottom", player.transform, new Vector2(0, -1));
		var groundFx = Obj("GroundFX", player.transform, new Vector2(0, -1.2f), null, "GroundFX");
		Box(groundFx, 1, 0.2f, true);
		// GroundFX is a trigger box 1.2 units below the player's centre and starts inactive.
		groundFx.SetActive(false);

		var ctl = Add<Controller>(player);
		ctl.mask_ground = LayerMask.GetMask("Ground");
		ctl.mask_deadGround = LayerMask.GetMask("DeadGround");
		(ctl.Right, ctl.Bottom) = (right.transform, bottom.transform);
		ctl.Jump = 10;
		(ctl.DustJump, ctl.DeadEffect) = (Popup, Popup);
		(ctl.Mdefault, ctl.MFullPower) = (new Material(Shader.Find("Sprites/Default")), new Material(Shader.Find("Sprites/Full Power")));
		// The sprite starts with Mdefault, the same Material object held by the Controller, not a
		// copy of it.
		player.GetComponent<SpriteRenderer>().material = ctl.Mdefault;
		var pm = Add<PowerManager>(player);
		(pm.Level1, pm.Level2) = (new RuntimeAnimatorController { name = "Level 1" }, new RuntimeAnimatorController { name = "Level 2" });
		Add<HealthManager>(player).minusHealth = Popup;
		Add<SoundPlayer>(player).acs = Clips("voice", 8);
		var dm = Add<DamesManager>(player);
		dm.Attack = right;
		dm.HMText = HMText();

		var cl = Add<ConfigLevel>(player);
		// Both fields receive the one array of seven zero vectors.
		cl.FixPosEffect1 = cl.FixPosEffect2 = new Vector2[7];
		// Each of these arrays has seven entries, indexed in parallel; at index 3 every damage,
		// power, speed and distance value is 0 and singles is true.
		cl.SpeedKills1 = new float[] { 0, 0, 12, 0, 12, 12, 12 };
		cl.SpeedKills2 = new float[] { 0, 0, 15, 0, 15, 15, 15 };
		cl.SkillPowers1 = new[] { 0, 50, 100, 0, 200, 300, 500 };
		cl.SkillPowers2 = new[] { 0, 50, 100, 0, 200, 300, 500 };
		cl.Dames1 = new[] { 100, 120, 150, 0, 200, 250, 400 };
		cl.Dames2 = new[] { 120, 140, 180, 0, 240, 300, 500 };
		cl.Distances1 = cl.Distances2 = new[] { 1.5f, 1.5f, 2, 0, 3, 3, 5 };
		cl.singles1 = cl.singles2 = new[] { true, true, false, true, false, false, false };
		// All eight skill-effect fields share the one Effect prefab built by Projectile.
		cl.effect_skill_3_1 = cl.effect_skill_5_1 = cl.effect_skill_6_1 = cl.effect_skill_7_1 = Effect;
		cl.effect_skill_3_2 = cl.effect_skill_5_2 = cl.effect_skill_6_2 = cl.effect_skill_7_2 = Effect;
		cl.Acs1 = Clips("voice 1 ", 8);
		cl.Acs2 = Clips("voice 2 ", 8);
		var star = Host.Prefab(Obj("Star"));
		Add<SpriteRenderer>(star);
		cl.Star = star;
		cl.ImageStars = Blanks("badge", 5);
		return root;
	}

	// The floating damage number that DamesManager hangs under an enemy's health bar.
	static GameObject HMText()
	{
		// Made a prefab once for each character and stored in that character's DamesManager.
		var text = Host.Prefab(Obj("HM Text"));
		Add<Text>(text).fontSize = 100;
		// Gravity scale 0, so the number's body does not fall under gravity.
		Add<Rigidbody2D>(text).gravityScale = 0;
		Add<HMHandle>(text);
		return text;
	}

	// A skill's projectile: it flies, and hurts the first enemy it reaches through the player's DamesManager.
	static GameObject Projectile()
	{
		var shot = Obj("Skill");
		Add<Rigidbody2D>(shot).gravityScale = 0;
		Box(shot, 0.5f, 0.5f, true);
		Add<Animator>(shot);
		var skill = Add<Skills>(shot);
		(skill.timeDestroy, skill.IsDamage, skill.IsDestroy, skill.Index) = (2, true, true, 2);
		return shot;
	}

	// "level1" to "level20": one plain layout, the player at "sp0", a checkpoint, an enemy, pickups and the hole.
	static void BuildLevel(int level)
	{
		// Level 13 is the only one built as a flying level; the flag goes to both the camera and
		// Config.
		bool fly = level == 13;
		var camera = Obj("Main Camera", null, new Vector2(0, 0), "MainCamera");
		Add<Camera>(camera);
		var follow = Add<MainCamera>(camera);
		(follow.SmoothTimeX, follow.SmoothTimeY, follow.IsFly) = (0.1f, 0.1f, fly);
		follow.endmap = Obj("End Map", null, new Vector2(EndX, 0)).transform;
		Add<ADS>(camera);
		if (fly)
		{
			// MainCamera keeps the view right of "Limit Right" and left of "Limit Left".
			var limits = Obj("Limit Map").transform;
			// "Limit Right" is placed at x = -10 and "Limit Left" at x = 60, matching the left and
			// right ends of the ground.
			Box(Obj("Limit Right", limits, new Vector2(-10, 0)), 1, 20);
			Box(Obj("Limit Left", limits, new Vector2(EndX, 0)), 1, 20);
			Box(Obj("Limit Top", limits, new Vector2(0, 12)), 100, 1);
			Box(Obj("Limit Bottom", limits, new Vector2(0, -2)), 100, 1);
		}
		// A 2560 by 640 texture at 64 pixels per unit is 40 by 10 units, and the zero pivot puts
		// its bottom-left corner at the "Sky Sprite" position.
		Add<SpriteRenderer>(Obj("Sky Sprite", Obj("sky").transform)).sprite = Sprite.Create(new Texture2D(2560, 640), new Rect(0, 0, 2560, 640), Vector2.zero, 64);

		var ctf = Obj("Control Freark");
		var dpad = Obj("DPad", ctf.transform);
		Add<Image>(dpad);
		Add<Animator>(dpad);
		var d = Add<DPad>(dpad);
		(d.Default, d.Left, d.Right, d.Top, d.Bottom) = (Blank("dpad"), Blank("left"), Blank("right"), Blank("up"), Blank("down"));
		Add<Image>(Obj("Icon", Obj("Pause-Button", ctf.transform).transform));

		var info = Obj("Information");
		var information = Add<Information>(info);
		information.TCoins = Label("TCoins", info.transform, "00");
		Picture("ICoins", info.transform);
		Label("Warning", info.transform, "you can't fly here", false);
		Label("TDragonball", info.transform, "0/7");
		Picture("IDragonball", info.transform);
		information.ctf = ctf;
		var pause = Obj("Pause Menu", info.transform);
		var menus = Add<Menus>(pause);
		menus.ctf = ctf;
		// The pause and lose menus are built active, with their components in place, and only then
		// switched off.
		pause.SetActive(false);
		information.PauseMenu = pause;
		var lose = Obj("Lose Menu", info.transform);
		Add<Menus>(lose).ctf = ctf;
		Obj("Continue", lose.transform);
		lose.SetActive(false);
		information.loseMenu = lose;
		var cleared = Obj("Level Cleared", info.transform);
		Add<Animator>(cleared);
		Add<LevelCleared>(cleared);
		var panel = Obj("Panel", cleared.transform).transform;
		for (int i = 0; i < 3; i++) Picture("Star " + (i + 1), panel);
		Label("Time", panel);
		Label("Coins", panel);
		cleared.SetActive(false);

		var sounds = Obj("Sound Effects");
		Add<SoundEffects>(sounds).clips = Clips("effect", 4);
		for (int i = 0; i < 4; i++) Add<AudioSource>(sounds);
		// These HUD objects are built at the root of the scene rather than under "Information".
		Picture("Life", null);
		Picture("power", null);
		Picture("power (1)", null);
		Label("THeart", null, "03");
		Add<Animator>(Obj("IHeart"));
		var lifeEffect = Obj("Life effect");
		Add<ParticleSystem>(lifeEffect);
		Add<Renderer>(lifeEffect);
		Add<Animator>(Obj("Load")).enabled = false;
		Label("Tload", null, "Loading...", false);
		Label("Info Plus", null, "", false);

		// The spawn point "sp0" is at the origin, 1 unit above the top of the ground.
		Obj("sp0", null, new Vector2(0, 0));
		var config = Add<Config>(Obj("Config"));
		(config.Character, config.Active, config.IsFly) = (new[] { Hero }, true, fly);

		Box(Obj("Ground", null, new Vector2(EndX / 2 - 5, GroundTop - 0.5f), "Ground", "Ground"), EndX + 10, 1);
		// The checkpoint is a 1 by 3 trigger centred at x = 10, ahead of the enemy at x = 20, the
		// heart at x = 30, the HP pickup at x = 35 and the hole at x = 45.
		var checkpoint = Obj("Checkpoint", null, new Vector2(10, 0));
		Box(checkpoint, 1, 3, true);
		Add<SavePosition>(checkpoint);
		Enemy(new Vector2(20, 0));
		var heart = Obj("Heart", Obj("Heart Holder", null, new Vector2(30, 0)).transform);
		Box(heart, 1, 1, true);
		Add<Heart>(heart);
		var hp = Obj("HP", null, new Vector2(35, 0));
		Box(hp, 1, 1, true);
		Add<Plus>(hp).PlusHP = true;

		// Set on the prefab just before cloning it, because Instantiate copies the prefab's
		// serialized fields into the clone. For example, level 3 gives "level4" as long as
		// Library.totalLevel is above 3, while a level at or past totalLevel leads back to "Main
		// Scene".
		HolePrefab.GetComponent<hole>().scene = level < Library.totalLevel ? "level" + (level + 1) : "Main Scene";
		UnityEngine.Object.Instantiate(HolePrefab, new Vector2(HoleX, 0), Quaternion.identity);
	}

	// A walking enemy that patrols to its end marker, turns, and punches the player in reach.
	public static Enmity1 Enemy(Vector2 position)
	{
		// "Enmitys" is used for both the tag and the layer.
		var enemy = Obj("Enemy", null, position, "Enmitys", "Enmitys");
		Add<Rigidbody2D>(enemy).freezeRotation = true;
		Box(enemy, 1, 2);
		Add<Animator>(enemy);
		Add<AudioSource>(enemy);
		Obj("Health Bar", enemy.transform, new Vector2(0, 1.2f));
		var health = Add<EnmitysHealth>(enemy);
		(health.TotalHealth, health.CurrentHealth, health.minusHealth, health.coins, health.MinCoins, health.MaxCoins) = (300, 300, Popup, Coin, 5, 10);
		var e = Add<Enmity1>(enemy);
		// "Right" sits at local x = -0.6, on the negative-x side of the enemy, and "Bottom" sits 1
		// unit below that point.
		e.Right = Obj("Right", enemy.transform, new Vector2(-0.6f, 0)).transform;
		e.Bottom = Obj("Bottom", enemy.transform, new Vector2(-0.6f, -1)).transform;
		// mask_pos uses the layer "EndPos", the one the two markers below are put on; the start,
		// restart and "EndPos2" masks have no objects built for them here.
		e.mask_pos = LayerMask.GetMask("EndPos");
		e.mask_player = LayerMask.GetMask("Player");
		e.mask_startpos = LayerMask.GetMask("StartPos");
		e.mask_endpos = LayerMask.GetMask("EndPos2");
		e.mask_restartpos = LayerMask.GetMask("RestartPos");
		e.Punchs = Clips("punch", 2);
		// The markers are scene roots, not children, so they stay put while the enemy moves. For
		// an enemy at (20, 0), they are 0.2-unit triggers at (15, -1) and (25, -1).
		foreach (var x in new[] { -5, 5 }) Box(Obj("End", null, position + new Vector2(x, -1), null, "EndPos"), 0.2f, 0.2f, true);
		return e;
	}
}
