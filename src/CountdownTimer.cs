using System;

/// <summary>
/// Counts down from its duration while running and raises OnTimerStop once when it reaches zero.
/// </summary>
public class CountdownTimer
{
    private readonly float _duration;
    private float _timeLeft;
    private bool _isRunning;

    public event Action OnTimerStop = delegate { };

    public CountdownTimer(float seconds)
    {
        _duration = seconds;
    }

    public void Start()
    {
        _timeLeft = _duration;
        _isRunning = true;
    }

    public void Tick(float deltaTime)
    {
        if (!_isRunning) return;

        _timeLeft -= deltaTime;
        if (_timeLeft > 0) return;

        _isRunning = false;
        OnTimerStop?.Invoke();
    }
}
