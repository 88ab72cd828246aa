/*
 * Marks an object as something an Interactor can use: it sits on the "Interactable" layer, exposes
 * its prompt text and whether the prompt should go away after use, and fires its configured event
 * when Interact is called.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
public class Interactable : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] protected bool removePromptAfterInteract;

    [SerializeField] protected string interactPromptText = "Interact";

    [Header("On Interact Events")]
    [SerializeField] protected UnityEvent onInteract;


    public bool RemovePromptAfterInteract => removePromptAfterInteract;
    public string InteractPromptText => interactPromptText;

    /// <summary>
    /// The Interactor's trigger handlers reject any collider not on this layer, so it must be set
    /// at runtime.
    /// </summary>
    private void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("Interactable");
    }

    private void OnValidate()
    {
        gameObject.layer = LayerMask.NameToLayer("Interactable");
        if (GetComponent<Collider>() == null) return;

        Collider interactableCollider = GetComponent<Collider>();
        interactableCollider.includeLayers = LayerMask.GetMask("Interactor");
        interactableCollider.isTrigger = true;
    }

    /// <summary>
    /// Runs the event's listeners; the null-conditional skips the call if no event is assigned.
    /// </summary>
    public void Interact()
    {
        onInteract?.Invoke();
    }
}
