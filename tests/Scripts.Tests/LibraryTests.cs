/*
 * Checks Library's saved-progress helpers and heart counting directly, with no scene loaded, each
 * test starting from the fresh save file that Stage sets up.
 */
using UnityEngine;
using Xunit;

public class LibraryTests : Stage
{
	[Fact]
	public void SavedProgressFollowsItsRules()
	{
		// SetCoins adds to what is already stored, so the 40 saved here plus 15 reads back as 55.
		PlayerPrefs.SetInt("Coins", 40);
		Library.SetCoins(15);
		Assert.Equal(55, Library.GetCoins());

		Library.SetLevel(7);
		// The later call with 21 leaves the saved level at 7.
		Library.SetLevel(21);
		Assert.Equal(7, Library.GetLevel());

		Assert.Equal(1, Library.StartPlayer("Hero"));
		Assert.Equal(4, Library.StartPlayer("Hero", 4));
		// Passing 0 leaves the stored 4 in place.
		Assert.Equal(4, Library.StartPlayer("Hero", 0));

		Assert.False(Library.IsShare());
		Assert.True(Library.IsShare());
	}

	[Fact]
	public void HeartSpendsBonusHeartsBeforeMyheart()
	{
		Library.PlusHeart = 2;
		Library.heart--;
		// Bonus hearts go first: 2 drops to 1 while Myheart keeps the 3 that Stage sets.
		Assert.Equal(1, Library.PlusHeart);
		Assert.Equal(3, Library.Myheart);
		Library.PlusHeart = 0;
		Library.heart--;
		Assert.Equal(2, Library.heart);
	}

	[Fact]
	public void RevivalMovesThePlayerOrDeactivatesItOnTheLastHeart()
	{
		var player = new GameObject("Player");
		Library.SavePosition = new Vector3(4, 2, 0);
		Library.Myheart = 2;
		Library.RevivalPlayer(player);
		Assert.Equal(new Vector3(4, 2, 0), player.transform.position);
		Assert.True(player.activeSelf);

		Library.RevivalPlayer(player);
		Assert.Equal(0, Library.heart);
		Assert.False(player.activeSelf);
	}
}
