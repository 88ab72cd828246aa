/*
 * An entity that pushes itself toward the player every frame and deals contact damage through a
 * child trigger's enter event. After a hit, a cooldown of attackSpeed seconds blocks further hits,
 * and Update counts it down alongside the base class's invincibility timer. Damage only flows if
 * the trigger handler is assigned when the object is enabled.
 */
using UnityEngine;

public class EnemyEntity : Entity
{
    [Header("Components")]
    [SerializeField] protected Rigidbody2D rigidBody;

    [Header("Movement Settings")]
    [SerializeField] protected float moveSpeed = 5f;

    [Header("Damage Settings")]
    [SerializeField] protected int contactDamage = 10;
    [SerializeField] protected TriggerCollider2DHandler damageColliderHandler;
    /// <summary>
    /// Seconds of cooldown after a hit, not hits per second. Because only trigger enter events deal
    /// damage, a player who stays touching after the cooldown ends is not hit again until contact
    /// restarts.
    /// </summary>
    [SerializeField] protected float attackSpeed = 0.5f;

    private bool _canAttack = true;
    private float _attackTimer = 0f;

    private void OnValidate()
    {
        if (rigidBody == null)
        {
            rigidBody = GetComponent<Rigidbody2D>();
        }
        if (rigidBody == null)
        {
            Debug.LogWarning("Rigidbody2D component is missing on " + gameObject.name, gameObject);
        }
        if (damageColliderHandler == null)
        {
            damageColliderHandler = GetComponentInChildren<TriggerCollider2DHandler>();
        }
    }

    private void OnEnable()
    {
        if (damageColliderHandler != null)
        {
            damageColliderHandler.OnTriggerEnter2DEvent += HandleDamage;
        }
    }


    private void HandleDamage(Collider2D collision)
    {
        // Checks tag, then cooldown, then IDamageable, so only a Player-tagged collider with a
        // damage receiver starts the cooldown.
        if (!collision.CompareTag("Player")) return;
        if (!_canAttack) return;
        IDamageable damageable = collision.GetComponent<IDamageable>();
        if (damageable == null) return;
        damageable.TakeDamage(contactDamage);
        _attackTimer = attackSpeed;
        _canAttack = false;
    }

    private void HandleAttackSpeedTimer()
    {
        if (_canAttack) return;

        _attackTimer -= Time.deltaTime;

        if (_attackTimer > 0f) return;

        _canAttack = true;
    }


    protected override void Update()
    {
        base.Update();
        HandleAttackSpeedTimer();

        if (GameManager.Instance && GameManager.Instance.Player)
        {
            Vector2 direction = (GameManager.Instance.Player.transform.position - transform.position).normalized;
            // Force is added each frame, so speed builds up according to the body's drag rather
            // than being fixed at moveSpeed. Physics sums the frames' forces over each step, so each
            // frame adds its share of a step.
            rigidBody.AddForce(direction * moveSpeed * (Time.deltaTime / Time.fixedDeltaTime));
        }
    }
}
