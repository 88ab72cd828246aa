// Stand-in for the keyboard, mouse and gamepad: Unity's legacy Input and the Input System's
// Mouse, Gamepad and InputAction. The host sets what is held each frame through Devices.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => InputSystem.Devices.Mouse;

        /// <summary>"Horizontal": A or the left arrow give -1, D or the right arrow 1.</summary>
        public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0 :
            (InputSystem.Devices.Held("d") || InputSystem.Devices.Held("rightArrow") ? 1 : 0) -
            (InputSystem.Devices.Held("a") || InputSystem.Devices.Held("leftArrow") ? 1 : 0);

        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && InputSystem.Devices.Down("space");
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>What the host holds down this frame; the previous frame is kept to tell presses.</summary>
    public static class Devices
    {
        public static HashSet<string> Keys = new HashSet<string>();
        public static Vector2 Mouse;
        public static bool LeftButton;
        public static bool PadConnected;
        public static Vector2 LeftStick, RightStick;
        public static bool RightTrigger;

        static HashSet<string> _lastKeys = new HashSet<string>();
        internal static bool LastLeftButton, LastRightTrigger;

        internal static bool Held(string key) => Keys.Contains(key);
        internal static bool Down(string key) => Keys.Contains(key) && !_lastKeys.Contains(key);

        internal static void EndFrame()
        {
            _lastKeys = new HashSet<string>(Keys);
            LastLeftButton = LeftButton;
            LastRightTrigger = RightTrigger;
        }
    }

    public class Vector2Control
    {
        readonly Func<Vector2> _read;
        internal Vector2Control(Func<Vector2> read) { _read = read; }
        public Vector2 ReadValue() => _read();
    }

    public class ButtonControl
    {
        readonly Func<bool> _now, _last;
        internal ButtonControl(Func<bool> now, Func<bool> last) { _now = now; _last = last; }
        public bool wasPressedThisFrame => _now() && !_last();
        public bool wasReleasedThisFrame => !_now() && _last();
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control(() => Devices.Mouse);
        public ButtonControl leftButton { get; } = new ButtonControl(() => Devices.LeftButton, () => Devices.LastLeftButton);
    }

    public class Gamepad
    {
        static readonly Gamepad Pad = new Gamepad();
        public static Gamepad current => Devices.PadConnected ? Pad : null;
        public Vector2Control leftStick { get; } = new Vector2Control(() => Devices.LeftStick);
        public Vector2Control rightStick { get; } = new Vector2Control(() => Devices.RightStick);
        public ButtonControl rightTrigger { get; } = new ButtonControl(() => Devices.RightTrigger, () => Devices.LastRightTrigger);
    }

    public class InputAction
    {
        public struct CallbackContext { }

        static readonly List<InputAction> Enabled = new List<InputAction>();
        readonly string _key;

        public event Action<CallbackContext> performed;

        /// <summary>A binding path such as "&lt;Keyboard&gt;/escape".</summary>
        public InputAction(string name = null, string binding = null)
        {
            _key = binding?.Substring(binding.IndexOf('/') + 1);
        }

        public void Enable() { if (!Enabled.Contains(this)) Enabled.Add(this); }
        public void Disable() => Enabled.Remove(this);

        /// <summary>Raises performed for each enabled action whose key went down this frame.</summary>
        internal static void Fire()
        {
            foreach (var a in Enabled.ToArray())
                if (Enabled.Contains(a) && Devices.Down(a._key)) a.performed?.Invoke(new CallbackContext());
        }
    }
}
