/*
 * Computes stats on read: each property builds a query seeded with the base asset's value and
 * passes it through the mediator, where every matching modifier rewrites the value in turn.
 * Nothing is cached, so adding or removing a modifier changes the next read. For example, a base
 * damage of 10 with a doubling modifier reads as 20.
 */
using UnityEngine;

public class Stats
{
    // Reference to the stats mediator - which has queries and modifiers.
    private readonly StatsMediator _mediator;

    // Reference to the base stats scriptable object.
    private readonly BaseStats _baseStats;

    public StatsMediator Mediator => _mediator;

    public float Damage
    {
        get
        {
            Query query = new(StatType.Damage, _baseStats.damage);
            _mediator.PerformQuery(this, query);
            return query.Value;
        }
    }

    public float Range
    {
        get
        {
            Query query = new(StatType.Range, _baseStats.range);
            _mediator.PerformQuery(this, query);
            return query.Value;
        }
    }

    public float AttackSpeed
    {
        get
        {
            Query query = new(StatType.AttackSpeed, _baseStats.attackSpeed);
            _mediator.PerformQuery(this, query);
            return query.Value;
        }
    }

    public Stats(StatsMediator mediator, BaseStats baseStats)
    {
        _mediator = mediator;
        _baseStats = baseStats;
    }

    // Debugging
    public override string ToString()
    {
        return $"[Stats] Damage: {Damage}, Range: {Range}, AttackSpeed: {AttackSpeed}";
    }
}
