/*
 * On first entry, hides the menu buttons and centres the logo until Player finishes initialising,
 * then fades the buttons in and moves the logo up; later entries keep the scene's layout. The
 * button handlers load build scenes 1, 4 and 3, and back quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyScreen : UIBaseScreen
{
	public GameObject logo;

	public GameObject buttonPlay;
	public GameObject buttonRanking;
	public GameObject buttonLikeIt;

	public override void Awake()
	{
		base.Awake();

		loader.gameObject.SetActive(false);

		if (Player.instance != null && Player.instance.inited)
			return;

		logo.transform.localPosition = Vector3.zero;
		TweenAlpha.Begin(buttonPlay, 0, 0);
		TweenAlpha.Begin(buttonRanking, 0, 0);
		TweenAlpha.Begin(buttonLikeIt, 0, 0);

		buttonPlay.GetComponent<Button>().interactable = false;
		buttonRanking.GetComponent<Button>().interactable = false;

		// Subscribed before Init is called, so the handler is in place whenever onInited fires;
		// OnDestroy removes it.
		Player.onInited += OnPlayerInited;
		Player.Init();

	}

	void OnDestroy()
	{
		Player.onInited -= OnPlayerInited;
	}

	void OnPlayerInited()
	{
		TweenAlpha.Begin(buttonPlay, 0.5f, 1).delay = 0.5f;
		TweenAlpha.Begin(buttonRanking, 0.5f, 1).delay = 0.5f;
		TweenAlpha.Begin(buttonLikeIt, 0.5f, 1).delay = 0.5f;
		TweenPosition.Begin(logo, 0.5f, new Vector3(0.0f, 220.0f, 2.0f));
		buttonPlay.GetComponent<Button>().interactable = true;
		buttonRanking.GetComponent<Button>().interactable = true;
	}

	public override void OnBackClick()
	{
		Application.Quit();
	}

	public void OnPlayClick()
	{
		Application.LoadLevel(1);
	}

	public void OnRankingClick()
	{
		Application.LoadLevel(4);
	}

	public void OnLikeItClick()
	{
		Application.LoadLevel(3);
	}
}
