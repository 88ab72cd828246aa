/*
 * Scales the object from initialScale to targetScale with SmoothStep easing over duration seconds
 * each time Activate is called. Start applies initialScale first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TweenToScale : MonoBehaviour
{
    [Header("Tween Settings")]
    [SerializeField] private Vector3 initialScale = Vector3.one;
    [SerializeField] private Vector3 targetScale = Vector3.one;
    [SerializeField] private float duration = 0.25f;

    [Header("Events")]
    [SerializeField] private UnityEvent onTweenComplete;

    private Coroutine tweenRoutine;

    private void Start()
    {
        transform.localScale = initialScale;
    }

    public void Activate()
    {
        if (tweenRoutine != null)
            StopCoroutine(tweenRoutine);

        // Each call restarts from initialScale, not from the current scale.
        tweenRoutine = StartCoroutine(TweenRoutine());
    }

    private IEnumerator TweenRoutine()
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // For example, with duration 0.25 and elapsed 0.3, t clamps to 1, so the final frame
            // lands on targetScale.
            float t = Mathf.Clamp01(elapsed / duration);

            float smoothT = Mathf.SmoothStep(0f, 1f, t);

            transform.localScale = Vector3.Lerp(initialScale, targetScale, smoothT);
            yield return null;
        }

        transform.localScale = targetScale;
        // The handle is cleared before the event is raised, so a listener may call Activate again.
        tweenRoutine = null;

        onTweenComplete?.Invoke();
    }
}
