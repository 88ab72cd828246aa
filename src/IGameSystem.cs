/// <summary>
/// Contract for a system with an initialise step and a completion check.
/// </summary>
public interface IGameSystem
{
    void Initialise();
    bool IsComplete();
}
