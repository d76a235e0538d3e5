using UnityEngine;
using Xunit;

public class TownTests {
	static void At (GameObject place, Transform t) { Assert.True(Vector3.Distance(place.transform.position, t.position) < 0.01f, t.position + " is not at " + place.name); }

	[Fact]
	public void LeadWalksCameraFollowsDoorShowsNearAndLeadsToRanalongAndBack () {
		using (Game g = new Game()) {
			GameManager.Instance.addAdventurer(AdventurerPosition.one, "Sorceress Zakira");
			g.Run("wait 1.6", "click ClickAnywhereToStart", "wait 1");
			Transform lead = GameManager.Instance.adventurer.transform, follower = GameManager.Instance.adventurer1.transform;
			Transform cam = CameraManager.Instance.currentCamera.transform;
			Assert.Equal(2f, Vector3.Distance(lead.position, follower.position), 2);
			Assert.DoesNotContain("DoorSign", g.Show());

			// the door of Eternal Farmland stands at x 12: its sign shows within 7 units
			g.Run("hold d 5.5", "wait 1");
			Assert.Equal(5.5f, lead.position.x, 1);
			Assert.InRange(cam.position.x, 5f, 5.5f);
			Assert.Equal(3.5f, follower.position.x, 1);
			Assert.Contains("DoorSign: Traveler's Road", g.Show());
			g.Run("hold a 1.5", "wait 1.2");
			Assert.DoesNotContain("DoorSign", g.Show());

			g.Run("hold d 2", "click TravelersRoadDoor", "wait 0.5");
			Assert.Contains("MapText: Traveler's Road", g.Show());
			Assert.Equal(TownMap.TravelersRoad, GameManager.Instance.currentTownMap);
			At(GameObject.FindGameObjectWithTag("NormalSpawn"), lead);
			g.Run("hold d 5.5", "click RanalongDoor", "wait 0.5");
			Assert.Contains("MapText: Ranalong", g.Show());

			// a room's door leads back to the door the party came in by
			g.Run("click BellyOfTheBeastDoor", "wait 0.5", "click RanalongDoor", "wait 0.5");
			At(Host.Find("BellyOfTheBeastDoor"), lead);
			g.Run("wait 0.7"); // the first name's timer would have hidden the second one by now
			Assert.Contains("MapText: Ranalong", g.Show());
			g.Run("wait 1.5", "click TravelersRoadDoor", "wait 0.5");
			Assert.Contains("MapText: Traveler's Road", g.Show());

			// loading Town again into the same map puts the party at GlobeSpawn
			GameManager.Instance.currentTownMap = TownMap.EternalFarmland;
			GameManager.Instance.CallLoadSceneNow("Town", true);
			g.Run("wait 0.5");
			At(GameObject.FindGameObjectWithTag("GlobeSpawn"), lead);
		}
	}
}
