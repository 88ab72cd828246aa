/*
 * Spawns projectiles at a shoot point along a direction set from outside, passing its ally tags so
 * projectiles ignore those colliders. Start throws if the stats asset, prefab or shoot point is
 * missing, and OnValidate logs the same checks in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    [SerializeField] private List<string> allyTags = new();

    [SerializeField] private BaseStats baseStats;

    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private Transform shootPoint;
    private Vector2 _targetDirection = Vector2.zero;

    private bool HandleChecks()
    {
        if (baseStats == null)
        {
            Debug.LogWarning("[Shooter] BaseStats reference is missing!");
            return false;
        }

        if (projectilePrefab == null)
        {
            Debug.LogWarning("[Shooter] Projectile Prefab reference is missing!");
            return false;
        }

        if (shootPoint == null)
        {
            Debug.LogWarning("[Shooter] Shoot Point reference is missing!");
            return false;
        }

        return true;
    }

    private void OnValidate()
    {
        HandleChecks();
    }

    void Start()
    {
        if (!HandleChecks()) throw new MissingReferenceException();
    }

    public void Shoot()
    {
        // The direction is stored normalised, so zero means no aim has been set or the aim vector
        // had no length.
        if (_targetDirection == Vector2.zero)
        {
            Debug.LogWarning("[Shooter] Cannot shoot - Target direction is zero!");
            return;
        }

        // Rotation is identity; the projectile's travel comes only from the direction passed to
        // Initialise.
        GameObject projectile = Instantiate(projectilePrefab, shootPoint.position, Quaternion.identity);

        if (projectile.TryGetComponent<Projectile>(out var projectileComponent))
        {
            projectileComponent.Initialise(_targetDirection, allyTags);
        }

        projectile.SetActive(true);
    }

    public void SetTargetDirection(Vector2 direction)
    {
        _targetDirection = direction.normalized;
    }
}
