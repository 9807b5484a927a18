/*
 * Plays the game end to end through Session, one test per job: each test feeds a list of typed
 * commands (show, click with a button name, back, wait with seconds) and checks the text that
 * comes back. Play returns one string per stretch of output. Element 0 holds what was printed
 * before the first show, and each later element starts with one show and runs up to the next. So
 * logs such as ads, share intents and failed clicks land in the element for the stretch in which
 * they were printed. A plain new Session() uses the default server; the ads, failed-request and
 * cache tests also pass an address, a server folder or a shared data folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test a job, played through the example's typed commands.</summary>
public class Jobs
{
	/// <summary>
	/// The right answer, from 1 to 4, for each of the fifteen questions of category 1 in order;
	/// Session.Answers turns it into the commands for a whole quiz.
	/// </summary>
	static readonly int[] fashion = { 4, 3, 2, 1, 4, 3, 2, 1, 4, 3, 2, 1, 4, 3, 2 };

	[Fact]
	public void LaunchLogsInAndTheLobbyOpensEachScene()
	{
		// Each click is followed by a show and a back, so shows[1] is the lobby and shows[2] to
		// shows[4] are the three screens opened from it.
		string[] shows = new Session().Play("show", "click LikeIt", "show", "back", "click Play", "show", "back", "click Ranking", "show", "back", "back", "show");
		Assert.Contains("Play [on]", shows[1]);
		Assert.Contains("Ranking [on]", shows[1]);
		Assert.StartsWith("4LikeIt", shows[2]);
		Assert.StartsWith("2Categories", shows[3]);
		Assert.StartsWith("5Rating", shows[4]);
		// Back in the lobby quits before the last show.
		Assert.Equal(5, shows.Length);
	}

	[Fact]
	public void CategoriesListNamesAwardsAndCachedImages()
	{
		Session session = new Session();
		string[] shows = session.Play("click Play", "show", "back", "show");
		Assert.Contains("Name: Fashion", shows[1]);
		Assert.Contains("Name: Home", shows[1]);
		Assert.Contains("Award1: 0", shows[1]);
		// Three categories, each drawn with a 64x48 picture, and the session's Pictures count is
		// also three.
		Assert.Equal(3, Regex.Matches(shows[1], "Image picture 64x48").Count);
		Assert.Equal(3, session.Pictures);
		Assert.StartsWith("1Lobby", shows[2]);
	}

	[Fact]
	public void AQuizMarksAnswersUnlocksNextAndPages()
	{
		// Category 3 has no questions, so clicking it leaves the categories screen in place.
		// Category 2 has three questions, and Next stays off until the current one is answered.
		string[] shows = new Session().Play("click Play", "click Category 3", "show", "click Category 2", "show", "click A1", "show",
			"click Next", "click A1", "show", "click Prev", "show");
		// A category with no questions stays.
		Assert.StartsWith("2Categories", shows[1]);
		Assert.Contains("Counter: 1/3", shows[2]);
		Assert.Contains("Next [off]", shows[2]);
		// A1 is right for question 1, so it and its marker take the first colour. On question 2,
		// A1 is wrong, so the marker takes the second colour and the right answer, A4, takes the
		// first.
		Assert.Contains("Question/A1 #78C81B", shows[3]);
		Assert.Contains("Verdict/Text: CORRECT", shows[3]);
		Assert.Contains("Markers/Item #78C81B", shows[3]);
		Assert.Contains("Next [on]", shows[3]);
		Assert.Contains("Counter: 2/3", shows[4]);
		Assert.Contains("Verdict/Text: WRONG", shows[4]);
		Assert.Contains("Question/A4 #78C81B", shows[4]);
		Assert.Contains("Markers/Item #FF3C74", shows[4]);
		// Prev goes back to question 1, whose title is Pocket speaker.
		Assert.Contains("Counter: 1/3", shows[5]);
		Assert.Contains("Title: Pocket speaker", shows[5]);
	}

	[Fact]
	public void GemsTheResultWindowAndTheAwardsSent()
	{
		// Keeps the first five answers and shifts each later one to a % 4 + 1, which never equals
		// a (4 gives 1, 3 gives 4, 2 gives 3, 1 gives 2), so ten answers are wrong.
		int[] fiveRight = fashion.Select((a, i) => i < 5 ? a : a % 4 + 1).ToArray();
		// The second run of category 1 answers everything right, and its awards add to the first
		// run's, so the categories screen then shows Award1 at 2 and Award3 at 1.
		string[] shows = new Session().Play(new[] { "click Play", "click Category 1" }.Concat(Session.Answers(fiveRight))
			.Concat(new[] { "wait 2", "show", "click Close", "show", "back", "show", "click Category 1" }).Concat(Session.Answers(fashion))
			.Concat(new[] { "wait 3", "click Lobby", "show", "click Play", "show" }).ToArray());
		Assert.Contains("Total: 15", shows[1]);
		Assert.Contains("Correct: 5", shows[1]);
		Assert.Contains("Wrong: 10", shows[1]);
		// Five right answers out of fifteen fill only the first gem, both in the result window and
		// in the gems row.
		Assert.Contains("Window/Gem1 gem1", shows[1]);
		Assert.Contains("Window/Gem2 empty", shows[1]);
		Assert.Contains("Gems/Gem1 gem1", shows[1]);
		Assert.DoesNotContain("Gems/Gem2 gem2", shows[1]);
		Assert.DoesNotContain("Lobby [on]", shows[2]);
		Assert.StartsWith("2Categories", shows[3]);
		Assert.Contains("Award1: 1", shows[3]);
		Assert.Contains("Award2: 0", shows[3]);
		Assert.StartsWith("1Lobby", shows[4]);
		Assert.Contains("Award1: 2", shows[5]);
		Assert.Contains("Award3: 1", shows[5]);
	}

	[Fact]
	public void LikeShareAndBuy()
	{
		// Everything that Like, Share and Buy print comes before the first show, so the share
		// intent and the opened link are checked in shows[0].
		string[] shows = new Session().Play("click Play", "click Category 2", "click A1", "click Like", "click Share", "click Buy", "show",
			"back", "back", "click LikeIt", "show");
		Assert.Contains("Info/Like [off]", shows[1]);
		Assert.Contains("setType(image/png)", shows[0]);
		Assert.Contains("EXTRA_STREAM, android.net.Uri.parse)", shows[0]);
		Assert.Contains("EXTRA_TEXT, Hallo Pocket speaker https://shop.example/item/16)", shows[0]);
		Assert.Contains("startActivity", shows[0]);
		Assert.Contains("OpenURL https://shop.example/item/16", shows[0]);
		Assert.Contains("Title: Pocket speaker", shows[2]);
	}

	[Fact]
	public void FavouritesPageAndUnlikeDownToTheEmptyPage()
	{
		// Likes questions 1 and 2 of category 2 (the second after answering A4), then pages
		// through the favourites list and unlikes both.
		string[] shows = new Session().Play("click LikeIt", "show", "back", "click Play", "click Category 2", "click A1", "click Like",
			"click Next", "click A4", "click Like", "back", "back", "click LikeIt", "show", "click Next", "show", "click Unlike", "show", "click Unlike", "show");
		Assert.Contains("Text: No favourites yet", shows[1]);
		Assert.Contains("Counter: 1/2", shows[2]);
		Assert.Contains("Next [on]", shows[2]);
		Assert.Contains("Title: Pocket speaker", shows[2]);
		Assert.Contains("Counter: 2/2", shows[3]);
		Assert.Contains("Title: Desk lamp", shows[3]);
		// Unliking the last page steps back one page.
		Assert.Contains("Counter: 1/1", shows[4]);
		Assert.Contains("Title: Pocket speaker", shows[4]);
		Assert.Contains("Text: No favourites yet", shows[5]);
		Assert.DoesNotContain("Navigation", shows[5]);

		// Unliking while the pictures still load one by one leaves the later ones loading.
		string[] many = new Session().Play(new[] { "click Play", "click Category 1" }.Concat(fashion.SelectMany(a => new[] { "click A" + a, "click Like", "click Next" }))
			.Concat(new[] { "back", "back", "click LikeIt", "click Unlike" }).Concat(Enumerable.Repeat("click Next", 13)).Concat(new[] { "show" }).ToArray());
		// Fifteen likes minus one unlike leaves fourteen favourites, and thirteen Next clicks from
		// page 1 reach the last page, whose picture has still arrived.
		Assert.Contains("Counter: 14/14", many[1]);
		Assert.Contains("Image picture", many[1]);
	}

	[Fact]
	public void RatingBehindTheFacebookLogin()
	{
		// The ranking opens on a login page. After Login, the table holds the server's players
		// plus the device's own row, five icons in all, and back returns to the lobby.
		string[] shows = new Session().Play("click Ranking", "show", "click Login", "show", "back", "show");
		Assert.Contains("LoginPage/Login [on]", shows[1]);
		Assert.DoesNotContain("LoginPage", shows[2]);
		Assert.Contains("Number: 1", shows[2]);
		Assert.Contains("Name: Mira", shows[2]);
		Assert.Contains("Name: You", shows[2]);
		Assert.Equal(5, Regex.Matches(shows[2], "Icon picture 64x48").Count);
		Assert.StartsWith("1Lobby", shows[3]);
	}

	[Fact]
	public void AdsRunAtLaunchAndOnEachReturnToTheLobby()
	{
		string[] shows = new Session().Play("show", "click Play", "back", "show", "click Play", "back", "show");
		// shows[0] covers the launch, and shows[1] and shows[2] each cover a Play followed by a
		// back to the lobby, so each of them must hold the ad sequence.
		foreach (string run in shows.Take(3))
			Assert.Matches("ADS Show  -> AdsFacebook\nADS Closed  -> AdsFacebook\n(.*\n)*ADS Show  -> AdsArtibus", run);

		// Settings with every show flag off run no ad.
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "blank.png"), Path.Combine(folder, "blank.png"));
		// Replacing every "true" in a copy of the data and serving it from a fresh temp folder
		// gives a second server with changed settings.
		File.WriteAllText(Path.Combine(folder, "data.json"), File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data.json")).Replace("true", "false"));
		Assert.DoesNotContain("ADS Show", string.Concat(new Session(Session.StartServer(folder)).Play("show", "click Play", "back", "show")));
	}

	[Fact]
	public void AFailedRequestKeepsTheScreens()
	{
		// FreePort gives an address where nothing listens, so every request fails: clicking Play
		// finds no button, the lobby's Play stays off, and favourites fall back to the empty text.
		string[] shows = new Session("http://127.0.0.1:" + Session.FreePort() + "/").Play("click Play", "show", "click LikeIt", "show");
		Assert.Contains("no button Play", shows[0]);
		Assert.Contains("Play [off]", shows[1]);
		Assert.Contains("Text: No favourites yet", shows[2]);
	}

	[Fact]
	public void AChangedImageUrlReplacesTheCachedFile()
	{
		Session first = new Session();
		first.Play("click Play");
		string[] before = Directory.GetFiles(first.Data, "*.png");
		// Another server's pictures have other URLs.
		new Session(null, first.Data).Play("click Play");
		string[] after = Directory.GetFiles(first.Data, "*.png");
		// The second session shares the first one's data folder and still leaves exactly three
		// pictures, none under an old file name, so each changed URL replaced its cached file
		// rather than adding one.
		Assert.Equal(3, after.Length);
		Assert.Empty(after.Intersect(before));
	}
}
