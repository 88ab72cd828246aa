/*
 * Activates a picked-up mask by moving it to the player, enabling it and its screen lock, and
 * telling any mask UI its colour; other objects are ignored.
 */
using UnityEngine;

public class MaskEnableHandler : Singleton<MaskEnableHandler>
{
    public void PickupMask(GameObject obj)
    {
        if (obj.TryGetComponent<mask_controller>(out var maskController))
        {
            maskController.transform.position = GameManager.Instance.Player.transform.position;
            maskController.enabled = true;
            maskController.enableLockToScreen = true;

            if (FindFirstObjectByType<MaskUIHandler>() is MaskUIHandler maskUIHandler)
            {
                maskUIHandler.EnableMask(maskController.colour);
            }
        }
    }
}
