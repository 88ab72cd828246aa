/*
 * Each frame, aims the shooter along the unit direction from the origin transform to the target
 * transform; it only sets the direction and does not fire.
 */
using UnityEngine;

public class PlayerAimController : MonoBehaviour
{
    [SerializeField] private Shooter shooter;
    [SerializeField] private Transform origin, target;

    private void OnValidate()
    {
        if (shooter == null)
        {
            Debug.LogWarning("Shooter reference is missing on " + gameObject.name, gameObject);
        }
        if (origin == null)
        {
            Debug.LogWarning("Destination reference is missing on " + gameObject.name, gameObject);
        }
        if (target == null)
        {
            Debug.LogWarning("Target reference is missing on " + gameObject.name, gameObject);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        shooter.SetTargetDirection(GetAimDirection());
    }

    private Vector2 GetAimDirection()
    {
        // If both transforms coincide, this is the zero vector, which Shooter rejects when
        // shooting.
        return (target.position - origin.position).normalized;
    }
}
