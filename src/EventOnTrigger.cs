using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Invokes a UnityEvent when a collider with a set tag enters this trigger
/// </summary>
public class EventOnTrigger : MonoBehaviour
{
    [SerializeField] private string collisionTag;
    [SerializeField] private UnityEvent OnTriggerEnter;
    [SerializeField] private UnityEvent OnTriggerExit;

    /// <summary>
    /// Fires for trigger contacts. Hidden platform tiles tagged "ground" are triggers, so they
    /// raise these events only while hidden.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // An empty collisionTag matches every collider.
        if (string.IsNullOrEmpty(collisionTag) || collision.gameObject.CompareTag(collisionTag))
        {
            OnTriggerEnter?.Invoke();  // Invoke only if the collision object has the correct tag
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (string.IsNullOrEmpty(collisionTag) || collision.gameObject.CompareTag(collisionTag))
        {
            OnTriggerExit?.Invoke();  // Invoke only if the collision object has the correct tag
        }
    }
}
