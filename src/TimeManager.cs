/*
 * Runs a clock counting minutes in a day and writes it to a text label as HH:MM every frame. Each
 * real second adds timeMult minutes, so at 0.5 a full day takes 2880 seconds.
 */
using UnityEngine;
using TMPro;

public class TimeManager : Singleton<TimeManager>
{
    [Header("UI References")]
    [SerializeField] private TextMeshProUGUI timeText;

    [Header("Time Settings")]
    [SerializeField] private float timeMult = 0.5f;

    private Vector3 _currentDate = new Vector3(1,1, 1);

    private float _currentRawTime = 0f;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnValidate()
    {
        if (timeText == null)
            timeText = GetComponentInChildren<TextMeshProUGUI>();
    }

    void Update()
    {
        _currentRawTime += 1f * timeMult * Time.deltaTime;
        if (_currentRawTime >= 1440f)
        {
            _currentRawTime = 0f;
            
        }
        timeText.text = GetFormattedTime();
    }

    public string GetFormattedTime()
    {
        // Rounding means 1439.6 minutes shows as 24:00 before the count wraps to zero.
        int totalMinutes = Mathf.RoundToInt(_currentRawTime);

        int hours = totalMinutes / 60;
        int minutes = totalMinutes % 60;

        return $"{hours:D2}:{minutes:D2}";
    }
}
