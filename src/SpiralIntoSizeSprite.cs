/*
 * Spins the object about its local Z axis while lerping its scale toward targetScale over duration
 * seconds with SmoothStep easing. Each Activate restarts from the rotation and scale captured in
 * Awake. When the loop ends, OnSpiralComplete fires at once, and OnSpiralCompleteDelayed fires
 * later only if a positive delay is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SpiralIntoSizeSprite : MonoBehaviour
{


    [Header("Animation Settings")]
    [SerializeField] private float duration = 0.5f;
    [SerializeField] private float rotations = 2f;
    [SerializeField] private Vector3 targetScale = Vector3.zero;


    [Header("Events")]
    public UnityEvent OnSpiralComplete;
    public float DelayBeforeComplete;
    public UnityEvent OnSpiralCompleteDelayed;


    private Vector3 startScale;
    private Quaternion startRotation;
    private Coroutine routine;


    private void Awake()
    {
        startScale = transform.localScale;
        startRotation = transform.rotation;
    }


    public void Activate()
    {
        // Stopping any running coroutine first keeps two loops from writing the transform at the
        // same time.
        if (routine != null) StopCoroutine(routine);
        routine = StartCoroutine(Animate());
    }


    IEnumerator Animate()
    {
        float t = 0f;


        while (t < duration)
        {
            t += Time.deltaTime;
            float progress = Mathf.Clamp01(t / duration);
            float eased = Mathf.SmoothStep(0f, 1f, progress);


            // For example, with rotations 2 and eased 0.5 the angle is 360 degrees. It ends at 720
            // degrees, because progress is clamped to reach 1.
            float angle = eased * rotations * 360f;
            transform.rotation = startRotation * Quaternion.Euler(0f, 0f, angle);


            transform.localScale = Vector3.Lerp(startScale, targetScale, eased);


            yield return null;
        }


        // This snaps the scale to targetScale in case the last frame's lerp stopped short.
        transform.localScale = targetScale;
        OnSpiralComplete.Invoke();
        if(DelayBeforeComplete> 0)
        {
            yield return new WaitForSeconds(DelayBeforeComplete);
			OnSpiralCompleteDelayed.Invoke();
		}
        routine = null;

        
    }
}
