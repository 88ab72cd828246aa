/// <summary>
/// Contract for objects that can receive a float amount of damage.
/// </summary>
public interface IDamageable
{
    void TakeDamage(float damage);
}
