using System;
using UnityEngine;

/// <summary>
/// Passes this trigger's enter messages on to a listener on another object, such as the
/// EnemyEntity above it.
/// </summary>
public class TriggerCollider2DHandler : MonoBehaviour
{
    public event Action<Collider2D> OnTriggerEnter2DEvent = delegate { };

    private void OnTriggerEnter2D(Collider2D collision)
    {
        OnTriggerEnter2DEvent?.Invoke(collision);
    }
}
