/*
 * Keeps a list of checkpoint objects, rebuilt from this object's direct children whenever the
 * inspector validates it, and teleports the player to one by index. After the move, the player's
 * mask handler, if it has one, resets its masks' positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckpointHandler : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private List<GameObject> checkpoints = new List<GameObject>();

    public List<GameObject> Checkpoints => checkpoints;

    private void OnValidate()
    {
        // Clear the list to avoid duplicates or stale references
        checkpoints.Clear();

        // Loop over all child objects and add them to the list
        foreach (Transform child in transform)
        {
            checkpoints.Add(child.gameObject);
        }
    }

    /// <summary>
    /// Checkpoint IDs are zero-based child indices: with three children the valid IDs are 0 to 2,
    /// and an ID of 3 only logs a warning.
    /// </summary>
    public void TeleportToCheckpoint(int checkpointID)
    {
        if (GameManager.Instance == null) return;

        GameObject player = GameManager.Instance.Player;
        if (player == null) return;

        if (checkpointID < 0 || checkpointID >= checkpoints.Count)
        {
            Debug.LogWarning($"Checkpoint ID out of range!");
            return;
        }

        GameObject checkpoint = checkpoints[checkpointID];
        if (checkpoint == null) return;

        player.transform.position = checkpoint.transform.position;
        if (player.TryGetComponent<PlayerMaskHandler>(out var playerMaskHandler))
        {
            playerMaskHandler.ResetAllMaskPositions();
        }
    }
}
