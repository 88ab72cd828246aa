using System;
using System.Collections.Generic;

/// <summary>
/// Keeps active modifiers and lets each one change queried values in the order they were added.
/// </summary>
public class StatsMediator
{
    // A list of all active stat modifiers.
    private readonly LinkedList<StatModifier> _modifiers = new();

    // Event used to query a stat.
    public event EventHandler<Query> Queries;

    // Performs the query.
    public void PerformQuery(object sender, Query query) => Queries?.Invoke(sender, query);

    // Adds a modifier to the linked list.
    public void AddModifier(StatModifier modifier)
    {
        _modifiers.AddLast(modifier);
        Queries += modifier.Handle;
        // Disposing removes the modifier from both the list and the query chain.
        modifier.OnDispose += (_) =>
        {
            _modifiers.Remove(modifier);
            Queries -= modifier.Handle;
        };
    }

    // Update all modifiers.
    public void Update(float deltaTime)
    {
        // Update all modifier timers
        var current = _modifiers.First;
        while (current != null)
        {
            current.Value.Update(deltaTime);
            current = current.Next;
        }

        // Remove modifiers that are marked for removal
        current = _modifiers.First;
        // next is saved first because Dispose removes the current node from the list.
        while (current != null)
        {
            var next = current.Next;
            if (current.Value.MarkedForRemoval)
            {
                // Actually Disposes and removes the modifier.
                current.Value.Dispose();
            }
            current = next;
        }
    }
}
