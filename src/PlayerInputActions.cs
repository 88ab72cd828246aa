using UnityEngine.InputSystem;

/// <summary>
/// The class that the Input System generates from the player's actions asset, written plainly:
/// the Gameplay map with its keyboard bindings.
/// </summary>
public class PlayerInputActions
{
    public GameplayActions Gameplay { get; } = new GameplayActions();

    public class GameplayActions
    {
        public InputAction Pause { get; } = new InputAction("Pause", binding: "<Keyboard>/escape");
        public InputAction ContinueDialogue { get; } = new InputAction("ContinueDialogue", binding: "<Keyboard>/enter");
        public InputAction Interact { get; } = new InputAction("Interact", binding: "<Keyboard>/e");
        public InputAction ResetRedMask { get; } = new InputAction("ResetRedMask", binding: "<Keyboard>/1");
        public InputAction ResetGreenMask { get; } = new InputAction("ResetGreenMask", binding: "<Keyboard>/2");
        public InputAction ResetBlueMask { get; } = new InputAction("ResetBlueMask", binding: "<Keyboard>/3");
    }
}
