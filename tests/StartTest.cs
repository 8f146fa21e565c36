/*
 * Starts the game, then checks that the store tab shows only its own panel with all six skill
 * icons.
 */
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void GameComesUpAndStoreTabShowsStoreAlone()
	{
		Assert.NotNull(Find("gameUI"));
		Do("click storeBtn");
		Assert.NotNull(Find("storeUI"));
		Assert.Null(Find("gameUI"));
		Assert.Null(Find("systemUI"));
		Assert.Null(Find("achiUI"));
		Assert.Null(Find("mountainUI"));
		string screen = Do("screen");
		for (int i = 1; i <= 6; i++) Assert.Contains("[k" + i + "]", screen);
	}
}
