/*
 * Runs a quiz round: clones one page per question in Game.instance.questions, places them 800
 * units apart for the horizontal snap scroller, and loads their images one at a time. Answers
 * arrive through the static QuestionItem.OnAnswerQuestion event; the handler counts correct and
 * wrong answers, unlocks the next page and, on the last page, shows the result window. Leaving
 * posts the three award flags from ProgressGemsController with the category id, then loads another
 * scene whatever the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : UIBaseScreen
{
	public static GameScreen instance;

    public QuestionItem blankItem;
    public Transform table;
	public HorizontalScrollSnap scrollRectSnap;
	public int lastAnsweredId;
	public Text questionCounterText;

	[Space(10)]
	public Button buttonNext;
	public Button buttonPrev;

	[Space(10)]
	public ResultWindow resultWindow;

	private int total;
	private int correct;
	private int wrong;
	

	private List<QuestionItem> items = new List<QuestionItem>();

	public override void Awake()
	{
		base.Awake();

		instance = this;

		FillQuestions(Game.instance.questions);
		scrollRectSnap.OnScreenChange += OnScreenChange;
		// QuestionItem.OnAnswerQuestion is static and outlives this scene, so OnDestroy removes
		// this handler.
		QuestionItem.OnAnswerQuestion += OnAnswerQuestion;
	}

	void Start()
	{
		CheckNavigationButtons();
	}

	void OnDestroy()
	{
		scrollRectSnap.OnScreenChange -= OnScreenChange;
		QuestionItem.OnAnswerQuestion -= OnAnswerQuestion;
	}

	private void FillQuestions(List<QuestionInfo> questions)
	{
		Vector3 offset = new Vector3(0, 0, 0);
		RectTransform trans = blankItem.transform.GetComponent<RectTransform>();
		Rect rect = trans.rect;
		blankItem.gameObject.SetActive(false);

		foreach (QuestionInfo info in questions)
		{
			GameObject clone = GameObject.Instantiate(blankItem.gameObject);
			clone.transform.SetParent(table);
			clone.transform.localScale = Vector3.one;
			clone.transform.localPosition = offset;
		    clone.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
		    clone.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
            clone.SetActive(true);
			QuestionItem item = clone.GetComponent<QuestionItem>();
			item.InitQuestion(info);

			items.Add(item);

			offset.x += 800;
		}    

		table.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(offset.x));

        // One value sets both the scroller's page count and total, which the counter text, the
        // unlock limit and the last-page test use.
        total = scrollRectSnap.Screens = questions.Count;

		StartCoroutine(LoadQueueImages());

		FillTextCounter(0);
	}	

	IEnumerator LoadQueueImages()
	{
		foreach(QuestionItem item in items)
		{
			item.DownloadImage();
			// Waits for each image before starting the next, checking every 0.1 s.
			while(!item.ImageIsLoaded())
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public override void OnBackClick()
	{
		OnBackPress();
	}

	private bool backProcess;

	public void OnBackPress()
	{
		// The flag is never cleared here, so only the first back or lobby request is sent; the
		// scene load in its callback ends the screen.
		if (backProcess)
			return;

		backProcess = true;
		SendResult(OnSendResult);
	}

	public void OnSendAndLobby()
	{
		if (backProcess)
			return;

		backProcess = true;
		SendResult(OnSendResultToLobby);
	}

	private void SendResult(Action<RequestData> onSendAction)
	{

		Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("award1", ProgressGemsController.instance.award1 ? 1: 0);
        parameters.Add("award2", ProgressGemsController.instance.award2 ? 1: 0);
        parameters.Add("award3", ProgressGemsController.instance.award3 ? 1: 0);
		parameters.Add("cat_id", Game.instance.categoryId);
		GameServer.current.Request("users/award", "POST", parameters, onSendAction);
	}

	private void OnSendResult(RequestData req)
	{
		// Frees assets that are no longer referenced before loading scene 1.
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(1);
	}

	private void OnSendResultToLobby(RequestData req)
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(0);
	}

	public void OnPrevClick()
	{
		scrollRectSnap.DragPrev();
        ResetAnimationButtonNext();
	}

	public void OnNextClick()
	{
		scrollRectSnap.DragNext();
        ResetAnimationButtonNext();
	}

	private void OnScreenChange(int currentID)
	{
		FillTextCounter(currentID);

        ResetAnimationButtonNext();
	}

    private void ResetAnimationButtonNext()
    {
		TweenScale scaleAnimation = buttonNext.gameObject.GetComponent<TweenScale>();
		if (scaleAnimation != null)
		{
			Destroy(scaleAnimation);
			buttonNext.transform.localScale = Vector3.one;
		}
    }

	private void FillTextCounter(int currentID)
	{
		questionCounterText.text = (currentID + 1).ToString()+"/"+total.ToString();

        CheckNavigationButtons();
	}

	private void OnAnswerQuestion(int id, bool right)
	{
		// Unlocks pages up to the one after the answered question, never past total and never
		// backward: with total 10, answering id 3 raises lastEnableScreen to at least 4.
		scrollRectSnap.lastEnableScreen = Mathf.Max(scrollRectSnap.lastEnableScreen, Mathf.Min(id += 1, total));
        // When a later page is now reachable, the next button pulses between 1.1 and normal scale
        // until a page change or click removes the tween.
        if (scrollRectSnap.currentScreen < scrollRectSnap.lastEnableScreen && scrollRectSnap.currentScreen+1 < total)
        {
            buttonNext.transform.localScale = Vector3.one * 1.1f;
		    TweenScale scaleAnimation = TweenScale.Begin(buttonNext.gameObject, 0.5f, Vector3.one);
            scaleAnimation.method = UITweener.Method.Linear;
            scaleAnimation.style = UITweener.Style.PingPong;
        }

		Game.PlaySound(right ? ESoundType.bright_vote : ESoundType.bright_vote_fail);
		correct += right ? 1 : 0;
		wrong += right ? 0 : 1;

		// Shows the results once an answer comes in while the last page is on screen.
		if (total == scrollRectSnap.currentScreen+1)
		{
			StartCoroutine(WaitAndShowResult());
		}

        CheckNavigationButtons(true);
	}

    private void CheckNavigationButtons(bool animateNext = false)
    {
		buttonNext.interactable = ((scrollRectSnap.currentScreen < scrollRectSnap.lastEnableScreen) && (scrollRectSnap.currentScreen+1 < total));
		buttonPrev.interactable = (scrollRectSnap.currentScreen > 0);
    }

	IEnumerator WaitAndShowResult()
	{
		// Waits 3 seconds when every answer was correct, otherwise 1.
		float waitTime = (total == correct) ? 3.0f : 1.0f;
		yield return new WaitForSeconds(waitTime);
		// correct/5 is integer division, so 12 correct answers give 2.
		resultWindow.Show(total, correct, wrong, Mathf.FloorToInt(correct/5));
	}
}
