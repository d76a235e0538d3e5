using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ClockTests {
	/// <summary>The clock counts wall-clock minutes on its Stopwatch; tests run unpaced, so a minute is let pass by
	/// setting the stopwatch's elapsed time.</summary>
	static void MinutePasses () {
		typeof(Stopwatch).GetField("_elapsed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TimeManager.Instance.stopwatch, Stopwatch.Frequency * 60);
	}

	[Fact]
	public void NewDayAdvancesDateBringsStormAndClockResumesAfterRestart () {
		using (Game g = new Game()) {
			int newDays = 0;
			EventManager.OnNewDay += () => newDays++;
			g.Run("click ClickAnywhereToStart", "wait 1");
			Assert.Matches(@"time: 12:\d\d", g.Show());
			Assert.Contains("dayOfWeekMonth: Monday, January 1", g.Show());
			Assert.Equal("Day", ClockCanvas.Instance.weatherIcon.sprite.name);

			TimeManager time = TimeManager.Instance;
			time.dayLength = 2; time.stormChance = 100; time.currentTime = TimeSpan.FromMinutes(1);
			MinutePasses();
			g.Run("wait 10");
			string night = g.Show();
			Assert.Matches(@"time: 0:\d\d", night);
			Assert.Contains("dayOfWeekMonth: Tuesday, January 2", night);
			Assert.Equal(1, newDays);
			Assert.Contains("sound rain", night);
			Assert.True(time.rain1.activeSelf);
			Assert.Equal("Night Storm", ClockCanvas.Instance.weatherIcon.sprite.name);
			Assert.True(RenderSettings.ambientSkyColor.r < 0.5f);
			g.Run("wait 30"); // the ambience checks the daylight every 30 s and fades the day bed out
			Assert.DoesNotContain("ambience day", g.Show());
			Assert.Contains("ambience night", g.Show());

			MinutePasses();
			g.Run("wait 0.1");
			Assert.Matches(@"time: 1:\d\d", g.Show());
			using (Game again = g.Restart()) {
				again.Run("click ClickAnywhereToStart", "wait 1");
				string resumed = again.Show();
				Assert.Matches(@"time: 1:\d\d", resumed);
				Assert.Contains("dayOfWeekMonth: Tuesday, January 2", resumed);
				Assert.Contains("sound rain", resumed);
			}
		}
	}

	[Fact]
	public void StormChanceZeroNeverStormsAndTownspersonChangesOnlyOutOfView () {
		using (Game g = new Game()) {
			g.Run("click ClickAnywhereToStart", "wait 1");
			MeshRenderer watchman = GameObject.Find("Watchman Sam").GetComponent<MeshRenderer>();
			TimeManager time = TimeManager.Instance;
			time.dayLength = 2; time.stormChance = 0;
			// 500 days of two minutes, ending on a day: at 1 in 101 a storm would come in all but 0.7% of runs
			for (int minute = 0; minute < 1000; minute++) { MinutePasses(); g.Run("wait 0.02"); Assert.False(time.rain1.activeSelf); }

			// a door trip and back, then dusk with the party 8 units from Sam: he stays hidden until the party walks out of view
			g.Run("hold d 6", "click TravelersRoadDoor", "wait 1", "hold a 4", "click EternalFarmlandDoor", "wait 1");
			MinutePasses();
			g.Run("wait 10");
			Assert.False(watchman.enabled);
			g.Run("hold a 15", "wait 10");
			Assert.True(watchman.enabled);
			MeshRenderer tom = GameObject.Find("Old Tom").GetComponent<MeshRenderer>(); // by day only, 23 units away
			Assert.False(tom.enabled);
			MinutePasses();
			g.Run("wait 10");
			Assert.False(watchman.enabled);
			Assert.True(tom.enabled);
		}
	}
}
