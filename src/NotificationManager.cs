/*
 * Shows short-lived text notifications by cloning a template under a holder object, each clone
 * destroyed after its own duration. A coroutine per notification raises a shared counter on
 * creation and lowers it after destruction, and ShowNotification drops messages while the counter
 * is at the cap.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class NotificationManager : Singleton<NotificationManager>
{
    [Header("References")]
    [SerializeField] private GameObject notificationTemplate;
    [SerializeField] private GameObject notificationCanvas;
    [SerializeField] private GameObject notificationHolder;

    /// <summary>
    /// Requests past this cap are dropped, not queued: a sixth call while five are showing does
    /// nothing.
    /// </summary>
    private const int MAX_NOTIFICATIONS = 5;

    private int _notifCount = 0;

    private void OnValidate()
    {
        if (notificationTemplate == null)
        {
            notificationTemplate = transform.Find("NotificationTemplate")?.gameObject;
        }

        if (notificationCanvas == null)
        {
            notificationCanvas = transform.Find("NotificationCanvas")?.gameObject;
        }

        if (notificationCanvas != null && notificationHolder == null)
        {
            notificationHolder = notificationCanvas.transform.Find("Container")?.gameObject;
        }
    }
    public void ShowNotification(string message, float duration = 2f)
    {
        if (_notifCount >= MAX_NOTIFICATIONS) return;

        StartCoroutine(CreateNotificationCoroutine(message, duration));
    }

    private IEnumerator CreateNotificationCoroutine(string message, float duration)
    {
        _notifCount++;

        // Create new notification object
        GameObject notifInstance = Instantiate(notificationTemplate, notificationHolder.transform);
        // The template may be inactive, so each clone is activated explicitly.
        notifInstance.SetActive(true);

        // Get text component
        TextMeshProUGUI notifText = notifInstance.GetComponentInChildren<TextMeshProUGUI>();
        if (notifText != null)
        {
            notifText.text = message;
        }

        // Wait for specified time
        yield return new WaitForSeconds(duration);

        // Destroy notification
        Destroy(notifInstance);
        _notifCount--;
    }
}
