/*
 * Checks the title screen and the first entry into town, with and without the test server. The
 * news line comes from the server when there is one and is a placeholder otherwise.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void NewGameShowsServerNewsAndEntersTownWithConnor () {
		using (Game g = new Game()) {
			Assert.Contains("ServerMessage: News from the test server", g.Show());
			// On a new save, Connor is already the lead before any click.
			Assert.Equal("Adventure Seeker Connor", GameManager.Instance.adventurer.formalName);
			g.Run("click ClickAnywhereToStart", "wait 0.5");
			string town = g.Show();
			Assert.Contains("Scene: Town", town);
			Assert.Contains("MapText: Eternal Farmland", town);
			Assert.Matches(@"time: \d\d:\d\d", town);
			Assert.Contains("Text: Inventory", town);
			UnityEngine.Vector3 spawn = UnityEngine.GameObject.FindGameObjectWithTag("NormalSpawn").transform.position;
			// The lead stands exactly at the object tagged NormalSpawn.
			Assert.Equal(spawn, GameManager.Instance.adventurer.transform.position);
		}
	}

	[Fact]
	public void WithoutServerThePlaceholderNewsShowsAndTheGameStarts () {
		using (Game g = new Game(withServer: false)) {
			Assert.Contains("ServerMessage: Be the first to hear the latest news!", g.Show());
			g.Run("click ClickAnywhereToStart", "wait 0.5");
			Assert.Contains("Scene: Town", g.Show());
		}
	}
}
