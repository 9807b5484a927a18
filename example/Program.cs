// The host's part: builds the five scenes in code, with the objects, references and button calls that
// their scripts use, as the Unity scenes would hold them, and plays the engine's loop and the
// player's taps from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>example SERVER_URL [DATA_FOLDER]</summary>
	public static void Main(string[] args)
	{
		// The data folder is set before any scene loads, so prefs and cached pictures are read
		// from and written to it from the start. Without a second argument the default folder is
		// used.
		if (args.Length > 1)
			Application.persistentDataPath = args[1];
		Register(args[0]);
		// LoadLevel only records the level as pending, so the lobby is built, and its Awake calls
		// run, during the Host.Run that follows rather than here.
		Application.LoadLevel(0);
		Host.Run(1);
		string line;
		// Reading stops once Application.Quit has set Host.quit, or when input ends.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries lets words be separated by several spaces; a blank line gives no
			// words and is skipped.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// The optional count picks among same-named buttons on screen: "click Next" taps the
			// first, and "click Back 2" taps the second. The count defaults to 1.
			if (words[0] == "click" && words.Length > 1)
				Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
			else if (words[0] == "back")
				Host.PressBack();
			else if (words[0] == "wait" && words.Length > 1)
				Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "show")
				Show();
			else
				Console.WriteLine("commands: click NAME [N], back, wait SECONDS, show");
			// Every line, known command or not, is followed by a second of play, so the effects of
			// a tap happen before the next line is read.
			Host.Run(1);
		}
	}

	public static void Register(string serverUrl)
	{
		// The builders are only handed over here; the lobby's builder also needs the URL, so a
		// lambda captures it.
		Host.AddScene("1Lobby", () => Lobby(serverUrl));
		Host.AddScene("2Categories", Categories);
		Host.AddScene("3Game", GameScene);
		Host.AddScene("4LikeIt", LikeIt);
		Host.AddScene("5Rating", Rating);
	}

	/// <summary>Taps the n-th (from 1) visible, interactable button called name.</summary>
	static void Click(string name, int n)
	{
		// Candidates come in Host.Objects order. Objects without a Button, or with a disabled or
		// non-interactable one, are dropped before Skip counts, so n counts only tappable buttons.
		// An n of 0 or less skips nothing and taps the first.
		Button button = Host.Objects.Where(g => g.name == name && OnScreen(g)).Select(g => g.GetComponent<Button>())
			.Where(b => b != null && b.enabled && b.interactable).Skip(n - 1).FirstOrDefault();
		if (button == null)
			Console.WriteLine("no button " + name);
		else
			Host.Tap(button);
	}

	/// <summary>Each visible text, button, coloured or sprited image, and loaded picture.</summary>
	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject g in Host.Objects.Where(OnScreen))
		{
			string path = g.name;
			// The path is built upward through the parents, for example Canvas/GameScreen/Counter,
			// which tells apart same-named objects such as each button's Text.
			for (Transform t = g.transform.parent; t != null; t = t.parent)
				path = t.gameObject.name + "/" + path;
			Text text = g.GetComponent<Text>();
			Button button = g.GetComponent<Button>();
			Image image = g.GetComponent<Image>();
			RawImage picture = g.GetComponent<RawImage>();
			if (text != null)
				Console.WriteLine(path + ": " + text.text);
			if (button != null)
				Console.WriteLine(path + (button.enabled && button.interactable ? " [on]" : " [off]"));
			// Plain white images with no sprite, such as the default backgrounds of the buttons
			// made here, are skipped. Others print their sprite name, if any, and their colour.
			if (image != null && (image.sprite != null || !image.color.Equals(Color.white)))
				Console.WriteLine(path + " " + (image.sprite == null ? "" : image.sprite.name + " ") + Hex(image.color));
			// A RawImage prints only once it holds a texture, with the size read from the PNG
			// header.
			if (picture != null && picture.texture != null)
				Console.WriteLine(path + " picture " + picture.texture.width + "x" + picture.texture.height);
		}
	}

	/// <summary>Visible, and within a snap's scroll only on the page of its current screen.</summary>
	static bool OnScreen(GameObject g)
	{
		if (!Host.Visible(g))
			return false;
		// Walks up from the object until the node two levels above carries a HorizontalScrollSnap;
		// the current node is then a page, a child of the snap's Table. The nearest snap decides
		// and the method returns there. Objects under no snap count as on screen.
		for (Transform page = g.transform; page.parent != null && page.parent.parent != null; page = page.parent)
		{
			HorizontalScrollSnap snap = page.parent.parent.GetComponent<HorizontalScrollSnap>();
			if (snap != null)
				return Host.Objects.Where(o => o.transform.parent == page.parent && o.activeSelf).ToList().IndexOf(page.gameObject) == snap.currentScreen;
		}
		return true;
	}

	static string Hex(Color c)
	{
		// Alpha is dropped, and each channel is rounded to the nearest of 0 to 255, so the
		// right-answer colour (120, 200, 27) prints as #78C81B.
		return "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => Mathf.FloorToInt(v * 255 + 0.5f).ToString("X2")));
	}

	static GameObject Make(string name, Transform parent, params Type[] types)
	{
		// A null parent leaves the object at the root, as each Canvas is.
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button Button(string name, Transform parent, UnityEngine.Object target, string method, bool passSelf = false)
	{
		// The Image sits beside the Button as its graphic. Host.OnClick binds a tap to the named
		// method on target, passing the button's own GameObject when passSelf is set, otherwise
		// null.
		Button button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		Host.OnClick(button, target, method, passSelf ? button.gameObject : null);
		return button;
	}

	static Sprite Sprite(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>A canvas holding the screen, its loader and its Back button.</summary>
	static T Screen<T>(string name) where T : UIBaseScreen
	{
		// Each screen but the lobby gets its own Canvas root, and its Back button calls
		// OnBackPress on the screen.
		T screen = Add<T>(name, Make("Canvas", null, typeof(Canvas)).transform);
		screen.loader = Add<Loader>("Loader", screen.transform);
		Button("Back", screen.transform, screen, "OnBackPress");
		return screen;
	}

	static void Lobby(string serverUrl)
	{
		// Game, GameServer, FacebookManager and the AudioSource share one object because
		// Game.PlaySound looks the AudioSource up on the Game instance's own object.
		GameObject game = Make("Game", null, typeof(Game), typeof(GameServer), typeof(FacebookManager), typeof(AudioSource));
		// The clips' order must match ESoundType, which PlaySound uses as the index: bright_vote
		// 0, bright_vote_fail 1, diamond 2.
		game.GetComponent<Game>().sounds = new[] { new AudioClip { name = "bright_vote" }, new AudioClip { name = "bright_vote_fail" }, new AudioClip { name = "diamond" } };
		// GameServer prepends this to each path unchanged, so it should end in a slash.
		game.GetComponent<GameServer>().serverUrl = serverUrl;

		// Unlike Screen<T>, the lobby gets no Back button.
		LobbyScreen screen = Add<LobbyScreen>("LobbyScreen", Make("Canvas", null, typeof(Canvas)).transform);
		screen.loader = Add<Loader>("Loader", screen.transform);
		screen.logo = Make("Logo", screen.transform);
		screen.buttonPlay = Button("Play", screen.transform, screen, "OnPlayClick").gameObject;
		screen.buttonRanking = Button("Ranking", screen.transform, screen, "OnRankingClick").gameObject;
		screen.buttonLikeIt = Button("LikeIt", screen.transform, screen, "OnLikeItClick").gameObject;
		// TweenAlpha reads and writes a CanvasGroup on its object, so each of these buttons gets
		// one.
		foreach (GameObject button in new[] { screen.buttonPlay, screen.buttonRanking, screen.buttonLikeIt })
			button.AddComponent<CanvasGroup>();
	}

	static void Categories()
	{
		CategoriesScreen screen = Screen<CategoriesScreen>("CategoriesScreen");
		screen.table = Make("Table", screen.transform).transform;
		GameObject item = Make("Category", screen.table, typeof(CategoriesItem), typeof(Button));
		// The category template is a Button with no Image, and its tap passes the item's Transform
		// to OnCategoriesClick.
		Host.OnClick(item.GetComponent<Button>(), screen, "OnCategoriesClick", item.transform);
		screen.blankItem = item.GetComponent<CategoriesItem>();
		screen.blankItem.categoryImage = Add<RawImage>("Image", item.transform);
		screen.blankItem.categoryName = Label("Name", item.transform);
		screen.blankItem.award1 = Label("Award1", item.transform);
		screen.blankItem.award2 = Label("Award2", item.transform);
		screen.blankItem.award3 = Label("Award3", item.transform);
	}

	/// <summary>A question page: in the game four answers and the verdict panel (collapsed); the info panel.</summary>
	static QuestionItem Question(Transform table, string like, string likeMethod, bool answers)
	{
		QuestionItem item = Add<QuestionItem>("Question", table);
		// The container's RawImage is on the same object and is linked explicitly.
		item.imageContainer = Make("Image", item.transform, typeof(RawImage), typeof(GameImageContainer)).GetComponent<GameImageContainer>();
		item.imageContainer.image = item.imageContainer.GetComponent<RawImage>();
		item.variantsButtons = new List<GameObject>();
		// With answers false, as on the favourites screen, no answer buttons are made and
		// variantsButtons stays empty but not null.
		for (int i = 1; answers && i <= 4; i++)
		{
			// Each answer passes its own GameObject to OnVariantClick and carries a Text child for
			// its label.
			Button answer = Button("A" + i, item.transform, item, "OnVariantClick", true);
			Label("Text", answer.transform);
			item.variantsButtons.Add(answer.gameObject);
		}
		if (answers)
		{
			item.panelResultAnswer = Add<Image>("Verdict", item.transform);
			// A y scale of 0 keeps the verdict panel flat, hence collapsed, until it is scaled up.
			item.panelResultAnswer.transform.localScale = new Vector3(1, 0, 1);
			item.textResultAnswer = Label("Text", item.panelResultAnswer.transform);
		}
		item.infoPanel = Make("Info", item.transform);
		item.textBrand = Label("Brand", item.infoPanel.transform);
		item.textDescr = Label("Title", item.infoPanel.transform);
		item.textPrice = Label("Price", item.infoPanel.transform);
		// The caller names the like button and its method, Like/OnLikeClick in the game and
		// Unlike/OnUnLikeClick in favourites, and the button passes itself.
		Button(like, item.infoPanel.transform, item, likeMethod, true);
		Button("Share", item.infoPanel.transform, item, "OnShareClick");
		Button("Buy", item.infoPanel.transform, item, "OnBuyClick");
		return item;
	}

	static HorizontalScrollSnap Pages(Transform parent)
	{
		// HorizontalScrollSnap looks up the ScrollRect on its own object in Awake, so both are
		// added together. Pages must sit directly under the Table made under this Scroll, as
		// OnScreen expects.
		return Make("Scroll", parent, typeof(ScrollRect), typeof(HorizontalScrollSnap)).GetComponent<HorizontalScrollSnap>();
	}

	static void GameScene()
	{
		GameScreen screen = Screen<GameScreen>("GameScreen");
		// The progress bar, gems and result window hang on the canvas beside the screen object,
		// not inside it.
		Transform canvas = screen.transform.parent;
		screen.questionCounterText = Label("Counter", screen.transform);
		screen.buttonPrev = Button("Prev", screen.transform, screen, "OnPrevClick");
		screen.buttonNext = Button("Next", screen.transform, screen, "OnNextClick");
		screen.scrollRectSnap = Pages(screen.transform);
		screen.table = Make("Table", screen.scrollRectSnap.transform).transform;
		screen.blankItem = Question(screen.table, "Like", "OnLikeClick", true);

		QuestionsProgressController progress = Add<QuestionsProgressController>("Progress", canvas);
		progress.slider = Add<Slider>("Slider", progress.transform);
		// The progress bar follows the same ScrollRect that the snap moves.
		progress.scroll = screen.scrollRectSnap.GetComponent<ScrollRect>();
		progress.itemsFolder = (RectTransform)Make("Markers", progress.transform).transform;
		progress.itemSprite = Sprite("marker");
		// Each Color32 converts to Color by dividing every byte by 255.
		progress.normalColor = new Color32(200, 200, 200, 255);
		progress.rightColor = new Color32(120, 200, 27, 255);
		progress.wrongColor = new Color32(255, 60, 116, 255);

		ProgressGemsController gems = Add<ProgressGemsController>("Gems", canvas);
		gems.canvas = canvas.GetComponent<Canvas>();
		gems.progressImage = Add<Image>("Bar", gems.transform);
		gems.Gem1 = Add<Image>("Gem1", gems.transform);
		gems.Gem2 = Add<Image>("Gem2", gems.transform);
		gems.Gem3 = Add<Image>("Gem3", gems.transform);
		gems.spriteGem1 = Sprite("gem1");
		gems.spriteGem2 = Sprite("gem2");
		gems.spriteGem3 = Sprite("gem3");
		gems.spriteBigGem1 = Sprite("big_gem1");
		gems.spriteBigGem2 = Sprite("big_gem2");
		gems.spriteBigGem3 = Sprite("big_gem3");

		ResultWindow result = Add<ResultWindow>("Result", canvas);
		result.background = Add<Image>("Background", result.transform);
		result.scaleObject = Make("Window", result.transform);
		Transform window = result.scaleObject.transform;
		result.questionCountText = Label("Total", window);
		result.correctCountText = Label("Correct", window);
		result.wrongCountText = Label("Wrong", window);
		result.emptySprite = Sprite("empty");
		result.gems = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			result.gems[i] = Add<Image>("Gem" + (i + 1), window);
			result.gems[i].sprite = Sprite("gem" + (i + 1));
		}
		// The window's two buttons call methods on the window itself.
		Button("Lobby", window, result, "OnLobbyClick");
		Button("Close", window, result, "OnCloseClick");
		screen.resultWindow = result;
	}

	static void LikeIt()
	{
		LikeItScreen screen = Screen<LikeItScreen>("LikeItScreen");
		screen.questionCounterText = Label("Counter", screen.transform);
		// Prev and Next share one Navigation parent, which the screen holds, so they can be
		// switched as a group.
		screen.navigationButtons = Make("Navigation", screen.transform);
		screen.buttonPrev = Button("Prev", screen.navigationButtons.transform, screen, "OnPrevClick");
		screen.buttonNext = Button("Next", screen.navigationButtons.transform, screen, "OnNextClick");
		screen.scrollRectSnap = Pages(screen.transform);
		screen.table = Make("Table", screen.scrollRectSnap.transform).transform;
		screen.blankItem = Question(screen.table, "Unlike", "OnUnLikeClick", false);
		screen.emptyPage = Make("Empty", screen.transform);
		Label("Text", screen.emptyPage.transform, "No favourites yet");
		// The empty-favourites page starts hidden.
		screen.emptyPage.SetActive(false);
	}

	static void Rating()
	{
		RatingScreen screen = Screen<RatingScreen>("RatingScreen");
		screen.loginPage = Make("LoginPage", screen.transform).transform;
		Label("Text", screen.loginPage, "Log in with Facebook to see the ranking");
		Button("Login", screen.loginPage, screen, "OnLoginClick");
		// The login page starts hidden, and the table below it holds one player-row template.
		screen.loginPage.gameObject.SetActive(false);
		screen.table = Make("Table", screen.transform).transform;
		screen.blankItem = Add<RatingItem>("Player", screen.table);
		screen.blankItem.playerIcon = Add<RawImage>("Icon", screen.blankItem.transform);
		screen.blankItem.playerNumber = Label("Number", screen.blankItem.transform);
		screen.blankItem.playerName = Label("Name", screen.blankItem.transform);
		screen.blankItem.award1 = Label("Award1", screen.blankItem.transform);
		screen.blankItem.award2 = Label("Award2", screen.blankItem.transform);
		screen.blankItem.award3 = Label("Award3", screen.blankItem.transform);
	}
}
