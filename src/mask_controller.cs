/*
 * Makes a coloured sprite-mask object that the player can drag with the mouse or, for the selected
 * numbered mask, steer with the gamepad's right stick. All instances share one static activeDrag
 * slot, so a mouse press lets only the top-most mask under the cursor move, and that mask alone
 * lights its UI indicator and plays the drag sounds. When not dragged, a mask is pushed back
 * inside the camera's view. The colour enum doubles as a bit set that ColorFromMask turns into the
 * sprite's tint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
[RequireComponent(typeof(SpriteRenderer), typeof(Collider2D))]
public class mask_controller : MonoBehaviour
{
    /// <summary>
    /// Values are bits: 4 is red, 2 is green and 1 is blue, and mixed colours combine them, so cyan
    /// 3 is green plus blue.
    /// </summary>
    public enum colours
    {
        black = 0,
        blue = 1,
        green = 2,
        cyan = 3,
        red = 4,
        orange = 6,
        purple = 5,
        white = 7
    }
    public Camera cam;
    public int mask_choice = 1;
    public colours colour = colours.white;
    private bool isDragging = false;
    private Collider2D col;
    private SpriteRenderer sr;
    private Vector3 dragOffset;
    public Vector3 size = new Vector3(1f, 1f, 1f);
    public SpriteMask mask;
    private MaskUIHandler maskUIHandler;

    private bool playedSFX = false;
    private bool stoppedSFX = true;

    // Color mask computed from enum
    public int colorMask = (int)colours.white;

    public float moveSpeed = 5f;
    public bool enableLockToScreen = true;
    public bool canMove = true;

    static mask_controller activeDrag = null;

    /// <summary>
    /// Reads one colour channel per bit, so purple 5 (4 + 1) gives red 1, green 0 and blue 1 at
    /// half alpha.
    /// </summary>
    Color ColorFromMask(int mask)
    {

        float r = (mask & 4) != 0 ? 1f : 0f;
        float g = (mask & 2) != 0 ? 1f : 0f;
        float b = (mask & 1) != 0 ? 1f : 0f;

        // Return RGBA color (alpha = 0.5)
        return new Color(r, g, b, 0.5f);
    }
    void Start()
    {
        GetComponent<SpriteMask>().sprite = GetComponent<SpriteRenderer>().sprite;

        colorMask = (int)colour;
        // sr is set in Awake, which Unity runs before Start, so it is ready here.
        sr.color = ColorFromMask(colorMask);
    }

    void GetMaskUIHandler()
    {
        maskUIHandler = FindFirstObjectByType<MaskUIHandler>();
    }
    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        col = GetComponent<Collider2D>();

        sr.sortingLayerName = "Masks";

    }

    void StartLoopSFX()
    {
        SoundManager.Instance.StartSFX2DLoop("MaskHum");
    }

    void Update()
    {

        if (Gamepad.current != null)
        {
            Vector2 input = Gamepad.current.rightStick.ReadValue();

            Vector3 dir = new Vector3(input.x, input.y, 0f);

            if (Gamepad.current.rightTrigger.wasPressedThisFrame)
            {
                // A right-trigger press cycles the selected mask through 1, 2, 3 and back to 1.
                mask_choice += 1;
                if (mask_choice > 3)
                {
                    mask_choice = 1;
                }
            }
            // "mask_2" moves only while mask_choice is 2. A name without '_' is not moved.
            if (name.Contains('_') && name.Split('_')[1] == mask_choice.ToString())
            {
                transform.Translate(dir * moveSpeed * Time.deltaTime);
            }
        }

        var mouse = UnityEngine.InputSystem.Mouse.current;
        if (mouse == null) return;

        Vector3 mouseScreen = mouse.position.ReadValue();
        mouseScreen.z = cam.nearClipPlane;
        Vector3 mouseWorld = cam.ScreenToWorldPoint(mouseScreen);

        if (maskUIHandler == null)
        {
            GetMaskUIHandler();
        }

        // Every mask instance runs this. TryStartDrag lets only the top-most mask under the cursor
        // move, and only that mask lights up and plays the drag sounds.
        if (mouse.leftButton.wasPressedThisFrame)
        {
            TryStartDrag(mouseWorld);
            
            //enable mask light on
            if(maskUIHandler != null && activeDrag == this)
            {
                maskUIHandler.EnableMaskLight(colour);
            }

            // Sounds play only while the game is unpaused, and the hum loop starts 0.3 seconds
            // later through Invoke.
            if (activeDrag == this && SoundManager.Instance && !playedSFX && Time.timeScale > 0f)
            {
                playedSFX = true;
                stoppedSFX = false;
                SoundManager.Instance.PlaySFX2D("MaskDrag");
                SoundManager.Instance.PlaySFX2D("MaskCharge");
                Invoke(nameof(StartLoopSFX), 0.3f);
            }
            
        } 

        if (mouse.leftButton.wasReleasedThisFrame)
        {
            if (activeDrag == this)
            {
                isDragging = false;
                activeDrag = null;
            }
            // Cleared on every instance at release so the next press can play the drag sounds
            // again.
            playedSFX = false;
            //disable mask light
            if (maskUIHandler != null)
            {
                maskUIHandler.DisableMaskLight(colour);
            }

            // stoppedSFX is false only after this mask has started the drag sounds, so only that
            // mask plays the disperse sound and ends the hum.
            if (!stoppedSFX && Time.timeScale > 0f)
            {
                stoppedSFX = true;
                // A release before the hum starts cancels it, so it does not start after the end.
                CancelInvoke(nameof(StartLoopSFX));
                SoundManager.Instance.PlaySFX2D("MaskDisperse");
                SoundManager.Instance.EndSFX2DLoop("MaskHum");
            }
        } 

        if (isDragging && activeDrag == this)
        {
            transform.position = mouseWorld + dragOffset;
        }
        else
        {
            KeepOnScreen();
        }
    }

    void TryStartDrag(Vector2 worldPos)
    {

        if (!canMove) return;
        // A zero-length cast returns every collider containing the point. The highest sorting
        // order wins, and on a tie the first hit keeps it, since the test is strictly greater.
        RaycastHit2D[] hits = Physics2D.RaycastAll(worldPos, Vector2.zero);

        mask_controller topMask = null;
        int highestOrder = int.MinValue;

        foreach (var hit in hits)
        {
            mask_controller m = hit.collider.GetComponent<mask_controller>();
            if (m == null) continue;

            int order = m.sr.sortingOrder;

            if (order > highestOrder)
            {
                highestOrder = order;
                topMask = m;
            }
        }

        // Only start dragging if *this mask* is the top-most one
        if (topMask == this && activeDrag == null)
        {
            isDragging = true;
            activeDrag = this;

            // Keeps the grabbed point under the cursor. If the mask is at (2, 1) and the click is
            // at (1.5, 1), the offset (0.5, 0) is added to every later cursor position.
            dragOffset = transform.position - (Vector3)worldPos;
        }
    }

    void KeepOnScreen()
    {
        if (cam == null) return;
        if (!enableLockToScreen) return; // user-controlled
        if (!canMove) return;

        Vector3 pos = transform.position;
        Vector3 viewportPos = cam.WorldToViewportPoint(pos);

        bool clamped = false;

        // Viewport coordinates run from 0 to 1 across the view, so a mask at x 1.2 is set to 1. z
        // keeps its depth, so the clamped point converts back to the same plane.
        if (viewportPos.x < 0f) { viewportPos.x = 0f; clamped = true; }
        if (viewportPos.x > 1f) { viewportPos.x = 1f; clamped = true; }
        if (viewportPos.y < 0f) { viewportPos.y = 0f; clamped = true; }
        if (viewportPos.y > 1f) { viewportPos.y = 1f; clamped = true; }

        if (clamped)
            transform.position = cam.ViewportToWorldPoint(viewportPos);
    }
}
