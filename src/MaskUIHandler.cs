/*
 * Shows and hides UI objects for three colours, each with a mask object and a light object
 * assigned in the Inspector. The public methods only pick the on or off value and pass it to two
 * private switches, which call SetActive on the object for that colour.
 */
using UnityEngine;

public class MaskUIHandler : MonoBehaviour
{
    [SerializeField] private GameObject redMask;
    [SerializeField] private GameObject redMaskLight;
    [SerializeField] private GameObject greenMask;
    [SerializeField] private GameObject greenMaskLight;
    [SerializeField] private GameObject blueMask;
    [SerializeField] private GameObject blueMaskLight;

    public void EnableMask(mask_controller.colours color)
    {
        ToggleMask(color, true);
    }
    public void EnableMaskLight(mask_controller.colours color)
    {
        ToggleMaskLight(color, true);
    }

    public void DisableMaskLight(mask_controller.colours color)
    {
        ToggleMaskLight(color, false);
    }

    /// <summary>
    /// Colours other than red, green and blue match no case, so nothing changes for them. A
    /// matching field left unassigned throws when it is reached.
    /// </summary>
    private void ToggleMaskLight(mask_controller.colours color, bool enabled)
    {
        switch (color)
        {
            case mask_controller.colours.red:
                redMaskLight.SetActive(enabled);
                break;

            case mask_controller.colours.green:
                greenMaskLight.SetActive(enabled);
                break;

            case mask_controller.colours.blue:
                blueMaskLight.SetActive(enabled);
                break;
        }
    }

    private void ToggleMask(mask_controller.colours color, bool enabled)
    {
        switch (color)
        {
            case mask_controller.colours.red:
                redMask.SetActive(enabled);
                break;

            case mask_controller.colours.green:
                greenMask.SetActive(enabled);
                break;

            case mask_controller.colours.blue:
                blueMask.SetActive(enabled);
                break;
        }
    }
}
