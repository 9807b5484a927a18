/*
 * Turns correct answers into a three-stage progress bar: every five correct answers fill one
 * stage, then a gem animation plays and an award flag is set that GameScreen later sends to the
 * server. Wrong answers change nothing, and counts past 15 have no effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ProgressGemsController : MonoBehaviour
{
    public static ProgressGemsController instance;

    public Canvas canvas;

    public Image progressImage;

	private Color color1 = new Color32(22, 152, 217, 255);
	private Color color2 = new Color32(83, 179, 24, 255);
	private Color color3 = new Color32(217, 55, 22, 255);

	private Color colorGem1;
	private Color colorGem2;
	private Color colorGem3;

	[Space(10)]
	public Image Gem1;
	public Image Gem2;
	public Image Gem3;

	[Space(10)]
	public Sprite spriteGem1;
	public Sprite spriteGem2;
	public Sprite spriteGem3;

	[Space(10)]
	public Sprite spriteBigGem1;
	public Sprite spriteBigGem2;
	public Sprite spriteBigGem3;

    internal bool award1, award2, award3;

	private int counter;
	void Awake()
	{
		instance = this;	

		QuestionItem.OnAnswerQuestion += OnAnswer;
	}

    void OnDestroy()
    {
		QuestionItem.OnAnswerQuestion -= OnAnswer;
        // Assigning null drops every handler on the static event, not only this one.
        QuestionItem.OnAnswerQuestion = null;
    }

	void Start()
	{
		progressImage.fillAmount = 0;
	}

	void OnAnswer(int id, bool right)
	{

		if (this == null) {
			return;
		}

		if (right)
		{
			counter++;
			// Each stage adds 0.2 per correct answer in its own colour: counter 7 gives color2 and
			// a fill of 0.2 * 2 = 0.4.
			if (counter < 5)
			{
				progressImage.color = color1;
				progressImage.fillAmount = 0.2f*counter;
			}
			else if (counter == 5)
			{
				progressImage.fillAmount = 1;

				StartCoroutine(AnimateGem(Gem1, spriteGem1, spriteBigGem1, color1));
				// After a 1 s delay the bar drains from 1 to 0 over 0.5 s to start the next stage;
				// after the third gem it stays full.
				TweenValue tween = TweenValue.Begin(gameObject, 0.5f, 1.0f, 0);
				tween.delay = 1;
				tween.OnValueChange = OnChangeProgressValue;

				award1 = true;
			}
			else if (counter < 10)
			{
				progressImage.color = color2;
				progressImage.fillAmount = 0.2f*(counter-5);
			}
			else if (counter == 10)
			{
				progressImage.fillAmount = 1;

				StartCoroutine(AnimateGem(Gem2, spriteGem2, spriteBigGem2, color2));
				TweenValue tween = TweenValue.Begin(gameObject, 0.5f, 1.0f, 0);
				tween.delay = 1;
				tween.OnValueChange = OnChangeProgressValue;

				award2 = true;
			}
			else if (counter < 15)
			{
				progressImage.color = color3;
				progressImage.fillAmount = 0.2f*(counter-10);
			}
			else if (counter == 15)
			{
				progressImage.fillAmount = 1;

				StartCoroutine(AnimateGem(Gem3, spriteGem3, spriteBigGem3, color3));

				award3 = true;
			}
		}
	}

	IEnumerator AnimateGem(Image image, Sprite sprite, Sprite big_sprite, Color color)
	{
		// The full bar stays visible for 1 s before the overlay starts, and the small gem's sprite
		// changes 1.6 s after that.
		yield return new WaitForSeconds(1.0f);
		GemsAnimation.Show(canvas, big_sprite, color, image.transform.position);
		Game.PlaySound(ESoundType.diamond);
		yield return new WaitForSeconds(1.6f);
		image.sprite = sprite;
	}


	void OnChangeProgressValue(float value)
	{
		progressImage.fillAmount = value;
	}

    void Update()
    {
    }
}
