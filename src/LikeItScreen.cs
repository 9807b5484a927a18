/*
 * Shows the player's favorite items as a horizontal snapping carousel with one page per item, or
 * an empty page when there are none. Awake requests the list from the server; OnGetLikeitList
 * turns it into QuestionInfo entries, and FillQuestions clones the hidden template item for each,
 * lays them 800 units apart and loads their images one by one. Unlike clicks arrive through the
 * static QuestionItem.OnUnlike event, which removes the page and lays out the rest again. Page
 * changes from the scroll snap refresh the counter text and the prev/next buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class LikeItScreen : UIBaseScreen {
	
	public QuestionItem blankItem;
	public Transform table;
	public HorizontalScrollSnap scrollRectSnap;
	
	public int lastAnsweredId = 0;
	
	
	public Text questionCounterText;
	
	[Space(10)]
	public Button buttonNext;
	public Button buttonPrev;
	
	[Space(10)]
	public GameObject emptyPage;
	public GameObject navigationButtons;
	
	private int total = 0;
	/// <summary>
	/// Kept in the same order as favList and the pages on screen; OnUnlike removes from both.
	/// </summary>
	private List<QuestionItem> items = new List<QuestionItem>();
	
	private List<QuestionInfo> favList = new List<QuestionInfo>();
	
	public override void Awake () {
		base.Awake();
		
		loader.Set(true);
		
		scrollRectSnap.OnScreenChange += FillTextCounter;
		// OnUnlike is a static event, so OnDestroy must remove this handler or it would keep
		// pointing at a destroyed screen.
		QuestionItem.OnUnlike += OnUnlike;
		
		GameServer.current.Request("favorites/list", OnGetLikeitList);
	}
	
	private void Start() {
		CheckNavigationButtons();
	}

	private void OnDestroy() {
		scrollRectSnap.OnScreenChange -= FillTextCounter;
		QuestionItem.OnUnlike -= OnUnlike;
	}
	
	private void OnGetLikeitList(RequestData req) {
		
		if(req.isSuccess) {
			if( req.Result.fields.ContainsKey("favorites")) {
				JSON[] array = req.Result.ToArray<JSON>("favorites");
				
				favList = new List<QuestionInfo>();
				int tempCounter = 0;
				foreach(JSON i in array) {
					QuestionInfo _info = new QuestionInfo(i);
					// counter numbers the favorites 0, 1, 2 and so on in reply order.
					_info.counter = tempCounter++;
					favList.Add(_info);
				}
				
				if(favList.Count > 0) {
					FillQuestions(favList);
					
					return;
				}
			}
		}
		
		// Reached on a failed request, on a reply without favorites or on an empty list.
		FillEmpty();
	}
	
	private void FillQuestions(List<QuestionInfo> questions) {
		scrollRectSnap.gameObject.SetActive(true);
		navigationButtons.SetActive(true);
		emptyPage.SetActive(false);
		
		Vector3 _nextPosition = new Vector3(0,0,0);
		
		
		// The template's size is read before it is hidden and applied to every clone, so all pages
		// match it.
		Rect _rect = blankItem.transform.GetComponent<RectTransform>().rect;
		blankItem.gameObject.SetActive(false);
		foreach(QuestionInfo info in questions) {
			GameObject _go = Instantiate(blankItem.gameObject);
			_go.transform.SetParent(table);
			_go.transform.localScale = Vector3.one;
			_go.transform.localPosition = _nextPosition;
			_go.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _rect.width);
			_go.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _rect.height);
			_go.SetActive(true);
			
			QuestionItem _item = _go.GetComponent<QuestionItem>();
			_item.InitFavorite(info);
			
			items.Add(_item);
			_nextPosition.x += 800;
		}
		
		// The table is as wide as all pages together: three favorites leave _nextPosition.x at
		// 2400.
		table.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(_nextPosition.x));
		
		total = scrollRectSnap.Screens = questions.Count;
		
		// Images load one at a time. Each download starts only after the previous one reports
		// loaded, polled every 0.1 s. An item unliked meanwhile is skipped.
		StartCoroutine(LoadQueueImages());
		
		// Every page is enabled, so only the page count limits the Next button.
		scrollRectSnap.lastEnableScreen = questions.Count;
		scrollRectSnap.Reinit();
		
		FillTextCounter(0);
		
		loader.Set(false);
	}
	
	private IEnumerator LoadQueueImages() {
		// The loop walks a copy because OnUnlike can remove entries from items while this
		// coroutine waits, which would break iteration over the list itself; the null checks catch
		// items destroyed in the meantime.
		foreach(QuestionItem item in items.ToArray()) {
			if(item == null) continue;
			item.DownloadImage();
			while(item != null && item.ImageIsLoaded() == false) {
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	private void FillEmpty() {
		scrollRectSnap.gameObject.SetActive(false);
		navigationButtons.SetActive(false);
		emptyPage.SetActive(true);
		
		loader.Set(false);
	}
	
	//===========================================
	// UnLike onClick
	//===========================================
	private void OnUnlike(QuestionItem item, QuestionInfo info) {
		favList.Remove(info);
		items.Remove(item);
		Destroy(item.gameObject);
		
		if(favList.Count == 0) {
			FillEmpty();
		}else{
			Vector3 _nextPosition = new Vector3(0,0,0);
			
			foreach(QuestionItem _item in items) {
				_item.transform.localPosition = _nextPosition;
				_nextPosition.x += 800;
			}
			
			table.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(_nextPosition.x));
			
			total = scrollRectSnap.Screens = items.Count;
			scrollRectSnap.lastEnableScreen = items.Count;
			// If the removed page was the last one shown, the carousel is asked to step back.
			// Example: on page index 2 of three, removing it leaves total 2, so 2 >= 2 and
			// DragPrev runs.
			if(scrollRectSnap.currentScreen >= total) {
				scrollRectSnap.DragPrev();
			}
			scrollRectSnap.RecalcTargets();
			FillTextCounter(scrollRectSnap.currentScreen);
		}
	}
	// ==========================================
	
	//========================================= 
	// onClick Back
	//=========================================
	public override void OnBackClick () {
		OnBackPress();
	}
	
	public void OnBackPress() {
		Application.LoadLevel(0);
	}
	// ==========================================
	
	//==========================
	// Left-right onClick
	//==========================
	public void OnPrevClick() {
		scrollRectSnap.DragPrev();
	}
	
	public void OnNextClick() {
		scrollRectSnap.DragNext();
	}
	//=========================
	
	//==========================
	// Set Count questions top
	//==========================
	private void FillTextCounter(int currentID) {
		// Pages are zero-based but shown from one: page 0 of 3 reads 1/3.
		questionCounterText.text = (currentID + 1).ToString() + "/" + total;
		
		CheckNavigationButtons();
	}
	//========================
	
	private void OnAnswerQuestion(int id, bool right) {
		scrollRectSnap.lastEnableScreen = Mathf.Max(scrollRectSnap.lastEnableScreen,  Mathf.Min( id = id + 1 ,total));
		CheckNavigationButtons(true);
	}
	
	//===================================
	// Настройка кнопок навигации внизу
	//===================================
	
	private void CheckNavigationButtons(bool animateNext = false) { 
		if(animateNext) {
			// When Next is usable it is scaled to 1.2 and bounced back to 1 over 0.8 s.
			if(scrollRectSnap.currentScreen < scrollRectSnap.lastEnableScreen && scrollRectSnap.currentScreen + 1 < total) {
				buttonNext.transform.localScale = Vector3.one * 1.2f;
				TweenScale scaleAnimation = TweenScale.Begin(buttonNext.gameObject,  0.8f, Vector3.one);
				scaleAnimation.method = UITweener.Method.BounceIn;
			}
		}
		// Next is usable only before the last enabled page and not on the final page: with total
		// 3, page index 2 disables it.
		buttonNext.interactable = scrollRectSnap.currentScreen < scrollRectSnap.lastEnableScreen && scrollRectSnap.currentScreen + 1 < total;
		
		buttonPrev.interactable = scrollRectSnap.currentScreen > 0;
	}
	//===================================
	//==================================
}
