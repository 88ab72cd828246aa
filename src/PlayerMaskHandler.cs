using UnityEngine;

/// <summary>
/// Brings picked-up masks back to the player. A mask counts as picked up once
/// MaskEnableHandler.PickupMask has enabled its mask_controller.
/// </summary>
public class PlayerMaskHandler : MonoBehaviour
{
    public void ResetMaskPositionToPlayer(mask_controller.colours colour)
    {
        foreach (mask_controller mask in FindObjectsOfType<mask_controller>())
        {
            if (mask.enabled && mask.colour == colour)
            {
                mask.transform.position = transform.position;
            }
        }
    }

    public void ResetAllMaskPositions()
    {
        foreach (mask_controller mask in FindObjectsOfType<mask_controller>())
        {
            if (mask.enabled)
            {
                mask.transform.position = transform.position;
            }
        }
    }
}
