using System.IO;
using System.Linq;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on, in this process: the example's scenes on the engine's stand-in.</summary>
public class Rules
{
	static Rules()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Program.Register(Session.StartServer());
		Application.LoadLevel(0);
		Host.Run(1);
	}

	[Fact]
	public void TheSnapMovesOneScreenWithinTheEnabledOnes()
	{
		HorizontalScrollSnap snap = new GameObject("Scroll", typeof(ScrollRect), typeof(HorizontalScrollSnap)).GetComponent<HorizontalScrollSnap>();
		int changes = 0;
		snap.OnScreenChange += screen => changes++;
		// There are four screens but only indices up to 2 are enabled, so the third DragNext is
		// held at 2 and only two screen changes are counted.
		snap.Screens = 4;
		snap.lastEnableScreen = 2;
		snap.DragNext();
		snap.DragNext();
		snap.DragNext();
		Assert.Equal(2, snap.currentScreen);
		Assert.Equal(2, changes);
		// Raising the limit past the last index still caps the screen at Screens minus one, so two
		// more drags reach 3, not 4.
		snap.lastEnableScreen = 4;
		snap.DragNext();
		snap.DragNext();
		Assert.Equal(3, snap.currentScreen);
		snap.RecalcTargets();
		Host.Run(2);
		// The last screen sits at normalized position 1, checked to two decimal places.
		Assert.Equal(1, snap.GetComponent<ScrollRect>().horizontalNormalizedPosition, 2);
		for (int i = 0; i < 5; i++)
			snap.DragPrev();
		Assert.Equal(0, snap.currentScreen);
	}

	[Fact]
	public void ATweenEndsOnceWithItsFinishActionAndBeginClearsIt()
	{
		GameObject go = new GameObject("Tweened");
		int finished = 0;
		TweenScale.Begin(go, 0.5f, Vector3.zero).onFinishAction = () => finished++;
		Host.Run(1);
		Assert.Equal(1, finished);
		Assert.Equal(0, go.transform.localScale.y);
		// This Begin sets no finish action, so finished staying at 1 shows the earlier action was
		// cleared rather than run again.
		TweenScale.Begin(go, 0.5f, Vector3.one);
		Host.Run(1);
		Assert.Equal(1, finished);
		Assert.Equal(1, go.transform.localScale.y);
	}

	[Fact]
	public void JsonGivesEmptyValuesForMissingKeysAndParsesOnlyObjects()
	{
		JSON json = JSON.Parse("{\"name\": null}");
		Assert.False(json.ToBoolean("flag"));
		Assert.Equal("", json.ToString("name"));
		Assert.Equal(0, json.ToInt("id"));
		Assert.Empty(json.ToJSON("awards").fields);
		Assert.Empty(json.ToArray<string>("answers"));
		Assert.Empty(json.ToArray<JSON>("categories"));
		Assert.Null(JSON.Parse("[1]"));
	}

	[Fact]
	public void TheAdRunStopsAtTheFirstPlatformThatShowedAndFallsThroughOtherwise()
	{
		try
		{
			InterstitialAd.fill = ArtibusInterstitial.fill = true;
			AdController.Init();
			Host.Run(1);
			Assert.True(AdController.instance.ad_platforms[0].WasShow());
			Assert.False(AdController.instance.ad_platforms[1].WasShow());

			InterstitialAd.fill = false;
			AdController.Init();
			Host.Run(1);
			Assert.False(AdController.instance.ad_platforms[0].WasShow());
			Assert.True(AdController.instance.ad_platforms[1].WasShow());

			ArtibusInterstitial.fill = false;
			AdController.Init();
			Host.Run(1);
			Assert.False(AdController.instance.ad_platforms.Any(platform => platform.WasShow()));
			Assert.False(AdController.instance.adIsShowed());
		}
		finally
		{
			// The fill switches are static, so they are reset even when an assertion fails.
			InterstitialAd.fill = ArtibusInterstitial.fill = false;
		}
	}

	[Fact]
	public void ARefusedFacebookLoginLeavesTheLoginPageUp()
	{
		Application.LoadLevel(4);
		Host.Run(1);
		GameObject loginPage = Host.Objects.First(g => g.name == "LoginPage");
		Button login = loginPage.GetComponentInChildren<Button>();
		FB.refuseLogin = true;
		Host.Tap(login);
		Host.Run(1);
		Assert.True(Host.Visible(loginPage));
		FB.refuseLogin = false;
		Host.Tap(login);
		Host.Run(1);
		Assert.False(Host.Visible(loginPage));

		// Logged in, a failed table request leaves an empty page, not the loader.
		string serverUrl = GameServer.current.serverUrl;
		// FreePort releases the port it found, so nothing listens there and the table request
		// fails.
		GameServer.current.serverUrl = "http://127.0.0.1:" + Session.FreePort() + "/";
		Application.LoadLevel(4);
		Host.Run(1);
		// The real URL is restored before the assertion, so later tests are unaffected if it
		// fails.
		GameServer.current.serverUrl = serverUrl;
		Assert.False(Host.Visible(Host.Objects.Select(g => g.GetComponent<RatingScreen>()).First(s => s != null).loader.gameObject));
	}
}
