/*
 * Drives the main menu's panels (store, level select, upgrade, credit, sound, rating and share) by
 * sending the same calls a click or animation event would, then checks saved coins, levels, stars
 * and sound along with the labels, sprites and scene changes they cause. PlayerStage supplies the
 * shared helpers: Call sends one message and runs a frame, Label reaches a Text through a path,
 * and Log collects console output so requests to open a store page or start an Android activity
 * can be checked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Drives "Main Scene" and the levels as the example host does: a call is a click or an animation event, then a frame.
public abstract class PlayerStage : Stage
{
	/// <summary>
	/// Receives every console line written during the test.
	/// </summary>
	protected readonly StringWriter Log = new StringWriter();
	/// <summary>
	/// The base Stage constructor runs first and points the console back at the real output, so
	/// this redirect to Log is the one that stays in force.
	/// </summary>
	protected PlayerStage() => Console.SetOut(Log);
	protected static void Call(string name, string method, object arg = null)
	{
		// Fails the test when Host.Send reports the call as not delivered, then runs one frame so
		// the effects are visible to the asserts that follow.
		Assert.True(Host.Send(Find(name), method, arg));
		Host.Frames();
	}
	/// <summary>
	/// The text before the first slash names a root object and the rest is a child path under it,
	/// so "Goku Black/Button/Cost" finds "Goku Black" and then its "Button/Cost" child. The path
	/// needs a slash: with none, IndexOf gives -1 and the whole name is looked up as a child of
	/// itself.
	/// </summary>
	protected static Text Label(string path) => Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).GetComponent<Text>();
	protected static bool Active(string name) => Find(name).activeSelf;
}

public class MenuTests : PlayerStage
{
	[Fact]
	public void PanelsOpenOneAtATimeAndExitQuits()
	{
		Load("Main Scene");
		Call("Menu", "OnStore");
		Call("Menu", "OnPlay");
		Call("Menu", "OnCredit");
		// Play and Credit were pressed while Store was open, and neither panel opened.
		Assert.True(Active("Store"));
		Assert.False(Active("Level Select") || Active("Credit"));
		// Panels here are always closed with two ClosePage calls.
		Call("Store", "ClosePage");
		Call("Store", "ClosePage");
		Call("Menu", "OnExit");
		Assert.Equal("Do you really want to quit ?", Label("Warning/Content").text);
		Call("Warning", "OnAccept");
		Call("Warning", "ClosePage");
		Call("Warning", "ClosePage");
		// Quit is requested only after the accept and the two closes, and the warning is then
		// hidden.
		Assert.True(Host.QuitRequested);
		Assert.False(Active("Warning"));
	}

	[Fact]
	public void LevelSelectShowsStarsPagesAndLoadsUnlockedLevels()
	{
		Library.SetStar(1, 3);
		Library.SetStar(2, 1);
		Library.SetLevel(3);
		Load("Main Scene");
		Call("Menu", "OnPlay");
		var select = Find("Level Select").GetComponent<LevelSelect>();
		Image Button(int i) => Find("Level " + i).GetComponent<Image>();
		bool Locked(int i) => Find("Level " + i).transform.Find("Lock").gameObject.activeSelf;
		// Level 1 has 3 saved stars and level 2 has 1, so they show Level3Star and Level1Star.
		// Level 3, the saved level with no stars, is tinted instead.
		Assert.Equal(select.Level3Star, Button(1).sprite);
		Assert.Equal(select.Level1Star, Button(2).sprite);
		Assert.Equal(Library.HexColor("#A3FF10FF"), Button(3).color);
		Assert.False(Locked(1) || Locked(3));
		// Every button past the saved level 3 on the first page is locked.
		for (int i = 4; i <= 10; i++) Assert.True(Locked(i));
		Call("Level Select", "Next");
		// The next page starts at level 11, which is locked because it is past the saved level.
		Assert.Equal("11", Label("Level 1/Number").text);
		Assert.True(Locked(1));
		Call("Level Select", "Back");
		Assert.Equal("1", Label("Level 1/Number").text);
		Assert.Equal(select.Level3Star, Button(1).sprite);

		Call("Level Select", "OnPlayLevel", 5);
		// A locked level sets no animator trigger, so nothing starts.
		Assert.Empty(select.GetComponent<Animator>().triggers);
		Call("Level Select", "OnPlayLevel", 2);
		// These are sent without frames so the Loading panel can be checked before the frame that
		// switches the scene.
		Assert.True(Host.Send(select.gameObject, "ClosePage"));
		Assert.True(Host.Send(select.gameObject, "ClosePage"));
		Assert.True(Active("Loading"));
		Host.Frames();
		Assert.Equal("level2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StoreBuysAndSelectsCharacters()
	{
		Library.SetCoins(1500);
		Load("Main Scene");
		Call("Menu", "OnStore");
		Call("Store", "HanleClick", 1);
		// Character 1 is not owned and 1500 coins cover its price, so clicking it asks for
		// confirmation.
		Assert.Equal("Do you really want to buy ?", Label("Warning/Content").text);
		Call("Warning", "OnAccept");
		Call("Warning", "ClosePage");
		Call("Warning", "ClosePage");
		// The purchase took 1000 of the 1500 coins.
		Assert.Equal(500, Library.GetCoins());
		Assert.Equal("500$", Label("Store/Coins").text);
		Assert.Equal("Use", Label("Goku Black/Button/Cost").text);
		// Clicking an owned character selects it instead of buying it.
		Call("Store", "HanleClick", 1);
		Assert.Equal(1, Library.GetCharacter());
		Assert.Equal("Used", Label("Goku Black/Button/Cost").text);
		Call("Store", "HanleClick", 2);
		// With 500 coins the 2000 price of character 2 is not met, and no warning opens.
		Assert.False(Active("Warning"));
		Assert.Equal("2000", Label("Vegito/Button/Cost").text);
	}

	[Fact]
	public void UpgradeChargesRollsAndStopsAtMaxStar()
	{
		Library.SetCoins(1500);
		Load("Main Scene");
		Call("Menu", "OnUpgrade");
		void Upgrade()
		{
			Call("Upgrade", "BtUpgrade");
			Call("Warning", "OnAccept");
			Call("Warning", "ClosePage");
			Call("Warning", "ClosePage");
		}
		// Seeding Unity's random generator fixes the roll, so this upgrade always succeeds in the
		// test.
		UnityEngine.Random.InitState(1);
		Upgrade();
		Assert.Equal(500, Library.GetCoins());
		// The result appears only after the roll has run for a while, and Hero's stars then rise
		// from 1 to 2.
		Host.Run(5);
		Assert.Equal(2, Library.StartPlayer("Hero"));
		Assert.Equal("successful upgrade", Label("Upgrade/Text").text);
		Upgrade();
		// With 500 coins left the upgrade charges nothing and shows the coins message.
		Assert.Equal(500, Library.GetCoins());
		Assert.Equal("you don't have enough coins", Label("Upgrade/Text").text);
		Library.StartPlayer("Hero", 5);
		Call("Upgrade", "CountPage");
		Call("Upgrade", "CountPage");
		Call("Menu", "OnUpgrade");
		// Reopened at 5 stars, the page shows Max Star rather than an upgrade price.
		Assert.Equal("Max Star", Label("Upgrade/1/Upgrade/Text").text);
	}

	[Fact]
	public void CreditSoundAndRating()
	{
		Load("Main Scene");
		Call("Credit", "ShowGUI");
		Assert.True(Active("Credit"));
		Call("Credit", "CloseGUI");
		Call("Credit", "ClosePage");
		Call("Credit", "ClosePage");
		Assert.False(Active("Credit"));

		Assert.Equal("Sound : ON", Label("Sound/Text").text);
		Call("Sound", "SetSound");
		// Each SetSound toggles the saved flag, the listener volume and the label together.
		Assert.Equal((0, 0f, "Sound : OFF"), (Library.GetSound(), AudioListener.volume, Label("Sound/Text").text));
		Call("Sound", "SetSound");
		Assert.Equal((1, 1f, "Sound : ON"), (Library.GetSound(), AudioListener.volume, Label("Sound/Text").text));

		Call("Rating", "RatingUs");
		// The rating button only logs an open-URL request for the store page.
		Assert.Contains("[Application] open URL market://details?id=", Log.ToString());
	}

	[Fact]
	public void FirstShareOnlyGivesCoinsLater()
	{
		Load("Main Scene");
		Call("Share", "Shares");
		Assert.Contains("[Android] startActivity", Log.ToString());
		// The coins are paid 5 s after the first share, so they are still 0 at 4.9 s and 3000 at
		// 5.1 s.
		Host.Run(4.9f);
		Assert.Equal(0, Library.GetCoins());
		Host.Run(0.2f);
		Assert.Equal(3000, Library.GetCoins());
		Assert.Equal("3000$", Label("Store/Coins").text);
		Assert.True(Find("Info Plus").GetComponent<Text>().enabled);
		Assert.Equal("You get 3000 coins !", Find("Info Plus").GetComponent<Text>().text);
		Call("Share", "Shares");
		// A second share pays nothing, and the message has been hidden again by then.
		Host.Run(6);
		Assert.Equal(3000, Library.GetCoins());
		Assert.False(Find("Info Plus").GetComponent<Text>().enabled);
	}
}
