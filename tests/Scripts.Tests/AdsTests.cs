/*
 * Scene tests for ads and revival. Each test loads a scene, drives it with Call, Host.Run and
 * Host.Frames, and checks objects, labels, Library values and the log. Ads are checked through log
 * lines and through the ADS component's loaded banner and full-screen ad. Revival is checked
 * through whether the player is active and which menus are open.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsTests : PlayerStage
{
	static Text Info => Find("Info Plus").GetComponent<Text>();

	[Fact]
	public void AdsAreRequestedARewardVideoGivesCoinsAndBannersGo()
	{
		Load("Main Scene");
		var ads = Find("Admob").GetComponent<ADS>();
		Assert.True(ads.bannerView.loaded);
		Assert.True(ads.FullScreenAD.IsLoaded());
		Call("Admob", "GetCoinsADS");
		Assert.Contains("[Advertisement] video shown", Log.ToString());
		Assert.Equal((3000, "You get 3000 coins !", true), (Library.GetCoins(), Info.text, Info.enabled));
		Assert.Equal("3000$", Label("Store/Coins").text);
		// The reward message shows at once and is off again after one second.
		Host.Run(1);
		Assert.False(Info.enabled);

		Call("Menu", "OnPlay");
		Call("Level Select", "OnPlayLevel", 1);
		Call("Level Select", "ClosePage");
		Call("Level Select", "ClosePage");
		Assert.Contains("[Ads] banner destroyed", Log.ToString());
		Host.Frames();
		Assert.NotNull(Find("Main Camera").GetComponent<ADS>().LoadRequest);
		Find("Level Cleared").SetActive(true);
		Call("Level Cleared", "LoadADS");
		// Cleared so the banner check below sees only what closing the level page logs, not the
		// line already matched above.
		Log.GetStringBuilder().Clear();
		Call("Level Cleared", "OnHome");
		Call("Level Cleared", "OnClose");
		Call("Level Cleared", "OnClose");
		Assert.Contains("[Ads] banner destroyed", Log.ToString());
	}

	[Fact]
	public void Level13ShowsTheFlyHint()
	{
		Load("level13");
		var hint = Label("Information/Warning");
		Assert.Equal(("you can use the fly, try to key UP.", true), (hint.text, hint.enabled));
	}

	[Fact]
	public void ContinueRevivesUntilTheRevivalsAreUsed()
	{
		Library.Myheart = 1;
		Load("level1");
		var player = Find("Player");
		var hm = player.GetComponent<HealthManager>();
		// Drains all health in one hit, lets a frame pass, sends Dead, then runs two seconds for
		// the death to play out.
		void Die()
		{
			hm.MinusHealth(hm.currentHealth, 1, Vector2.zero);
			Host.Frames();
			Call("Player", "Dead");
			Host.Run(2);
		}
		Find("Main Camera").GetComponent<ADS>().NumberRevival = 2;
		player.transform.position = new Vector2(5, 0);
		Die();
		Assert.Contains("[Ads] interstitial shown", Log.ToString());
		Assert.False(player.activeSelf);
		Call("Information", "ShowVideoADS");
		Assert.True(player.activeSelf && Active("Continue"));
		Assert.Equal(Library.SavePosition, player.transform.position);
		Die();
		Assert.True(Active("Lose Menu"));
		Assert.Equal(0f, AudioListener.volume);

		// A skipped video shows the info text and leaves the player down; a later video still
		// revives at 1000 health with one heart and full volume.
		Call("Main Camera", "HandleADResult", ShowResult.Skipped);
		Assert.True(Info.enabled);
		Assert.False(player.activeSelf);
		Call("Information", "ShowVideoADS");
		Assert.True(player.activeSelf);
		Assert.False(Active("Lose Menu") || Active("Continue"));
		Assert.True(Active("Control Freark"));
		Assert.Equal((1000, 1, "01", 1f), (hm.currentHealth, Library.heart, Find("THeart").GetComponent<Text>().text, AudioListener.volume));

		Die();
		Assert.True(Active("Lose Menu"));
		Assert.Empty(Debug.errors);
	}
}
