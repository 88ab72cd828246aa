/*
 * Moves this object every frame to the mouse's world position, flattened onto the z=0 plane.
 */
using UnityEngine;

public class CrosshairHandler : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;
        transform.position = mousePosition;
    }
}
