using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Invokes a UnityEvent when a collider with a set tag enters this collider
/// </summary>
public class EventOnCollision : MonoBehaviour
{
    [SerializeField] private string collisionTag;
    [SerializeField] private UnityEvent OnCollisionEnter;
    [SerializeField] private UnityEvent OnCollisionExit;

    /// <summary>
    /// Unity sends collision messages only between non-trigger colliders where at least one side
    /// has a Rigidbody2D.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // An empty collisionTag matches every collider.
        if (string.IsNullOrEmpty(collisionTag) || collision.gameObject.CompareTag(collisionTag))
        {
            OnCollisionEnter?.Invoke();  // Invoke only if the collision object has the correct tag
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (string.IsNullOrEmpty(collisionTag) || collision.gameObject.CompareTag(collisionTag))
        {
            OnCollisionExit?.Invoke();  // Invoke only if the collision object has the correct tag
        }
    }
}
