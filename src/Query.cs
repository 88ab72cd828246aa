/// <summary>
/// Mutable value passed through the modifier chain; each handler reads and rewrites Value.
/// </summary>
public class Query
{
    // Specify the type of stat it is, in case the list contains other stats... Optional.
    public readonly StatType StatType;

    // The actual stat value, that will manipulate.
    public float Value;

    // Constructor for a query.
    public Query(StatType statType, float value)
    {
        StatType = statType;
        Value = value;
    }
}
