using System;

/// <summary>
/// Modifier that expires after its duration, or never when the duration is zero or less.
/// </summary>
public abstract class StatModifier : IDisposable
{
    private readonly CountdownTimer _timer;

    // Applies the modifier to a stat query.
    public abstract void Handle(object sender, Query query);
    public bool MarkedForRemoval { get; private set; }

    public event Action<StatModifier> OnDispose = delegate { };

    protected StatModifier(float duration)
    {
        // If the duration is 0 or less, the modifier is permanent, otherwise, we create a timer
        if (duration <= 0) return;
        _timer = new CountdownTimer(duration);
        // Expiry only marks the modifier; StatsMediator.Update performs the actual removal.
        _timer.OnTimerStop += () => MarkedForRemoval = true;
        _timer.Start();
    }

    // Update the timer.
    public void Update(float deltaTime) => _timer?.Tick(deltaTime);

    // Removes the modifier.
    public void Dispose() => OnDispose(this);
}
