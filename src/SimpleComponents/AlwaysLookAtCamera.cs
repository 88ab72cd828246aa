/*
 * Billboard behaviour that, each LateUpdate, rotates its object to share the main camera's forward
 * and up directions.
 */
using UnityEngine;

namespace SimpleComponents
{
    public class AlwaysLookAtCamera : MonoBehaviour {
        void LateUpdate()
        {
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
                             Camera.main.transform.rotation * Vector3.up);
        }
    }
}
