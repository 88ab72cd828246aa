/*
 * Routes the pause, dialogue-advance, interact and three mask-reset input actions to the game's
 * managers and player components. Awake builds the action set. OnEnable subscribes a handler to
 * each action and enables it only when that action's target exists, and OnDisable undoes the same
 * groups under the same checks. Each handler ignores its callback context and makes a single call
 * on its target.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMiscInputController : MonoBehaviour
{
    [Header("References")]
    private PlayerInputActions _playerInputActions;
    [SerializeField] private Interactor _interactor;
    [SerializeField] private PlayerMaskHandler _playerMaskHandler;

    private void Awake()
    {
        // Created here rather than at the field, because Unity calls Awake before OnEnable, so the
        // action set exists when OnEnable subscribes to it.
        _playerInputActions = new PlayerInputActions();
    }

    /// <summary>
    /// Runs in the editor when values change and fills in only empty references. The interactor may
    /// sit on a child object, while the mask handler must be on this same object. A reference set
    /// in the Inspector is kept.
    /// </summary>
    private void OnValidate()
    {
        if (_interactor == null) _interactor = GetComponentInChildren<Interactor>();
        if (_playerMaskHandler == null) _playerMaskHandler = GetComponent<PlayerMaskHandler>();
    }

    private void Update()
    {
    }

    private void OnPausePerformed(InputAction.CallbackContext ctx)
    {
        GameManager.Instance.TogglePause();
    }

    private void OnContinueDialoguePerformed(InputAction.CallbackContext ctx)
    {
        DialogueManager.Instance.ClickNextDialogue();
    }

    private void OnInteractPerformed(InputAction.CallbackContext ctx)
    {
        _interactor.ActivateInteract();
    }

    private void OnResetRedMaskPerformed(InputAction.CallbackContext ctx)
    {
        // The three reset handlers differ only in the colour they pass, so each key returns one
        // mask to the player.
        _playerMaskHandler.ResetMaskPositionToPlayer(mask_controller.colours.red);
    }

    private void OnResetGreenMaskPerformed(InputAction.CallbackContext ctx)
    {
        _playerMaskHandler.ResetMaskPositionToPlayer(mask_controller.colours.green);
    }

    private void OnResetBlueMaskPerformed(InputAction.CallbackContext ctx)
    {
        _playerMaskHandler.ResetMaskPositionToPlayer(mask_controller.colours.blue);
    }

    void OnEnable()
    {
        // The singleton is checked when the component is enabled, so Pause is bound only if
        // GameManager already exists at that moment. An action left unbound stays disabled, and
        // its key does nothing.
        if (GameManager.Instance != null)
        {
            print("ENABLED");
            _playerInputActions.Gameplay.Pause.performed += OnPausePerformed;
            _playerInputActions.Gameplay.Pause.Enable();
        }

        if (DialogueManager.Instance != null)
        {
            _playerInputActions.Gameplay.ContinueDialogue.performed += OnContinueDialoguePerformed;
            _playerInputActions.Gameplay.ContinueDialogue.Enable();
        }

        if (_interactor != null)
        {
            _playerInputActions.Gameplay.Interact.performed += OnInteractPerformed;
            _playerInputActions.Gameplay.Interact.Enable();
        }

        if (_playerMaskHandler != null)
        {
            _playerInputActions.Gameplay.ResetRedMask.performed += OnResetRedMaskPerformed;
            _playerInputActions.Gameplay.ResetRedMask.Enable();
            _playerInputActions.Gameplay.ResetGreenMask.performed += OnResetGreenMaskPerformed;
            _playerInputActions.Gameplay.ResetGreenMask.Enable();
            _playerInputActions.Gameplay.ResetBlueMask.performed += OnResetBlueMaskPerformed;
            _playerInputActions.Gameplay.ResetBlueMask.Enable();
        }
    }

    void OnDisable()
    {
        // Each block repeats the matching OnEnable check so that only handlers that could have
        // been added are removed. Each action is disabled after its handler is detached.
        if (GameManager.Instance != null)
        {
            _playerInputActions.Gameplay.Pause.performed -= OnPausePerformed;
            _playerInputActions.Gameplay.Pause.Disable();
        }

        if (DialogueManager.Instance != null)
        {
            _playerInputActions.Gameplay.ContinueDialogue.performed -= OnContinueDialoguePerformed;
            _playerInputActions.Gameplay.ContinueDialogue.Disable();
        }

        if (_interactor != null)
        {
            _playerInputActions.Gameplay.Interact.performed -= OnInteractPerformed;
            _playerInputActions.Gameplay.Interact.Disable();
        }

        if (_playerMaskHandler != null)
        {
            _playerInputActions.Gameplay.ResetRedMask.performed -= OnResetRedMaskPerformed;
            _playerInputActions.Gameplay.ResetRedMask.Disable();
            _playerInputActions.Gameplay.ResetGreenMask.performed -= OnResetGreenMaskPerformed;
            _playerInputActions.Gameplay.ResetGreenMask.Disable();
            _playerInputActions.Gameplay.ResetBlueMask.performed -= OnResetBlueMaskPerformed;
            _playerInputActions.Gameplay.ResetBlueMask.Disable();
        }
    }
}
