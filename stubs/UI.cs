// Stand-in for Unity's UI (Canvas, CanvasScaler, Image), UnityEvent and TextMeshPro's
// TextMeshProUGUI: the data the scripts set and read; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>The scene's wiring: listeners set when the scene is built, called in order.</summary>
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);
        public void Invoke() { foreach (var call in _calls.ToArray()) call(); }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1);
    }
}
