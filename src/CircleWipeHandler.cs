/*
 * Animates a RectTransform's size over duration seconds of unscaled time, shrinking from largeSize
 * to zero on enter and growing back on exit; starting a transition cancels any one still running.
 */
using UnityEngine;

public class CircleWipeHandler : MonoBehaviour
{
    [SerializeField] private Vector2 largeSize = new Vector2(4000f, 4000f);
    [SerializeField] private float duration = 0.5f;

    private RectTransform rectTransform;
    private Coroutine currentTween;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void TransitionEnter()
    {
        StartTween(largeSize, Vector2.zero);
    }

    public void TransitionExit()
    {
        StartTween(Vector2.zero, largeSize);
    }

    private void StartTween(Vector2 from, Vector2 to)
    {
        // Stops the running tween so two coroutines never write sizeDelta at once.
        if (currentTween != null)
        {
            StopCoroutine(currentTween);
        }

        currentTween = StartCoroutine(TweenSize(from, to));
    }

    private System.Collections.IEnumerator TweenSize(Vector2 from, Vector2 to)
    {
        float t = 0f;
        rectTransform.sizeDelta = from;

        while (t < 1f)
        {
            // Unscaled time keeps the wipe moving even when Time.timeScale is zero; with duration
            // 0.5 at 60 fps, t grows about 0.033 per frame, so the tween takes roughly 30 frames.
            t += Time.unscaledDeltaTime / duration;
            rectTransform.sizeDelta = Vector2.Lerp(from, to, Mathf.SmoothStep(0f, 1f, t));
            yield return null;
        }

        rectTransform.sizeDelta = to;
        currentTween = null;
    }
}
