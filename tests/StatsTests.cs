/*
 * Checks that a stat modifier with a duration runs out through StatsMediator.Update, while
 * modifiers with duration 0 stay.
 */
using UnityEngine;
using Xunit;

public class StatsTests
{
    [Fact]
    public void TimedModifierExpiresWhilePermanentOneStays()
    {
        var baseStats = ScriptableObject.CreateInstance<BaseStats>();
        baseStats.damage = 10;
        baseStats.range = 4;
        var stats = new Stats(new StatsMediator(), baseStats);
        stats.Mediator.AddModifier(new BasicStatModifier(StatType.Damage, 2f, v => v * 2));
        stats.Mediator.AddModifier(new BasicStatModifier(StatType.Damage, 0f, v => v + 1));
        stats.Mediator.AddModifier(new BasicStatModifier(StatType.Range, 0f, v => v * 3));
        // Modifiers apply in the order added: 10 × 2 + 1 = 21, not (10 + 1) × 2 = 22. Range gives
        // 4 × 3 = 12.
        Assert.Equal(21, stats.Damage);
        Assert.Equal(12, stats.Range);

        stats.Mediator.Update(1.5f);
        Assert.Equal(21, stats.Damage);
        // The 1.5 s and 0.5 s updates add up to the 2 s duration, dropping the doubling: 10 + 1 =
        // 11.
        stats.Mediator.Update(0.5f);
        Assert.Equal(11, stats.Damage);
        stats.Mediator.Update(100f);
        Assert.Equal(11, stats.Damage);
        Assert.Equal(12, stats.Range);
    }
}
