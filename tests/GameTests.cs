/*
 * Drives the fishing game scene through xunit tests: each test builds a scene with Launch, scripts
 * input through scene.Run commands such as tap, wait, drag and collect, then checks hook state,
 * catches, earnings, shop prices, saved PlayerPrefs and printed messages. Launch clears or keeps
 * the saved prefs, resets the scripts' static fields and points Console at a new StringWriter.
 * Printed returns and empties that writer, so each check sees only the text written since the
 * previous call. EmptySea, PlaceFish and FishAboveBait control which fish the bait can meet.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example host's scene through the stand-in engine's frames and input, one test a job.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Writer that Console prints into since the latest Launch; Printed reads and empties it.
	/// </summary>
	StringWriter output;

	static GameTests()
	{
		// Runs once before any test, setting UNITY_PLAYERPREFS to a file in the temp folder before
		// the first PlayerPrefs call.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "fishing-game-tests-playerprefs.txt"));
	}

	// A launch: a fresh one forgets the saved game; the scripts' statics are as at a process start.
	GameScene Launch(bool fresh = true, int money = 0, int width = 800, int height = 1280)
	{
		// Passing fresh as false keeps the earlier launch's saves, which
		// NextLaunchLoadsTheSavedGame relies on.
		if (fresh)
		{
			PlayerPrefs.DeleteAll();
		}
		// Money is written only when positive, so the default 0 leaves whatever save exists, and
		// none exists after DeleteAll.
		if (money > 0)
		{
			PlayerPrefs.SetInt("Money", money);
		}
		AdsController.instance = null;
		FacebookController.instance = null;
		FishCleaner.CanClean = false;
		// With these counter values the ads test expects an interstitial on every fourth collect
		// and the rewarded video on the ninth.
		SetStatic(typeof(AdsController), "interstitiCounter", 2);
		SetStatic(typeof(AdsController), "videoCounter", 0);
		// Set through reflection so every launch starts with FB uninitialized, which the share
		// test needs for its failing first share.
		typeof(FB).GetProperty("IsInitialized").SetValue(null, false);
		// Screen size feeds the camera fit checked in CameraFitsTheReferenceWidth; the default is
		// 800 by 1280.
		Screen.width = width;
		Screen.height = height;
		output = new StringWriter();
		Console.SetOut(output);
		return new GameScene();
	}

	static void SetStatic(Type type, string name, object value)
	{
		// GetField returns null for an unknown name, so a misspelt field ends in a
		// NullReferenceException rather than a silent skip.
		type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	string Printed()
	{
		string printed = output.ToString();
		// Clearing the builder means the next call returns only text printed after this one.
		output.GetStringBuilder().Clear();
		return printed;
	}

	// Leaves the sea empty, so that only the fish a test places can be caught.
	static void EmptySea(GameScene scene)
	{
		// Fish are deactivated, not destroyed, so Spawned still lists them and later checks can
		// see that they stay inactive.
		foreach (GameObject fish in scene.zones.SelectMany(z => z.Spawned))
		{
			fish.SetActive(false);
		}
	}

	static GameObject PlaceFish(GameObject prefab, Vector3 position)
	{
		return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
	}

	static GameObject FishAboveBait(GameScene scene, GameObject prefab)
	{
		// Half a unit above the bait, so the rising bait reaches the fish within the following 0.1
		// second wait.
		return PlaceFish(prefab, scene.bait.transform.position + new Vector3(0, 0.5f, 0));
	}

	[Fact]
	public void TapOnTheWaterCastsOnlyWhileIdle()
	{
		GameScene scene = Launch();
		// Taps and touches on the UI must not cast; the hook stays idle and the UI stays visible.
		scene.Run("tapui");
		scene.Run("touchui");
		Assert.Equal("idle", scene.move.HOOK_STATE);
		Assert.True(scene.ui.activeSelf);

		scene.Run("tap");
		Assert.Equal("throwing", scene.move.HOOK_STATE);
		Assert.False(scene.ui.activeSelf);

		// After three seconds the line is still going down; a second tap switches the hook to the
		// caughting state.
		scene.Run("wait 3");
		scene.Run("tap");
		Assert.Equal("caughting", scene.move.HOOK_STATE);

		scene = Launch();
		scene.Run("touch");
		Assert.Equal("throwing", scene.move.HOOK_STATE);
	}

	[Fact]
	public void CastGoesDownTheLineAndWaitsAtTheSurface()
	{
		GameScene scene = Launch();
		scene.Run("tap");
		Assert.False(FishCleaner.CanClean);
		float deepest = 0;
		// Bounded at 1200 frames, twenty seconds at sixty frames a second, so the loop ends even
		// if collecting is never reached; deepest tracks the lowest y and should equal the default
		// line length of 30.
		for (int frame = 0; frame < 60 * 20 && scene.move.HOOK_STATE != "collecting"; frame++)
		{
			PlayerLoop.Frame();
			deepest = Math.Min(deepest, scene.hook.transform.position.y);
		}
		Assert.Equal(-30f, deepest);
		Assert.True(FishCleaner.CanClean);
		Assert.Equal("collecting", scene.move.HOOK_STATE);
		Assert.Equal(0f, scene.hook.transform.position.y);
		Assert.True(scene.collectBar.activeSelf);
		// While collecting, a tap does not start a new cast.
		scene.Run("tap");
		Assert.Equal("collecting", scene.move.HOOK_STATE);
	}

	[Fact]
	public void RisingBaitHooksFishUpToItsCapacity()
	{
		GameScene scene = Launch();
		EmptySea(scene);
		FishZone zone = scene.zones[0];
		// A fish at y -5 is passed on the way down without being hooked, so the count is still 0
		// after three seconds.
		PlaceFish(zone.fishList[0], new Vector3(0, -5, 0));
		scene.Run("tap");
		scene.Run("wait 3");
		Assert.Equal(0, scene.baitScript.catchCount);

		GameObject shiny = FishAboveBait(scene, zone.fishListShiny[0]);
		scene.Run("wait 0.1");
		Assert.Equal(1, scene.baitScript.catchCount);
		Assert.Same(shiny.GetComponent<Rigidbody2D>(), scene.baitScript.hingeController[0].connectedBody);
		TextMesh shinyText = UnityEngine.Object.FindObjectsOfType<TextMesh>().Single();
		Assert.Equal("$100\nShiny", shinyText.text);
		// Only the blue channel is compared: yellow has blue 0, while the common fish's label has
		// blue above 0.9.
		Assert.Equal(Color.yellow.b, shinyText.color.b);

		GameObject common = FishAboveBait(scene, zone.fishList[0]);
		scene.Run("wait 0.1");
		Assert.Same(common.GetComponent<Rigidbody2D>(), scene.baitScript.hingeController[1].connectedBody);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextMesh>(), t => t.text == "$10" && t.color.b > 0.9f);

		// The fish passed on the way down is hooked on the way up.
		scene.Run("wait 6.5");
		// Three catches, the shiny, the common and the fish at -5, pay 100 + 10 + 10 = 120.
		Assert.Equal(3, scene.baitScript.catchCount);
		Assert.Equal(120, scene.baitScript.totalEarningSingleCatch);

		// At the default capacity of 3 a further fish is ignored, and the total stays at 120.
		FishAboveBait(scene, zone.fishList[0]);
		scene.Run("wait 0.1");
		Assert.Equal(3, scene.baitScript.catchCount);
		Assert.Equal(120, scene.baitScript.totalEarningSingleCatch);
	}

	[Fact]
	public void TouchSteersTheBaitWithinTheScreenUntilTheHookIsFull()
	{
		GameScene scene = Launch();
		EmptySea(scene);
		scene.Run("tap");
		scene.Run("wait 3");
		scene.Run("drag 6");
		Assert.Equal(1f, scene.bait.transform.position.x, 3);

		// Half the visible width in world units: orthographic size times width over height, about
		// 4.44 × 0.625 ≈ 2.78.
		float edge = scene.camera.orthographicSize * 800 / 1280;
		scene.Run("drag 600");
		Assert.Equal(edge, scene.bait.transform.position.x, 3);

		scene.Run("drag -600");
		// Forcing the hook full before the next drag shows that steering stops: the bait stays at
		// the left edge after drag 60.
		scene.baitScript.catchCount = scene.baitScript.maxCatch;
		scene.Run("drag 60");
		Assert.Equal(-edge, scene.bait.transform.position.x, 3);
	}

	[Fact]
	public void CollectPaysTheCatchAndRenewsTheSea()
	{
		GameScene scene = Launch();
		EmptySea(scene);
		Assert.False(scene.shop.lengthButton.interactable);
		scene.Run("tap");
		scene.Run("wait 3");
		GameObject fish = FishAboveBait(scene, scene.zones[0].fishListRare[0]);
		scene.Run("wait 8");
		Assert.False(fish.activeInHierarchy);
		GameObject[] oldFish = scene.zones.SelectMany(z => z.Spawned).ToArray();
		// Earnings are set to 100, so collecting the rare fish worth 30 gives 130, saved as Money
		// and shown in the shop.
		scene.baitScript.earnings = 100;

		scene.Run("collect");
		Assert.Equal(130, scene.baitScript.earnings);
		Assert.Equal(130, PlayerPrefs.GetInt("Money"));
		Assert.Equal("$ 130", scene.shop.textEarnings.text);
		Assert.True(scene.shop.lengthButton.interactable && scene.shop.strengthButton.interactable && scene.shop.offlineEarnButton.interactable);
		// After collect the sum of catch count, counter and single-catch total must be 0.
		Assert.Equal(0, scene.baitScript.catchCount + scene.baitScript.counter + scene.baitScript.totalEarningSingleCatch);
		Assert.Empty(scene.baitScript.Catched);
		Assert.All(scene.baitScript.hingeController, h => Assert.Null(h.connectedBody));
		// Each zone refills to 20 active fish, and every fish spawned before the collect is gone.
		Assert.All(scene.zones, z => Assert.Equal(20, z.Spawned.Count(f => f.activeInHierarchy)));
		Assert.All(oldFish, f => Assert.False(f.activeInHierarchy));
		Assert.Equal("idle", scene.move.HOOK_STATE);
		Assert.True(scene.ui.activeSelf);
		Assert.False(scene.collectBar.activeSelf);
	}

	[Fact]
	public void ShopUpgradesAreBoughtAndSaved()
	{
		GameScene scene = Launch(money: 1000);
		Assert.Equal("$ 1000", scene.shop.textEarnings.text);
		scene.Run("depth");
		// Prices grow by the multiplier: 120, then 150, then 150 × 1.26 = 189, while depth rises
		// 30, 40, 50, 60.
		Assert.Equal("$ 150", scene.shop.DepthPrice.text);
		scene.Run("depth");
		Assert.Equal("$ 189", scene.shop.DepthPrice.text);
		scene.Run("depth");
		Assert.Equal("60m", scene.shop.DepthValue.text);
		Assert.Equal(60, scene.move.length);
		Assert.Equal(31f, scene.move.initialSpeed);
		Assert.Equal(60, PlayerPrefs.GetInt("LengthValue"));

		scene.Run("capacity");
		Assert.Equal(4, scene.baitScript.maxCatch);
		Assert.Equal(4, scene.baitScript.hingeController.Count);
		Assert.Equal(4, PlayerPrefs.GetInt("StrengthValue"));

		scene.Run("earn");
		Assert.Equal("+$4/min", scene.shop.offlineEarnValueText.text);
		Assert.Equal(4, PlayerPrefs.GetInt("OfflineEarnValue"));
		// Three depth buys and the two 120 buys for capacity and offline earnings leave 1000 − 699
		// = 301.
		Assert.Equal(1000 - 120 - 150 - 189 - 120 - 120, PlayerPrefs.GetInt("Money"));

		// 130 pays for one depth upgrade at 120, leaving 10, too little for capacity, so maxCatch
		// stays at 3.
		scene = Launch(money: 130);
		scene.Run("depth");
		Assert.False(scene.shop.strengthButton.interactable);
		scene.Run("capacity");
		Assert.Equal(3, scene.baitScript.maxCatch);
		Assert.Equal(10, scene.baitScript.earnings);
	}

	[Fact]
	public void NextLaunchLoadsTheSavedGame()
	{
		GameScene scene = Launch(money: 500);
		// A fresh launch saves the defaults: length 30, multiplier 1.25 and the SavedGame mark.
		Assert.Equal("yes", PlayerPrefs.GetString("SavedGame"));
		Assert.Equal(30, PlayerPrefs.GetInt("LengthValue"));
		Assert.Equal(1.25f, PlayerPrefs.GetFloat("LengthMultiplier"));
		scene.Run("depth");
		scene.Run("capacity");

		// Reloaded after one depth and one capacity buy: 500 − 120 − 120 = 260, length 40, next
		// price 150, multiplier 1.26.
		scene = Launch(fresh: false);
		Assert.Equal(40, scene.move.length);
		Assert.Equal(150, scene.shop.lengthPrice);
		Assert.Equal(1.26f, scene.shop.lMultiplier, 4);
		Assert.Equal(4, scene.baitScript.hingeController.Count);
		Assert.Equal(260, scene.baitScript.earnings);
		Assert.Equal("$ 260", scene.shop.textEarnings.text);
	}

	[Fact]
	public void VibrationSwitchedOffStaysOffThroughCatches()
	{
		GameScene scene = Launch();
		EmptySea(scene);
		// The first toggle turns vibration off; the second, after collect, turns it on again so
		// the next catch prints vibrate.
		scene.Run("vibration");
		scene.Run("tap");
		scene.Run("wait 3");
		FishAboveBait(scene, scene.zones[0].fishList[0]);
		scene.Run("wait 0.1");
		FishAboveBait(scene, scene.zones[0].fishList[0]);
		scene.Run("wait 0.1");
		Assert.Equal(2, scene.baitScript.catchCount);
		Assert.DoesNotContain("vibrate", Printed());

		scene.Run("wait 8");
		scene.Run("collect");
		scene.Run("vibration");
		scene.Run("tap");
		scene.Run("wait 3");
		FishAboveBait(scene, scene.zones[0].fishList[0]);
		scene.Run("wait 0.1");
		Assert.Contains("vibrate", Printed());
	}

	[Fact]
	public void AdsShowOnTheirCollectsUnlessRemoved()
	{
		GameScene scene = Launch();
		// Waiting twenty seconds passes the ads start delay before the collect loop.
		scene.Run("wait 20");
		for (int collect = 1; collect <= 9; collect++)
		{
			Printed();
			scene.ads.CollectButtonClicked();
			PlayerLoop.Frame();
			string printed = Printed();
			Assert.Equal(collect % 4 == 0, Regex.IsMatch(printed, "interstitial .* shown"));
			Assert.Equal(collect == 9, printed.Contains("video shown"));
		}

		scene = Launch();
		// With the remove-ads key set, no banner loads and collect prints no ad text while still
		// adding the catch of 50.
		PlayerPrefs.SetInt(scene.ads.hasPurchasedRemoveAds, 1);
		scene.Run("wait 20");
		Assert.DoesNotContain("banner", Printed());
		scene.baitScript.totalEarningSingleCatch = 50;
		scene.ads.CollectButtonClicked();
		Assert.DoesNotContain("[ads]", Printed());
		Assert.Equal(50, scene.baitScript.earnings);
	}

	[Fact]
	public void RewardedVideoIsLoadedThenShownOnce()
	{
		GameScene scene = Launch();
		// The first double-collect click only loads the video; the second shows it once, and the
		// next frame loads another.
		scene.ads.CollectX2ButtonClicked();
		string printed = Printed();
		Assert.Contains("video ca-app-pub-3940256099942544/5224354917 loaded", printed);
		Assert.DoesNotContain("video shown", printed);

		scene.ads.CollectX2ButtonClicked();
		Assert.Single(Regex.Matches(Printed(), "video shown"));
		PlayerLoop.Frame();
		Assert.Contains("video ca-app-pub-3940256099942544/5224354917 loaded", Printed());
	}

	[Fact]
	public void BannerAndInterstitialsAfterTheStartDelay()
	{
		GameScene scene = Launch();
		scene.Run("wait 19.5");
		Assert.DoesNotContain("banner", Printed());
		scene.Run("wait 0.5");
		Assert.Contains("banner ca-app-pub-3940256099942544/6300978111 loaded", Printed());
		scene.Run("banner hide");
		Assert.Contains("banner hidden", Printed());
		scene.Run("banner show");
		Assert.Contains("banner shown", Printed());

		// After a failed-load event the next two interstitial calls both show, one frame apart.
		scene.ads.HandleOnAdFailedToLoad(null, new AdFailedToLoadEventArgs());
		scene.ads.ShowInterstitial();
		PlayerLoop.Frame();
		scene.ads.ShowInterstitial();
		Assert.Equal(2, Regex.Matches(Printed(), "interstitial .* shown").Count);
	}

	[Fact]
	public void ShareFailsBeforeTheFacebookStartAndSucceedsAfterIt()
	{
		GameScene scene = Launch();
		scene.Run("share");
		Assert.Contains("ShareLink Error", Printed());

		// Sixty seconds covers the FB start; share then succeeds and the time scale is back at 1.
		scene.Run("wait 60");
		Assert.True(FB.IsInitialized);
		Assert.Contains("event activated_app", Printed());
		scene.Run("share");
		Assert.Contains("ShareLink success!", Printed());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FishZonesSpawnWithinTheirDepthsAndClearFishRenewsThem()
	{
		GameScene scene = Launch();
		foreach (FishZone zone in scene.zones)
		{
			GameObject[] spawned = zone.Spawned.ToArray();
			Assert.Equal(zone.fishNumber, spawned.Length);
			// Each fish lies between minus maxDepth and minus minDepth, and Instantiate names a
			// copy after its prefab plus "(Clone)".
			Assert.All(spawned, f => Assert.InRange(f.transform.position.y, -zone.maxDepth, -zone.minDepth));
			Assert.All(spawned, f => Assert.Contains(zone.fishList.Concat(zone.fishListRare).Concat(zone.fishListShiny), p => f.name == p.name + "(Clone)"));
			// ClearFish takes effect by the next frame: the old fish go inactive and fishNumber
			// new ones are active.
			zone.ClearFish();
			PlayerLoop.Frame();
			Assert.All(spawned, f => Assert.False(f.activeInHierarchy));
			Assert.Equal(zone.fishNumber, zone.Spawned.Count(f => f.activeInHierarchy));
		}
	}

	[Fact]
	public void FishCleanerRemovesFishOnlyWhileItMayClean()
	{
		GameScene scene = Launch();
		EmptySea(scene);
		// A fish near the surface at y -0.2 survives while the hook is idle; once a cast has run
		// three seconds, a fish placed at the same depth is removed.
		GameObject kept = PlaceFish(scene.zones[0].fishList[0], new Vector3(1, -0.2f, 0));
		PlayerLoop.Frame();
		Assert.True(kept.activeInHierarchy);

		scene.Run("tap");
		scene.Run("wait 3");
		GameObject cleaned = PlaceFish(scene.zones[0].fishList[0], new Vector3(-1, -0.2f, 0));
		PlayerLoop.Frame();
		Assert.False(cleaned.activeInHierarchy);
	}

	[Fact]
	public void CameraFitsTheReferenceWidth()
	{
		// The 800-wide default gives 1280 / 4 / 72 ≈ 4.444; a narrower 640 width scales it by
		// 0.625 / 0.5 = 1.25, while a wider 1000 keeps it.
		Assert.Equal(1280 / 4f / 72, Launch().camera.orthographicSize, 4);
		Assert.Equal(1280 / 4f / 72 * 1.25f, Launch(width: 640).camera.orthographicSize, 4);
		Assert.Equal(1280 / 4f / 72, Launch(width: 1000).camera.orthographicSize, 4);
	}
}
