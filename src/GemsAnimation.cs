/*
 * Plays a one-off gem award overlay on a given canvas: a coloured band grows from its left edge
 * and a big gem fades in while scaling up. The band then collapses toward its right edge as the
 * gem shrinks and moves to a target point, and both created objects are destroyed. Show creates
 * the component and sets every field BuildWindow reads before StartAnimation runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GemsAnimation : UIBaseDialog
{
    public Canvas parentCanvas;
    public Sprite sprite;
    public Color color;
    public Vector3 targetGemPosition;

    private Image bg;
    private Image bgc;
    private Image imageGem;

    public static void Show(Canvas parentCanvas, Sprite sprite, Color color, Vector3 targetGemPosition)
    {
        GameObject go = new GameObject("GemsAnimation", typeof(GemsAnimation));
        GemsAnimation anim = go.GetComponent<GemsAnimation>();
            
        anim.parentCanvas = parentCanvas;
        anim.sprite = sprite;
        anim.color = color;
        anim.targetGemPosition = targetGemPosition;

        anim.StartAnimation();
    }


    public void StartAnimation()
    {
        BuildWindow();
        // The band starts at x-scale 0 with a left pivot, so scaling it to one widens it from the
        // left over 0.4 s.
        TweenScale.Begin(bgc.gameObject, 0.4f, Vector2.one);

        StartCoroutine(AnimationProcess());
    }

    IEnumerator AnimationProcess()
    {
        // After 0.2 s the gem fades in over 0.6 s and bounces to triple scale; 1 s later the exit
        // starts.
        yield return new WaitForSeconds(0.2f);
        imageGem.CrossFadeAlpha(1, 0.6f, true);
        TweenScale scaleAnimation1 = TweenScale.Begin(imageGem.gameObject, 0.6f, Vector2.one *3.0f);
        scaleAnimation1.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1.0f);

        bgc.rectTransform.pivot = new Vector2(1, 0.5f);
        TweenScale.Begin(bgc.gameObject, 0.4f, new Vector2(0, 1));
        TweenScale scaleAnimation2 = TweenScale.Begin(imageGem.gameObject, 0.5f, new Vector2(0, 0));
        scaleAnimation2.method = UITweener.Method.EaseOut;
        TweenPosition positionAnimation2 = TweenPosition.Begin(imageGem.gameObject, 0.5f, targetGemPosition);
        positionAnimation2.method = UITweener.Method.EaseOut;



        yield return new WaitForSeconds(0.5f);

        Destroy(bg.gameObject);
        Destroy(gameObject);
    }

    public void BuildWindow()
    {
        bg = new GameObject("Background", typeof(Image)).GetComponent<Image>();
        bg.rectTransform.SetParent(parentCanvas.transform);
        bg.transform.localPosition = Vector3.zero;

        bg.rectTransform.anchorMin = Vector2.zero;
        bg.rectTransform.anchorMax = Vector2.one;
        bg.rectTransform.localScale = Vector2.one;

        bg.rectTransform.offsetMin = Vector2.zero;
        bg.rectTransform.offsetMax = Vector2.zero;
        // A full-screen image at 1% alpha, stretched over the canvas, parents the band and the
        // gem.
        bg.color = new Color(1, 1, 1, 0.01f);

        bgc = new GameObject("BackgroundColor", typeof(Image)).GetComponent<Image>();
        bgc.rectTransform.SetParent(bg.transform);
        bgc.transform.localPosition = Vector3.zero;

        bgc.rectTransform.anchorMin = Vector2.zero;
        bgc.rectTransform.anchorMax = Vector2.one;
        bgc.rectTransform.localScale = Vector2.one;

        bgc.rectTransform.offsetMin = new Vector2(0, 500);
        bgc.rectTransform.offsetMax = new Vector2(0, -240);

        bgc.rectTransform.pivot = new Vector2(0, 0.5f);
        bgc.rectTransform.localScale = new Vector2(0, 1);

        bgc.color = color;

        imageGem = new GameObject("BackgroundColor", typeof(Image)).GetComponent<Image>();
        imageGem.rectTransform.SetParent(bgc.transform);
        imageGem.transform.localPosition = Vector3.zero;

        imageGem.rectTransform.anchorMin = Vector2.one*0.5f;
        imageGem.rectTransform.anchorMax = Vector2.one*0.5f;
        imageGem.rectTransform.localScale = Vector2.one;

        imageGem.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        imageGem.rectTransform.localScale = new Vector2(1, 1);

        // Reparenting keeps the gem's world position, the band's left-middle pivot, so it takes
        // the band's vertical centre; zeroing x then centres it horizontally in bg, and sitting
        // outside the band keeps the band's 0 x-scale off it.
        imageGem.rectTransform.SetParent(bg.transform);
        imageGem.transform.localPosition += new Vector3(-imageGem.transform.localPosition.x, 0, 0);

        imageGem.rectTransform.localScale = Vector2.one*4;
        imageGem.sprite = sprite;
        imageGem.SetNativeSize();

        // Hidden at once so the coroutine's fade-in starts from transparent.
        imageGem.CrossFadeAlpha(0, 0, true);

        // Turns the world-space target into bg's local space, where the gem, a child of bg, is
        // positioned.
        targetGemPosition = bg.transform.InverseTransformPoint(targetGemPosition);
    }

    public override void OnBackClick()
    {
        
    }

}
