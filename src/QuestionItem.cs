/*
 * Drives one card that shows an item's brand, title, price and image, either as a quiz question
 * with four brand buttons or as a favorite. InitQuestion fills the buttons and finds the right
 * one. A variant click runs ShowRightAnswer, which locks the buttons, colours the picked and right
 * answers, reports the result through the static OnAnswerQuestion event and reveals the info
 * panel. Like and unlike clicks post to the server, and unlike also raises the static OnUnlike
 * event so a screen can drop the card.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestionItem : MonoBehaviour {
	
	public List<GameObject> variantsButtons;
	public GameImageContainer imageContainer;
	public GameObject infoPanel;
	[Space(10)]
	public Text textBrand;
	public Text textDescr;
	public Text textPrice;
	
	[HideInInspector]
	public bool IsAnswered = false;
	[HideInInspector]
	public bool IsAnsweredRight = false;
	
	private QuestionInfo info;
	private int pressedID;
	private int rightID;
	
	public static Action<int, bool> OnAnswerQuestion;
	public static Action<QuestionItem, QuestionInfo> OnUnlike;
	
	[Space(10)]
	public Image panelResultAnswer;
	public Text textResultAnswer;
	
	public void InitQuestion(QuestionInfo info) {
		this.info = info;
		// Exactly four buttons are filled, and missing answers get empty titles. rightID becomes
		// the last answer equal to the brand and keeps its old value (0 on a new card) if none
		// matches.
		for(int i= 0; i < 4; i++) {
			SetButtonTitle(i, i < info.answers.Length ? info.answers[i]: string.Empty);
			if( i < info.answers.Length && info.answers[i] == info.brand) {
				rightID = i;
			}
		}
		textBrand.text = info.brand;
		textDescr.text = info.title;
		textPrice.text = info.price;
		// The info panel starts collapsed to zero height and opens at the end of ShowRightAnswer.
		infoPanel.transform.localScale = new Vector3(1,0,1);
	}
	
	public void InitFavorite(QuestionInfo info) {
		this.info = info;
		textBrand.text = info.brand;
		textDescr.text = info.title;
		textPrice.text = info.price;
	}
	
	public void DownloadImage() {
		imageContainer.Download(info.large_image_url);
	}
	
	public bool ImageIsLoaded() {
		return imageContainer.imageIsLoaded;
	}
	
	private void SetButtonTitle(int id, string text) {
		variantsButtons[id].GetComponentInChildren<Text>().text = text;
	}
	
	public void OnLikeClick(GameObject sender) {
		
		// The button is disabled at once so repeated taps do not send the request again.
		sender.GetComponent<Button>().interactable = false;
		
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("item_id", info.id);
		GameServer.current.Request("favorites/add", "POST", d, null);
	}
	
	public void OnUnLikeClick(GameObject sender) {
		sender.GetComponent<Button>().interactable = false;
		
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("item_id", info.id);
		GameServer.current.Request("favorites/remove", "POST", d, null);
		
		// The event is raised right after the request is sent, without waiting for the reply.
		if(OnUnlike != null) OnUnlike(this, info);
	}
	
	public void OnShareClick() {
		if(Application.isEditor == false) {
			new ShareController("Hallo", imageContainer.texture, info);
		}
	}
	
	public void OnBuyClick() {
		Application.OpenURL(info.detail_page_url);
		
	}
	
	public void OnVariantClick(GameObject sender) {
		
		// The answer is the button's index in variantsButtons, which is later compared with
		// rightID.
		pressedID = variantsButtons.IndexOf(sender);
		
		StartCoroutine(ShowRightAnswer());
	}
	
	private IEnumerator ShowRightAnswer() {
		
		for(int i = 0; i < 4; i++) {
			// Disabling the Button components keeps a second answer from starting another
			// coroutine.
			variantsButtons[i].GetComponent<Button>().enabled = false;
			TweenColor.Begin(variantsButtons[i], 0.6f, Color.gray);
		}
		yield return new WaitForSeconds(0.3f);
		
		HighlightButtons();
		
		if(OnAnswerQuestion != null) {
			// info.counter tells listeners, such as the progress bar, which question was answered.
			OnAnswerQuestion(info.counter, rightID == pressedID);
		}
		
		textResultAnswer.text = rightID == pressedID ? "CORRECT": "WRONG";
		panelResultAnswer.color = rightID == pressedID ? new Color32(120,200,27,255): new Color32(255,60,116,255);
		TweenScale.Begin(panelResultAnswer.gameObject, 0.3f, Vector3.one);
		
		yield return new WaitForSeconds(0.6f);
		
		// With the pivot at the top and the panel raised 200 units, scaling its height to 0
		// collapses it upward.
		panelResultAnswer.rectTransform.pivot = new Vector2(0.5f, 1);
		panelResultAnswer.transform.localPosition += new Vector3(0, 200, 0);
		TweenScale.Begin(panelResultAnswer.gameObject, 0.3f, new Vector3(1,0,1));
		
		TweenScale.Begin(infoPanel, 0.3f, Vector3.one);
	}
	
	private void HighlightButtons() {
		// Only a wrong pick turns its own button red; the right button turns green in either case.
		if(rightID != pressedID) {
			TweenColor _tc = TweenColor.Begin(variantsButtons[pressedID], 0.5f, new Color32(255,60,116,255));
			_tc.method = UITweener.Method.BounceIn;
		}
		
		TweenColor _tc2 = TweenColor.Begin(variantsButtons[rightID], 0.5f, new Color32(120,200,27,255));
		_tc2.method = UITweener.Method.BounceIn;
	}
}
