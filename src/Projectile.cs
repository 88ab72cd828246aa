/*
 * A physics projectile that flies straight at a fixed speed, damages the first non-ally collider
 * it touches and destroys itself on that hit or when its lifetime ends. OnEnable turns the stored
 * direction into velocity, so the direction must be set before the object becomes active. The hit
 * list stops the same object being handled twice before destruction takes effect.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
public class Projectile : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb2D;
    [SerializeField] private Collider2D col2D;

    [SerializeField] private float damage = 10f;
    [SerializeField] private float speed = 10f;
    [SerializeField] private float lifeTime = 5f;

    private Vector2 _direction = Vector2.zero;
    private List<string> _allyTags = new();
    private List<GameObject> _damageablesHit = new();

    private void OnValidate()
    {
        if (rb2D == null)
        {
            rb2D = GetComponent<Rigidbody2D>();
        }

        if (col2D == null)
        {
            col2D = GetComponent<Collider2D>();
        }

        if (rb2D == null)
        {
            Debug.LogWarning("Rigidbody2D component is missing on " + gameObject.name, gameObject);
        }

        if (col2D == null)
        {
            Debug.LogWarning("Collider2D component is missing on " + gameObject.name, gameObject);
        }
    }

    private void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
        col2D = GetComponent<Collider2D>();
    }

    private void HandleDestroyProjectile()
    {
        Destroy(gameObject);
    }

    private void OnEnable()
    {
        // Speed is in units per second along the normalised direction; with speed 10, a direction
        // of (1,1) becomes about (7.07, 7.07).
        rb2D.linearVelocity = _direction * speed;

        // Kills the projectile after lifetime seconds.
        Invoke(nameof(HandleDestroyProjectile), lifeTime);
    }

    private void OnDisable()
    {
        _damageablesHit.Clear();
    }

    public void Initialise(Vector3 direction, List<string> allyTags)
    {
        _direction = direction.normalized;
        // The list is kept by reference, so this is the shooter's own tag list.
        _allyTags = allyTags;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // If the collision is an ally, do nothing.
        if (_allyTags.Contains(collision.gameObject.tag)) return;
        // If the collision has already been hit, do nothing.
        if (_damageablesHit.Contains(collision.gameObject)) return;

        _damageablesHit.Add(collision.gameObject);

        // Non-ally colliders without IDamageable, such as walls, still destroy the projectile.
        if (collision.TryGetComponent<IDamageable>(out var damageable))
        {
            damageable.TakeDamage(damage);
        }

        // Kills the projectile after colliding with something.
        HandleDestroyProjectile();
    }
}
