/*
 * Shows a leaderboard of players with their rank, name, icon and three award counts, behind a
 * Facebook login. Awake either loads the rating at once or shows a login page, and a later
 * successful login loads it through the FacebookManager event. OnGetLeaderBoard turns the
 * score_table array into RatingInfo entries. FillRating then stacks one cloned RatingItem row per
 * entry, and each row downloads its own icon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class RatingInfo {
	public int index;
	public string name;
	public string iconUrl;
	public int award1;
	public int award2;
	public int award3;
	
	
	public RatingInfo(JSON json) {
		
		// Each field is read by name from one score_table entry.
		index = json.ToInt("index");
		name = json.ToString("name");
		iconUrl = json.ToString("icon_url");
		award1 = json.ToInt("award1");
		award2 = json.ToInt("award2");
		award3 = json.ToInt("award3");
	}
}

public class RatingItem : MonoBehaviour {
	
	public RatingInfo info;
	
	public RawImage playerIcon;
	public Text playerName;
	public Text playerNumber;
	[Space(10)]
	public Text award1;
	public Text award2;
	public Text award3;
	
	public void SetInfo(RatingInfo info) {
		this.info = info;
		
		playerNumber.text = info.index.ToString();
		playerName.text = info.name;
		award1.text = info.award1.ToString();
		award2.text = info.award2.ToString();
		award3.text = info.award3.ToString();
	}
	
	public void Download() {
		StartCoroutine(DownloadImage());
	}

	private IEnumerator DownloadImage() {
		WWW www = new WWW(info.iconUrl);
		// The coroutine resumes once the download ends, whether it succeeded or failed.
		yield return www;
		
		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D _texture = www.error == null ? www.texture : null;
		// On an error the icon keeps whatever texture the template row had.
		if(_texture != null) {
			playerIcon.texture = _texture;
		}
		www.Dispose();
	}
}

public class RatingScreen : UIBaseScreen  {
	
	public RatingItem blankItem;
	public Transform table;
	public Transform loginPage;
	
	public float itemHeight = 122;
	public float itemOffset = 4;
	
	
	public override void Awake () {
		base.Awake();
		
		// Subscribed before the login check, so a login that finishes later still loads the
		// rating; OnDestroy removes the handler.
		FacebookManager.OnFacebookLogin += OnFBLogin;
		
		loader.Set(true);
		
		if(FB.IsLoggedIn == true) {
			LoadRating();
		}else{
			ShowLoginPage();
		}
		
	}

	private void OnDestroy() {
		FacebookManager.OnFacebookLogin -= OnFBLogin;
	}
	
	private void ShowLoginPage() {
		loginPage.gameObject.SetActive(true);
		loader.Set(false);
	}
	
	private void OnFBLogin(bool result) {
		// A failed login leaves the login page up for another try.
		if(result == true) {
			LoadRating();
		}
	}
	
	public void OnLoginClick() {
		FacebookManager.current.Login();
	}
	
	private void LoadRating() {
		loader.Set(true);
		
		loginPage.gameObject.SetActive(false);
		GameServer.current.Request("score/general", "POST", OnGetLeaderBoard);
	}
	
	private void OnGetLeaderBoard(RequestData req) {
		// A destroyed Unity object compares equal to null, so a reply that arrives after leaving
		// the screen is dropped.
		if(this == null) return;
		// A failed request or a reply without the table leaves an empty page, not the loader.
		loader.Set(false);
		if(req.isSuccess == false) return;
		
		JSON json = req.Result;
		if(json.fields.ContainsKey("score_table")) {
			List<RatingInfo> _ratingList = new List<RatingInfo>();
			
			JSON[]array = json.ToArray<JSON>("score_table");
			foreach(JSON info in array) {
				_ratingList.Add(new RatingInfo(info));
			}
			FillRating(_ratingList);
		}
	}
	
	private void FillRating(List<RatingInfo> list) {
		if(this == null) return;
		
		Vector3 _nextPosition = new Vector3(0,0,0);
		
		
		Rect _rect = blankItem.transform.GetComponent<RectTransform>().rect;
		blankItem.gameObject.SetActive(false);
		foreach(RatingInfo info in list) {
			GameObject _go = Instantiate(blankItem.gameObject);
			_go.transform.SetParent(table);
			_go.transform.localScale = Vector3.one;
			_go.transform.localPosition = _nextPosition;
			_go.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _rect.width);
			_go.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _rect.height);
			_go.SetActive(true);
			
			RatingItem _item = _go.GetComponent<RatingItem>();
			_item.SetInfo(info);
			_item.Download();
			
			// Rows go downward 126 units apart by default (122 + 4): three rows sit at y = 0, −126
			// and −252, and the table height becomes 378.
			_nextPosition.y -= itemHeight + itemOffset;
		}
		
		table.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(_nextPosition.y));	
		
		loader.Set(false);
	}


	
	//========================
	// OnClick Back
	//========================
	public override void OnBackClick() {
		Application.LoadLevel(0);
	}
	
	public void OnBackPress() {
		OnBackClick();
	}
	//========================
}
