/*
 * Shows end-of-round totals in a dialog that scales open over a dimmed background and scales shut
 * again. Show fills the counts and blanks the gems beyond gemsCount. Closing tweens the panel back
 * to zero height and hides the background when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultWindow : UIBaseDialog {

	
	public Text questionCountText;
	public Text correctCountText;
	public Text wrongCountText;
	public Sprite emptySprite;
	public GameObject scaleObject;
	public Image background;
	public Image[] gems = new Image[]{};
	
	private void Awake() {
		// The panel starts at zero height and the background starts invisible and disabled, so
		// nothing shows until Show runs.
		scaleObject.GetComponent<RectTransform>().localScale = new Vector3(1,0,1);
		
		background.CrossFadeAlpha(0, 0, true);
		background.enabled = false;
	}
	
	public void Show(int total, int correct, int wrong, int gemsCount) {
		background.enabled = true;
		
		
		questionCountText.text = total.ToString();
		correctCountText.text = correct.ToString();
		wrongCountText.text = wrong.ToString();
		for(int i =0; i < gems.Length; i++) {
			// Gems past gemsCount get the empty sprite: with three gems and gemsCount 1, gems[1]
			// and gems[2] are blanked.
			if(i + 1 > gemsCount) {
				gems[i].sprite = emptySprite;
			}
		}
		
		background.CrossFadeAlpha(0.4f, 0.5f, true);
		TweenScale.Begin(scaleObject, 0.5f, new Vector3(1,1,1)).method = UITweener.Method.EaseOut;
	}
	
	public void OnLobbyClick() {
		GameScreen.instance.OnSendAndLobby();
	}
	
	public void OnCloseClick() {
		CloseWindow();
	}
	
	public override void OnBackClick() {
		CloseWindow();
	}
	
	private void CloseWindow() {
		TweenScale _ts = TweenScale.Begin(scaleObject, 0.5f, new Vector3(1,0,1));
		_ts.method = UITweener.Method.EaseIn;
		// The background is disabled only when the scale-out finishes, so it stays visible during
		// the animation.
		_ts.onFinishAction = OnFinishScaleOut;
	}
	
	private void OnFinishScaleOut() {
		background.enabled = false;
	}
}
