/*
 * Shows a row of markers, one per question in Game.instance.questions, under a slider that follows
 * the horizontal scroll of the questions. Awake builds the markers and subscribes to
 * QuestionItem.OnAnswerQuestion. Each answer then colours its marker as right or wrong and records
 * the status by question index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public enum EQuestionStatus {
	notAnswered = 0,
	right = 1,
	wrong = 2
}

public class QuestionsProgressController : MonoBehaviour {
	
	public static QuestionsProgressController instance;
	
	
	public Slider slider;
	public ScrollRect scroll;
	
	public Sprite itemSprite;
	public Color normalColor;
	public Color rightColor;
	public Color wrongColor;
	
	public RectTransform itemsFolder;
	
	/// <summary>
	/// Both dictionaries are keyed by question index from 0 to count minus one, which is the id
	/// OnAnswer receives.
	/// </summary>
	public Dictionary<int, EQuestionStatus> questionsStatuses = new Dictionary<int, EQuestionStatus>();
	public Dictionary<int, Image> questionsItems = new Dictionary<int, Image>();
	
	private float distanceBetweenItems     = 28;
	private Vector2 itemSize               = new Vector2(26, 30);
	
	private void Awake() {
		instance = this;
		
		QuestionItem.OnAnswerQuestion += OnAnswer;
		
		Init(Game.instance.questions);
	}

	private void OnDestroy() {
		QuestionItem.OnAnswerQuestion -= OnAnswer;
	}
	
	public void Init(List<QuestionInfo> list) {
		
		RectTransform _rt = slider.GetComponent<RectTransform>();
		// Markers are centred: with five questions the width is 28 × 4 = 112 and the markers sit
		// at x = −56, −28, 0, 28 and 56.
		float _xSize      = distanceBetweenItems * (list.Count - 1);
		_rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _xSize);
		
		Vector2 _startPoint = new Vector2(-_xSize * 0.5f, 0 );
		
		for(int i = 0; i < list.Count; i++) {
			// Add throws on a key already present, so Init expects empty dictionaries and runs
			// once.
			questionsStatuses.Add(i, EQuestionStatus.notAnswered);
			
			GameObject _obj = new GameObject("Item", typeof(Image));
			_obj.transform.SetParent(itemsFolder);
			_obj.transform.localScale = Vector2.one;
			_obj.transform.localPosition = _startPoint;
			_obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemSize.x);
			_obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemSize.y);
			
			_startPoint.x += distanceBetweenItems;
			
			_obj.GetComponent<Image>().color = normalColor;
			questionsItems.Add(i, _obj.GetComponent<Image>());
		}
	}
	
	private void OnAnswer(int id, bool right) {
		questionsStatuses[id] = right ? EQuestionStatus.right : EQuestionStatus.wrong;
		// An id outside the range Init built throws here, because the dictionary holds no such
		// marker.
		questionsItems[id].color = right ? rightColor: wrongColor;
	}

	private void Update () {
		// Copied every frame, so the slider mirrors scrolling without needing its own event.
		slider.value = scroll.horizontalNormalizedPosition;
	}
}
