/*
 * A stat modifier, timed by its base class, that rewrites a query's value through the given
 * function, but only for queries of its own stat type.
 */
using System;

public class BasicStatModifier : StatModifier
{
    private readonly StatType type;
    private readonly Func<float, float> operation;
    public BasicStatModifier(StatType type, float duration, Func<float, float> operation) : base(duration)
    {
        this.type = type;
        this.operation = operation;
    }
    public override void Handle(object sender, Query query)
    {
        if (query.StatType == type)
        {
            query.Value = operation(query.Value);
        }
    }
}
