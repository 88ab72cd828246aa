/*
 * Base for anything with health: TakeDamage subtracts from health, clamps at zero, raises OnDamage
 * with the remaining health and, at zero, raises OnDeath and destroys the object through the
 * overridable HandleOnDeath. Each accepted hit starts a short invincibility window that Update
 * counts down, so subclasses overriding Update must call the base.
 */
using UnityEngine;
using System;

public abstract class Entity : MonoBehaviour, IDamageable
{
    [SerializeField] protected float maxHealth = 100f;
    [SerializeField] protected float invincibilityDuration = 0.04f;

    protected float _currentHealth;
    protected bool _canDamage = true;
    protected float _invincibilityTimer;

    public float CurrentHealth => _currentHealth;
    public bool IsAlive => CurrentHealth > 0;
    public bool CanDamage => _canDamage;

    public event Action<float> OnDamage = delegate { };
    public event Action OnDeath = delegate { };

    protected virtual void Awake()
    {
        _currentHealth = maxHealth;
    }

    protected virtual void Update()
    {
        HandleInvincibilityTimer();
    }

    private void HandleInvincibilityTimer()
    {
        if (_canDamage) return;

        _invincibilityTimer -= Time.deltaTime;

        if (_invincibilityTimer > 0) return;

        _canDamage = true;
    }

    public virtual void TakeDamage(float damage)
    {
        // Hits within the window are dropped entirely; with 0.04 s, a second hit 0.02 s after the
        // first deals nothing.
        if(!_canDamage) return;

        _invincibilityTimer = invincibilityDuration;
        _canDamage = false;

        Debug.Log($"{gameObject.name} took {damage} damage.");

        _currentHealth -= damage;
        _currentHealth = Mathf.Max(_currentHealth, 0);

        // Invoke damage event
        OnDamage?.Invoke(_currentHealth);
        if (_currentHealth <= 0)
        {
            OnDeath?.Invoke();
            HandleOnDeath();
        }
    }

    protected virtual void HandleOnDeath()
    {
        Destroy(gameObject);
    }
}
