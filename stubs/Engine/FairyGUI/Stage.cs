// Stand-in for FairyGUI's stage side: GRoot (the tree stubs/Player prints), Window,
// UIPackage/UIObjectFactory (the packages are missing art: CreateObject gives a blank
// component, or the class registered for that item), Timers (run once a frame by an engine
// behaviour, as FairyGUI's Stage does), Stage, and the display objects behind each GObject.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Imitates FairyGUI's UI side without drawing anything. Windows join and leave the GRoot tree.
    /// Package items become blank components or registered classes, and each package's view file is
    /// read once and cached. Timers advance on Time.deltaTime from a hidden behaviour. Display
    /// objects make their GameObject only when first asked for it.
    /// </summary>
    public class Window : GComponent
    {
        GComponent _contentPane;
        bool inited;
        public bool modal;

        /// <summary>A window starts with a blank pane of missing art until its form sets its own.</summary>
        public Window()
        {
            contentPane = new GComponent { name = "contentPane", blank = true };
        }

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (value != null)
                {
                    AddChild(value);
                    SetSize(value.width, value.height);
                }
            }
        }

        public GObject closeButton { get; set; }
        public bool isShowing { get { return parent != null; } }

        public void Show() { GRoot.inst.ShowWindow(this); }
        public void Hide() { if (isShowing) HideImmediately(); }
        public void HideImmediately() { GRoot.inst.HideWindowImmediately(this); }
        public void BringToFront() { GRoot.inst.AddChild(this); }

        internal void Shown()
        {
            if (!inited)
            {
                inited = true;
                OnInit();
            }
            OnShown();
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
        internal void Hidden() { OnHide(); }
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;
        public static GRoot inst { get { return _inst ?? (_inst = new GRoot { name = "GRoot", width = Screen.width, height = Screen.height }); } }

        public void ShowWindow(Window win)
        {
            AddChild(win);
            win.Shown();
        }

        public void HideWindowImmediately(Window win)
        {
            if (win.parent != this) return;
            RemoveChild(win);
            win.Hidden();
        }

        /// <summary>The interface's own sounds (buttons' clicks): there is no audio device, so it logs the switch.</summary>
        public void EnableSound() { Debug.Log("FairyGUI: interface sounds on"); }
        public void DisableSound() { Debug.Log("FairyGUI: interface sounds off"); }
    }

    public class PackageItem
    {
        public string name;
        public UIPackage owner;
    }

    /// <summary>What the view file says of one child: the item it is made from, a list's item, or a button's mode.</summary>
    public class ViewSpec
    {
        public string url;
        public string defaultItem;
        public ButtonMode mode;
    }

    /// <summary>
    /// The packages are missing art. The plain view file Resources/UI/&lt;package&gt;.json gives, per
    /// item, the children whose class or list item matters:
    /// { "item": { "Content/list": { "defaultItem": "ui://pkg/row" }, "Content/info": { "url": "ui://pkg/info" },
    ///   "Content/sound": { "mode": "Check" } } }
    /// </summary>
    public class UIPackage
    {
        public string name;
        static readonly Dictionary<string, Dictionary<string, Dictionary<string, ViewSpec>>> views = new Dictionary<string, Dictionary<string, Dictionary<string, ViewSpec>>>();

        static Dictionary<string, ViewSpec> View(string pkgName, string resName)
        {
            if (!views.TryGetValue(pkgName, out var items))
            {
                TextAsset file = Resources.Load<TextAsset>("UI/" + pkgName);
                items = file == null ? new Dictionary<string, Dictionary<string, ViewSpec>>()
                    : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, ViewSpec>>>(file.text);
                views[pkgName] = items;
            }
            return items.TryGetValue(resName, out var view) ? view : null;
        }

        /// <summary>
        /// Unlike FairyGUI, which gives null when the package has not been added, this stub always
        /// returns an object, a blank component when no class is registered.
        /// </summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            return CreateObjectFromURL(GetItemURL(pkgName, resName));
        }

        public static string GetItemURL(string pkgName, string resName) { return "ui://" + pkgName + "/" + resName; }

        /// <summary>A blank component, or an instance of the class registered for this URL.</summary>
        public static GObject CreateObjectFromURL(string url)
        {
            GObject obj;
            if (url != null && UIObjectFactory.extensions.TryGetValue(url, out Type type))
            {
                obj = (GObject)Activator.CreateInstance(type);
            }
            else
            {
                obj = new GComponent { blank = true };
            }
            obj.name = url == null ? string.Empty : url.Substring(url.LastIndexOf('/') + 1);
            obj.resourceURL = url;
            if (url != null && url.StartsWith("ui://") && url.IndexOf('/', 5) > 0)
            {
                obj.view = View(url.Substring(5, url.IndexOf('/', 5) - 5), obj.name);
            }
            if (obj is GComponent c) c.ConstructFromXML(new Utils.XML(url));
            return obj;
        }
    }

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        public static void SetPackageItemExtension(string url, Type type) { extensions[url] = type; }
    }

    public class Timers
    {
        static Timers _inst;
        public static Timers inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Timers();
                    GameObject engine = new GameObject("[FairyGUI.Timers]");
                    engine.AddComponent<TimersEngine>();
                }
                return _inst;
            }
        }

        class Item
        {
            public float interval, elapsed;
            public int repeat;
            public TimerCallback callback;
            public object param;
            public bool removed;
        }

        readonly List<Item> items = new List<Item>();

        /// <summary>Calls callback every interval seconds, repeat times (0 = until removed).</summary>
        public void Add(float interval, int repeat, TimerCallback callback) { Add(interval, repeat, callback, null); }

        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            Item found = items.FirstOrDefault(i => i.callback == callback && !i.removed);
            if (found != null) { found.interval = interval; found.repeat = repeat; found.param = callbackParam; found.elapsed = 0; return; }
            items.Add(new Item { interval = interval, repeat = repeat, callback = callback, param = callbackParam });
        }

        public void CallLater(TimerCallback callback) { Add(0.001f, 1, callback); }
        public void AddUpdate(TimerCallback callback) { Add(0, 0, callback); }
        public void AddUpdate(TimerCallback callback, object callbackParam) { Add(0, 0, callback, callbackParam); }
        public bool Exists(TimerCallback callback) { return items.Any(i => i.callback == callback && !i.removed); }

        public void Remove(TimerCallback callback)
        {
            foreach (Item i in items.Where(i => i.callback == callback)) i.removed = true;
            items.RemoveAll(i => i.removed);
        }

        internal void Update()
        {
            foreach (Item i in items.ToList())
            {
                if (i.removed) continue;
                i.elapsed += Time.deltaTime;
                if (i.elapsed < i.interval) continue;
                i.elapsed = 0;
                if (i.repeat > 0 && --i.repeat == 0) { i.removed = true; items.Remove(i); }
                i.callback(i.param);
            }
        }
    }

    class TimersEngine : MonoBehaviour
    {
        void Update() { Timers.inst.Update(); }
    }

    public class Stage : Container
    {
        static Stage _inst;
        public static Stage inst { get { return _inst ?? (_inst = new Stage()); } }
        /// <summary>
        /// Always false here, whereas FairyGUI reports whether the touch is over a UI object.
        /// </summary>
        public static bool isTouchOnUI { get { return false; } }
        public Vector2 touchPosition { get; internal set; }
        public DisplayObject touchTarget { get; internal set; }
        public EventListener onTouchBegin { get { return Listener("onTouchBegin"); } }
        public EventListener onTouchEnd { get { return Listener("onTouchEnd"); } }
    }

    public class DisplayObject : EventDispatcher
    {
        GameObject _gameObject;
        public GObject gOwner { get; internal set; }
        public string name;
        public bool visible = true;

        public GameObject gameObject
        {
            get
            {
                if (_gameObject == null) _gameObject = new GameObject(gOwner != null ? gOwner.name : GetType().Name);
                return _gameObject;
            }
        }

        public Transform cachedTransform { get { return gameObject.transform; } }

        public void Dispose() { if (_gameObject != null) UnityEngine.Object.Destroy(_gameObject); }
    }

    public class Container : DisplayObject { }

    public class Shape : DisplayObject
    {
        public Color color;
        /// <summary>
        /// Only the fill colour is kept and lineSize and lineColor are ignored, whereas FairyGUI
        /// draws the outline as well.
        /// </summary>
        public void DrawRect(float lineSize, Color lineColor, Color fillColor) { color = fillColor; }
    }

    /// <summary>Holds a 3D object inside the UI tree.</summary>
    public class GoWrapper : DisplayObject
    {
        public GameObject wrapTarget { get; private set; }
        public GoWrapper() { }
        public GoWrapper(GameObject go) { SetWrapTarget(go, false); }
        /// <summary>
        /// Only records the target and ignores cloneMaterial, whereas FairyGUI also places the
        /// object under the wrapper and clones its materials when asked.
        /// </summary>
        public void SetWrapTarget(GameObject target, bool cloneMaterial) { wrapTarget = target; }
    }

    public class NTexture
    {
        public Texture nativeTexture { get; private set; }
        public NTexture(Texture texture) { nativeTexture = texture; }
    }

    public class TextFormat
    {
        public int size = 12;
        public string font;
        public Color color = Color.black;
        public int letterSpacing;
        public int lineSpacing;
        public bool bold;
    }

    public class UpdateContext { }
    public class TreeNode { }
    public class RichTextField : Container { }

    public static class StageCamera
    {
        /// <summary>
        /// Gives the scene's main camera, where FairyGUI gives its own stage camera.
        /// </summary>
        public static Camera main { get { return Camera.main; } }
    }

    /// <summary>Drag and drop: keeps what is being dragged (nothing is drawn).</summary>
    public class DragDropManager
    {
        static DragDropManager _inst;
        public static DragDropManager inst { get { return _inst ?? (_inst = new DragDropManager()); } }
        public GObject source { get; private set; }
        public object sourceData { get; private set; }
        public bool dragging { get { return source != null; } }

        /// <summary>
        /// The icon and touchPointID are ignored and nothing follows the pointer, unlike FairyGUI,
        /// which shows the icon in a dragged agent.
        /// </summary>
        public void StartDrag(GObject source, string icon, object sourceData, int touchPointID = -1)
        {
            this.source = source;
            this.sourceData = sourceData;
        }

        public void Cancel()
        {
            source = null;
            sourceData = null;
        }
    }
}

namespace FairyGUI.Utils
{
    /// <summary>The XML of a package item; the packages are missing, so it holds only the item's URL.</summary>
    public class XML
    {
        public string name;
        public XML(string name) { this.name = name; }
    }

    public class HtmlElement { }
    public class HtmlImage { }
}
