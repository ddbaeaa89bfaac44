// Stand-in for Unity's UI (UnityEngine.UI, .EventSystems, .Events): canvases, graphics, buttons, the event
// system and the pointer that goes to UI first (elements under it by their rectangle), else to the topmost collider.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public Camera worldCamera;
        public Canvas rootCanvas { get { Canvas c = this; for (var t = transform.parent; t != null; t = t.parent) { var p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
    }

    /// <summary>The pointer of each frame: UI handlers first, else OnMouseDown/Drag/Up on the topmost collider.</summary>
    public static class Pointer
    {
        static GameObject pressedUI, mouseTarget;
        static List<GameObject> hovered = new List<GameObject>();
        /// <summary>Host side: the UI element that a 'press' aims at, taken as hit whatever lies above it.</summary>
        public static GameObject Forced;

        /// <summary>Where a UI element stands on the screen, in pixels: overlay canvases count canvas units as pixels from the centre.</summary>
        public static Rect ScreenRect(RectTransform rt)
        {
            var canvas = rt.GetComponentInParent<Canvas>()?.rootCanvas;
            Vector3 s = rt.lossyScale;
            Vector2 size = new Vector2(Math.Abs(rt.sizeDelta.x * s.x), Math.Abs(rt.sizeDelta.y * s.y));
            if (canvas == null || canvas.renderMode == RenderMode.WorldSpace)
            {
                var cam = Camera.main;
                if (cam == null) return new Rect();
                Vector3 a = cam.WorldToScreenPoint(rt.position - (Vector3)size * 0.5f), b = cam.WorldToScreenPoint(rt.position + (Vector3)size * 0.5f);
                return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
            }
            Vector3 p = canvas.transform.InverseTransformPoint(rt.position);
            Vector3 cs = canvas.transform.lossyScale;
            size = new Vector2(size.x / Math.Abs(cs.x), size.y / Math.Abs(cs.y));
            return new Rect(Screen.width / 2f + p.x - size.x / 2, Screen.height / 2f + p.y - size.y / 2, size.x, size.y);
        }

        static List<int> Order(Transform t)
        {
            var key = new List<int>();
            for (; t.parent != null; t = t.parent) key.Insert(0, t.GetSiblingIndex());
            key.Insert(0, t.gameObject._id);
            return key;
        }
        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < Math.Min(a.Count, b.Count); i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }

        /// <summary>The UI elements under a screen point, topmost first (optionally within one canvas).</summary>
        public static List<GameObject> HitsAt(Vector2 screen, Canvas within = null)
        {
            var hits = UnityPlayer.Live().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Graphic>())
                .Where(gr => gr.enabled && gr.raycastTarget && !gr._destroyed)
                .Select(gr => (gr, canvas: gr.GetComponentInParent<Canvas>()))
                .Where(x => x.canvas != null && x.canvas.enabled && (within == null || x.canvas.rootCanvas == within.rootCanvas))
                .Where(x => ScreenRect((RectTransform)x.gr.transform).Contains(screen))
                .ToList();
            hits.Sort((x, y) =>
            {
                int c = y.canvas.rootCanvas.sortingOrder.CompareTo(x.canvas.rootCanvas.sortingOrder);
                return c != 0 ? c : Compare(Order(y.gr.transform), Order(x.gr.transform));
            });
            return hits.Select(x => x.gr.gameObject).ToList();
        }

        static T Handler<T>(GameObject go, out GameObject owner) where T : class
        {
            for (var t = go?.transform; t != null; t = t.parent)
            {
                var h = t.gameObject.GetComponents<T>().Where(c => !(c is Behaviour b) || b.enabled).ToArray();
                if (h.Length > 0) { owner = t.gameObject; return h[0]; }
            }
            owner = null;
            return null;
        }

        static void Bubble<T>(GameObject go, Action<T> call) where T : class
        {
            var h = Handler<T>(go, out var owner);
            if (h == null) return;
            foreach (var c in owner.GetComponents<T>()) if (!(c is Behaviour b) || b.enabled) Try(() => call(c));
        }
        static void Try(Action a) { try { a(); } catch (Exception e) { UnityPlayer.LogException(e); } }

        internal static void Process()
        {
            Vector3 sp = Input.mousePosition;
            var ev = new PointerEventData(EventSystem.current) { position = sp, pressPosition = sp };
            GameObject ui = Forced != null && Forced.activeInHierarchy ? Forced : HitsAt(sp).FirstOrDefault();
            var chain = new List<GameObject>();
            for (var t = ui?.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (var g in hovered.Where(g => !chain.Contains(g) && g != null).ToList())
                foreach (var h in g.GetComponents<IPointerExitHandler>()) Try(() => h.OnPointerExit(ev));
            foreach (var g in chain.Where(g => !hovered.Contains(g)).ToList())
                foreach (var h in g.GetComponents<IPointerEnterHandler>()) Try(() => h.OnPointerEnter(ev));
            hovered = chain;

            var cam = Camera.main;
            Vector2 world = cam != null ? (Vector2)cam.ScreenToWorldPoint(sp) : Vector2.zero;
            if (Input.down[0])
            {
                if (ui != null) { pressedUI = ui; Bubble<IPointerDownHandler>(ui, h => h.OnPointerDown(ev)); }
                else if (cam != null)
                {
                    mouseTarget = Physics2D.TopmostAt(world)?.gameObject;
                    if (mouseTarget != null) UnityPlayer.Send(mouseTarget, "OnMouseDown");
                }
            }
            else if (Input.held[0])
            {
                if (mouseTarget != null) UnityPlayer.Send(mouseTarget, "OnMouseDrag");
                if (pressedUI != null) Bubble<IDragHandler>(pressedUI, h => h.OnDrag(ev));
            }
            if (Input.up[0])
            {
                if (mouseTarget != null)
                {
                    var target = mouseTarget;
                    mouseTarget = null;
                    UnityPlayer.Send(target, "OnMouseUp");
                    if (cam != null && Physics2D.TopmostAt(world)?.gameObject == target) UnityPlayer.Send(target, "OnMouseUpAsButton");
                }
                if (pressedUI != null)
                {
                    var pressed = pressedUI;
                    pressedUI = null;
                    Bubble<IPointerUpHandler>(pressed, h => h.OnPointerUp(ev));
                    Handler<IPointerClickHandler>(pressed, out var clickOwner);
                    if (clickOwner != null && ui != null && ui.transform.IsChildOf(clickOwner.transform))
                        Bubble<IPointerClickHandler>(pressed, h => h.OnPointerClick(ev));
                }
                Forced = null;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        public bool IsPointerOverGameObject() => Pointer.HitsAt(Input.mousePosition).Count > 0;
    }
    public class BaseInputModule : UIBehaviour { }
    public class StandaloneInputModule : BaseInputModule { }
    public class BaseRaycaster : UIBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, whereas Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem es) { }
    }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, pressPosition;
        public PointerEventData(EventSystem es) : base(es) { }
    }
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Does nothing here; Unity's EventTrigger runs the entries registered for the click in its
        /// list of triggers.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData e) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        /// <summary>
        /// Empty here, and Image does not override it, so unlike Unity's Image, calling this never
        /// resizes the RectTransform to the sprite's native size.
        /// </summary>
        public void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }
    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Read-only here and always the Image on the same object; in Unity this property is the
        /// target graphic cast to Image and can be set.
        /// </summary>
        public Image image => GetComponent<Image>();
    }
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData e)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// Only holds the reference resolution: nothing here scales the canvas, unlike Unity's
        /// CanvasScaler, which resizes the canvas to fit the screen.
        /// </summary>
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public void Raycast(PointerEventData e, List<RaycastResult> results)
        {
            var canvas = GetComponent<Canvas>();
            foreach (var go in Pointer.HitsAt(e.position, canvas)) results.Add(new RaycastResult { gameObject = go });
        }
    }
    /// <summary>Lays its active children in a row centred on itself, side by side by their widths, spacing apart.</summary>
    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing;
        /// <summary>
        /// Runs every LateUpdate from the children's sizeDelta alone, ignoring padding, child
        /// alignment and layout elements, which Unity's layout group takes into account.
        /// </summary>
        void LateUpdate()
        {
            var row = transform.Cast<RectTransform>().Where(t => t.gameObject.activeSelf).ToList();
            float x = -(row.Sum(t => t.sizeDelta.x) + spacing * (row.Count - 1)) / 2;
            foreach (var t in row)
            {
                t.anchoredPosition = new Vector2(x + t.sizeDelta.x / 2, t.anchoredPosition.y);
                x += t.sizeDelta.x + spacing;
            }
        }
    }
}
