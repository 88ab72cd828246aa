/*
 * Tracks the Interactable objects whose triggers overlap this object, treats the nearest one as
 * the current target, and moves a text prompt onto that target. Trigger enter and exit add or
 * remove entries, then recompute the target and refresh the prompt. While the list is non-empty,
 * Update recomputes the target every frame and refreshes the prompt only when the target changes.
 * ActivateInteract fires the target and, if the target requests it, drops it from the list.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Interactor : MonoBehaviour
{
    [Header("External References")]
    [SerializeField] private Collider2D interactableDetector;
    [SerializeField] private Transform interactorUIHolder;

    /// <summary>
    /// List.Remove drops only the first matching entry.
    /// </summary>
    private readonly List<Interactable> _interactablesInRange = new List<Interactable>();
    private Interactable _closestInteractable;
    private TextMeshProUGUI _interactorUIText;

    private bool _movingUI;

    private void Awake()
    {
        // Falls back to this object's own Collider2D, which RequireComponent guarantees; the
        // warning is logged only when this fallback succeeds.
        if (interactableDetector == null && TryGetComponent(out interactableDetector))
            Debug.LogWarning("[Interactor] Collider not set in Inspector - Getting via TryGetComponent...");

        if (interactorUIHolder == null)
        {
            Debug.LogWarning("[Interactor] Interactor UI Holder not set in Inspector");
            return;
        }

        // With no holder, the text stays null and UpdateInteractUI returns at once.
        _interactorUIText = interactorUIHolder.GetComponentInChildren<TextMeshProUGUI>();
    }

    private void OnValidate()
    {
        if (TryGetComponent(out Collider interactorCollider))
        {
            interactorCollider.isTrigger = true;
            interactorCollider.includeLayers = LayerMask.GetMask("Interactor");
        }
    }

    private string GetInteractKeyAsString()
    {
        return "[E]";
    }

    private void UpdateInteractUI()
    {
        if (_interactorUIText == null) return;
        if (interactorUIHolder == null) return;
        // The flag is set for the duration of the update, so any call that arrives while one is in
        // progress returns early.
        if (_movingUI) return;

        _movingUI = true;
        // Parenting the holder to the target makes the prompt follow it; with no target, the
        // holder returns to this object.
        interactorUIHolder.SetParent(
            _closestInteractable != null ? _closestInteractable.transform : transform);

        var interactPromptText = _closestInteractable != null
            ? GetInteractKeyAsString() + ": " + _closestInteractable.InteractPromptText
            : GetInteractKeyAsString() + ": Interact";
        _interactorUIText.text = interactPromptText;

        // Absolute values stop the prompt from mirroring when the detector is flipped, so a scale
        // of (-1, 1, 1) becomes (1, 1, 1).
        var detectorScale = interactableDetector.transform.localScale;
        interactorUIHolder.localScale = new Vector3(Math.Abs(detectorScale.x),
            Math.Abs(detectorScale.y), Math.Abs(detectorScale.z));
        interactorUIHolder.localPosition = Vector3.up * 1.5f;

        // Only the text is hidden, so with no target the holder stays on this object but shows
        // nothing.
        _interactorUIText.enabled = _closestInteractable != null;
        _movingUI = false;
    }

    /// <summary>
    /// Because the comparison is a strict greater-than, an equal distance replaces the current
    /// pick, so the last of several tied entries wins. An empty list leaves the target null.
    /// </summary>
    private void UpdateClosestInteractable()
    {
        var closestDistance = float.MaxValue;
        _closestInteractable = null;

        foreach (var interactable in _interactablesInRange)
        {
            if (Vector3.Distance(interactable.transform.position, transform.position) > closestDistance)
                continue;

            closestDistance = Vector3.Distance(interactable.transform.position, transform.position);
            _closestInteractable = interactable;
        }
    }


    /// <summary>
    /// With an empty list nothing runs here, because the exit handler has already cleared the
    /// target and hidden the prompt.
    /// </summary>
    private void Update()
    {
        // The prompt moves along when another interactable in range becomes the closest.
        if (_interactablesInRange.Count > 0)
        {
            var previousClosest = _closestInteractable;
            UpdateClosestInteractable();
            if (_closestInteractable != previousClosest) UpdateInteractUI();
        }
    }


    public void ActivateInteract()
    {
        _closestInteractable?.Interact();

        // A removed object is not targeted again until its trigger exits and re-enters.
        if (_closestInteractable != null && _closestInteractable.RemovePromptAfterInteract)
        {
            _interactablesInRange.Remove(_closestInteractable);
            UpdateClosestInteractable();
            UpdateInteractUI();
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The layer check runs before the more expensive component lookup.
        if (collision.gameObject.layer != LayerMask.NameToLayer("Interactable")) return;
        if (!collision.TryGetComponent<Interactable>(out var interactedObject)) return;

        _interactablesInRange.Add(interactedObject);
        UpdateClosestInteractable();
        UpdateInteractUI();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer != LayerMask.NameToLayer("Interactable")) return;
        if (!collision.TryGetComponent<Interactable>(out var interactedObject)) return;

        _interactablesInRange.Remove(interactedObject);
        UpdateClosestInteractable();
        UpdateInteractUI();
    }
}
