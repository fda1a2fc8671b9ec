// Stand-in for FairyGUI's UI objects (GObject and its kinds, Controller, Transition, ScrollPane).
// The UI packages (editor output) are missing art: a component made from them is blank, and a
// child that code looks up by name is made on first lookup, of the kind the caller then asks
// for (asButton, asTextField, asList, ...), and kept, so the same name gives the same object.
// Which class a child or a list's items are is the one thing code cannot tell without the art:
// the plain view files src/Resources/UI/<package>.json give it (see UIPackage).
// Nothing is drawn; stubs/Player prints the tree under GRoot and clicks objects in it.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GObject : EventDispatcher
    {
        public string name = string.Empty;
        public object data;
        public GComponent parent { get; internal set; }
        /// <summary>Made by the stand-in for missing art; may still turn into the kind the caller asks for.</summary>
        internal bool blank;
        GObject became;
        /// <summary>The view of the package item this object belongs to, and its path in it.</summary>
        internal Dictionary<string, ViewSpec> view;
        internal string viewPath;
        float _x, _y, _width = 100, _height = 100;
        bool _visible = true;
        DisplayObject _displayObject;

        public virtual string text { get; set; }
        public virtual string icon { get; set; }

        public float x { get { return _x; } set { _x = value; } }
        public float y { get { return _y; } set { _y = value; } }
        public float z;
        public float width { get { return _width; } set { SetSize(value, _height); } }
        public float height { get { return _height; } set { SetSize(_width, value); } }
        public Vector2 size { get { return new Vector2(_width, _height); } set { SetSize(value.x, value.y); } }
        public Vector3 position { get { return new Vector3(_x, _y, z); } set { _x = value.x; _y = value.y; z = value.z; } }
        public Vector2 xy { get { return new Vector2(_x, _y); } set { _x = value.x; _y = value.y; } }
        public float scaleX = 1, scaleY = 1;
        public Vector2 scale { get { return new Vector2(scaleX, scaleY); } set { scaleX = value.x; scaleY = value.y; } }
        public Vector2 pivot;
        public float alpha = 1;
        public float rotation;
        public bool touchable = true;
        public bool grayed;
        public bool draggable;
        public bool enabled = true;
        public int sortingOrder;
        public IFilter filter;
        public virtual bool visible { get { return _visible; } set { _visible = value; } }
        public bool onStage { get { return root != null; } }
        public string resourceURL { get; internal set; }

        public DisplayObject displayObject
        {
            get
            {
                if (_displayObject == null) _displayObject = new DisplayObject { gOwner = this };
                return _displayObject;
            }
        }

        internal GRoot root
        {
            get
            {
                GObject o = this;
                while (o.parent != null) o = o.parent;
                return o as GRoot;
            }
        }

        public EventListener onClick { get { return Listener("onClick"); } }
        public EventListener onTouchBegin { get { return Listener("onTouchBegin"); } }
        public EventListener onTouchEnd { get { return Listener("onTouchEnd"); } }
        public EventListener onDragStart { get { return Listener("onDragStart"); } }
        public EventListener onDrop { get { return Listener("onDrop"); } }

        public void SetXY(float xv, float yv) { _x = xv; _y = yv; }
        public void SetPosition(float xv, float yv, float zv) { _x = xv; _y = yv; z = zv; }
        public virtual void SetSize(float wv, float hv) { _width = wv; _height = hv; }
        public void SetScale(float sx, float sy) { scaleX = sx; scaleY = sy; }
        public void Center() { if (parent != null) SetXY((parent.width - width) / 2, (parent.height - height) / 2); }
        public void AddRelation(GObject target, RelationType relationType) { }
        public void StartDrag() { }
        public void RemoveFromParent() { parent?.RemoveChild(this); }

        public virtual void Dispose()
        {
            RemoveFromParent();
            _displayObject?.Dispose();
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject o = this; o != null; o = o.parent) pt = new Vector2(pt.x * o.scaleX + o.x, pt.y * o.scaleY + o.y);
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            List<GObject> chain = new List<GObject>();
            for (GObject o = this; o != null; o = o.parent) chain.Add(o);
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                GObject o = chain[i];
                pt = new Vector2((pt.x - o.x) / (o.scaleX == 0 ? 1 : o.scaleX), (pt.y - o.y) / (o.scaleY == 0 ? 1 : o.scaleY));
            }
            return pt;
        }

        public Vector2 LocalToRoot(Vector2 pt, GRoot r) { return LocalToGlobal(pt); }

        public Rect TransformRect(Rect rect, GObject targetSpace)
        {
            Vector2 p = targetSpace.GlobalToLocal(LocalToGlobal(rect.position));
            return new Rect(p.x, p.y, rect.width * scaleX, rect.height * scaleY);
        }

        public Tweener TweenMove(Vector2 endValue, float duration)
        {
            return DOTween.To(() => xy, v => xy = v, endValue, duration).SetTarget(this);
        }

        public Tweener TweenMoveX(float endValue, float duration) { return DOTween.To(() => x, v => x = v, endValue, duration).SetTarget(this); }
        public Tweener TweenMoveY(float endValue, float duration) { return DOTween.To(() => y, v => y = v, endValue, duration).SetTarget(this); }
        public Tweener TweenFade(float endValue, float duration) { return DOTween.To(() => alpha, v => alpha = v, endValue, duration).SetTarget(this); }
        public Tweener TweenScale(Vector2 endValue, float duration) { return DOTween.To(() => scale, v => scale = v, endValue, duration).SetTarget(this); }

        public GComponent asCom { get { return As<GComponent>(); } }
        public GButton asButton { get { return As<GButton>(); } }
        public GTextField asTextField { get { return As<GTextField>(); } }
        public GTextInput asTextInput { get { return As<GTextInput>(); } }
        public GLoader asLoader { get { return As<GLoader>(); } }
        public GList asList { get { return As<GList>(); } }
        public GGraph asGraph { get { return As<GGraph>(); } }
        public GImage asImage { get { return As<GImage>(); } }
        public GProgressBar asProgress { get { return As<GProgressBar>(); } }
        public GComboBox asComboBox { get { return As<GComboBox>(); } }

        /// <summary>
        /// This object as the kind asked for. A blank made for missing art becomes that kind in
        /// its parent, keeping its name, place, state and listeners; any other object of another
        /// kind gives null, as FairyGUI's cast does.
        /// </summary>
        internal T As<T>() where T : GObject, new()
        {
            if (this is T t) return t;
            // A blank already made into another kind: the code that kept the blank reaches the made one.
            if (became != null) return became.As<T>();
            if (!blank) return null;
            T made = new T { blank = true };
            became = made;
            made.CopyFrom(this);
            if (made is GList list && view != null && viewPath != null && view.TryGetValue(viewPath, out ViewSpec spec)) list.defaultItem = spec.defaultItem;
            if (parent != null) parent.Replace(this, made);
            return made;
        }

        internal virtual void CopyFrom(GObject o)
        {
            name = o.name;
            data = o.data;
            _x = o._x; _y = o._y; z = o.z; _width = o._width; _height = o._height;
            scaleX = o.scaleX; scaleY = o.scaleY; alpha = o.alpha; rotation = o.rotation; pivot = o.pivot;
            _visible = o._visible; touchable = o.touchable; grayed = o.grayed; enabled = o.enabled;
            resourceURL = o.resourceURL;
            view = o.view;
            viewPath = o.viewPath;
            if (o.text != null) text = o.text;
            if (o.icon != null) icon = o.icon;
            TakeListeners(o);
        }

        public override string ToString() { return GetType().Name + " " + name; }
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        readonly List<Controller> controllers = new List<Controller>();
        readonly List<Transition> transitions = new List<Transition>();
        ScrollPane _scrollPane;
        public bool opaque;
        public DisplayObject mask;

        public int numChildren { get { return children.Count; } }
        public ScrollPane scrollPane { get { return _scrollPane ?? (_scrollPane = new ScrollPane(this)); } }
        public EventListener onScroll { get { return Listener("onScroll"); } }

        public virtual void ConstructFromXML(XML xml) { }

        public GObject AddChild(GObject child) { return AddChildAt(child, children.Count); }

        public virtual GObject AddChildAt(GObject child, int index)
        {
            child.parent?.children.Remove(child);
            child.parent = this;
            children.Insert(Math.Min(index, children.Count), child);
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            bool onStageBefore = child.onStage;
            if (children.Remove(child)) child.parent = null;
            if (onStageBefore) StopTransitions(child);
            return child;
        }

        /// <summary>Taken off the stage, a component's transitions stop without their callbacks, as in FairyGUI.</summary>
        static void StopTransitions(GObject obj)
        {
            if (!(obj is GComponent com)) return;
            foreach (Transition t in com.transitions) t.Stop();
            foreach (GObject child in com.children) StopTransitions(child);
        }

        public GObject RemoveChild(GObject child, bool dispose)
        {
            RemoveChild(child);
            if (dispose) child.Dispose();
            return child;
        }

        public void RemoveChildren()
        {
            foreach (GObject c in children.ToList()) RemoveChild(c);
        }

        public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
        {
            foreach (GObject c in children.Skip(beginIndex).Take(endIndex - beginIndex).ToList()) RemoveChild(c, dispose);
        }

        public GObject[] GetChildren() { return children.ToArray(); }

        public int GetChildIndex(GObject child) { return children.IndexOf(child); }

        internal void Replace(GObject old, GObject made)
        {
            int i = children.IndexOf(old);
            if (i < 0) return;
            children[i] = made;
            made.parent = this;
            old.parent = null;
        }

        /// <summary>The child of this name; missing art makes it on first lookup, blank or of the class its view names.</summary>
        public GObject GetChild(string childName)
        {
            GObject c = children.FirstOrDefault(o => o.name == childName);
            if (c == null) c = AddChild(MakeChild(childName));
            return c;
        }

        /// <summary>The child at this index; missing art makes blank ones up to it.</summary>
        public GObject GetChildAt(int index)
        {
            while (children.Count <= index && blank) AddChild(MakeChild("n" + children.Count));
            return children[index];
        }

        GObject MakeChild(string childName)
        {
            string path = viewPath == null ? childName : viewPath + "/" + childName;
            GObject c;
            if (view != null && view.TryGetValue(path, out ViewSpec spec) && spec.url != null)
            {
                c = UIPackage.CreateObjectFromURL(spec.url);
                c.name = childName;
            }
            else
            {
                c = new GObject { name = childName, blank = true, view = view, viewPath = path };
            }
            return c;
        }

        public Controller GetController(string controllerName)
        {
            Controller c = controllers.FirstOrDefault(o => o.name == controllerName);
            if (c == null) controllers.Add(c = new Controller { name = controllerName, parent = this });
            return c;
        }

        public Transition GetTransition(string transitionName)
        {
            Transition t = transitions.FirstOrDefault(o => o.name == transitionName);
            if (t == null) transitions.Add(t = new Transition { name = transitionName });
            return t;
        }

        internal override void CopyFrom(GObject o)
        {
            base.CopyFrom(o);
            if (o is GComponent c)
            {
                foreach (GObject child in c.children.ToList()) AddChild(child);
                controllers.AddRange(c.controllers);
                transitions.AddRange(c.transitions);
                opaque = c.opaque;
            }
        }
    }

    public class GButton : GComponent
    {
        bool _selected;
        public string title { get { return text; } set { text = value; } }
        public ButtonMode mode;
        public bool changeStateOnClick = true;
        public string sound;
        public Controller relatedController;
        public EventListener onChanged { get { return Listener("onChanged"); } }

        public bool selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public void FireClick(bool downEffect) { Click(this); }

        /// <summary>A click as FairyGUI handles it: check and radio buttons flip, then onClick bubbles up.</summary>
        internal static void Click(GObject target)
        {
            if (target is GButton b && b.mode != ButtonMode.Common && b.changeStateOnClick)
            {
                if (b.mode == ButtonMode.Check || !b.selected)
                {
                    b.selected = !b.selected;
                    b.onChanged.Call();
                }
            }
            EventContext context = new EventContext { type = "onClick", initiator = target };
            for (GObject o = target; o != null && !context.stopped; o = o.parent)
            {
                context.sender = o;
                o.Listener("onClick").Invoke(context);
                if (o.parent is GList list && list.children.Contains(o)) list.ClickItem(o);
            }
        }

        internal override void CopyFrom(GObject o)
        {
            base.CopyFrom(o);
            if (o is GButton b) { _selected = b._selected; mode = b.mode; }
        }
    }

    public class GTextField : GObject
    {
        public TextFormat textFormat = new TextFormat();
        public bool UBBEnabled;
        public AlignType align;
        public VertAlignType verticalAlign;
        public AutoSizeType autoSize;
        public bool singleLine;
        public int stroke;
        public Color strokeColor;
        public Color color { get { return textFormat.color; } set { textFormat.color = value; } }
        /// <summary>No font here: each character counts as the font size wide.</summary>
        public float textWidth { get { return (text ?? string.Empty).Length * textFormat.size; } }
    }

    public class GRichTextField : GTextField { }

    public class GTextInput : GTextField
    {
        public string promptText;
        public bool password;
        public int keyboardType;
        public int maxLength;
        public bool editable = true;
        public EventListener onChanged { get { return Listener("onChanged"); } }
        public EventListener onFocusOut { get { return Listener("onFocusOut"); } }
        /// <summary>As in FairyGUI, an input nothing was typed into holds the empty text.</summary>
        public override string text { get { return base.text ?? string.Empty; } set { base.text = value; } }
    }

    public class GLoader : GObject
    {
        public string url { get { return icon; } set { icon = value; } }
        public FillType fill;
        public AlignType align;
        public VertAlignType verticalAlign;
        public bool autoSize;
        public bool playing = true;
        public int frame;
        public Color color = Color.white;
        public NTexture texture;
        public GComponent component { get; internal set; }
    }

    public class GImage : GObject
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class GGraph : GObject
    {
        public Color color;
        public Shape shape { get { return displayObject as Shape ?? new Shape(); } }
        public void SetNativeObject(DisplayObject obj) { nativeObject = obj; }
        internal DisplayObject nativeObject;
    }

    public class GProgressBar : GComponent
    {
        public double min;
        public double max = 100;
        public double value;

        public Tweener TweenValue(double endValue, float duration)
        {
            return DOTween.To(() => (float)value, v => value = v, (float)endValue, duration).SetTarget(this);
        }
    }

    public class GComboBox : GComponent
    {
        public string[] items = new string[0];
        public string[] values = new string[0];
        public int selectedIndex;
        public string value
        {
            get { return selectedIndex >= 0 && selectedIndex < values.Length ? values[selectedIndex] : null; }
            set { selectedIndex = Array.IndexOf(values, value); }
        }
        public EventListener onChanged { get { return Listener("onChanged"); } }
    }

    public class GList : GComponent
    {
        readonly Dictionary<string, Queue<GObject>> pool = new Dictionary<string, Queue<GObject>>();
        int _numItems;
        int _selectedIndex = -1;
        public string defaultItem;
        public ListItemRenderer itemRenderer;
        public ListSelectionMode selectionMode;
        public ListLayoutType layout;
        public bool isVirtual { get; private set; }
        public EventListener onClickItem { get { return Listener("onClickItem"); } }

        public void SetVirtual() { isVirtual = true; }
        public void SetVirtualAndLoop() { isVirtual = true; }
        public float viewWidth { get { return width; } }

        /// <summary>Nothing scrolls here: the first item in view is the one at the scroll position's index.</summary>
        public int GetFirstChildInView() { return 0; }

        /// <summary>Setting it makes or removes items from defaultItem, then renders each through itemRenderer.</summary>
        public int numItems
        {
            get { return isVirtual || itemRenderer != null ? _numItems : numChildren; }
            set
            {
                _numItems = value;
                while (numChildren > value) RemoveChildToPoolAt(numChildren - 1);
                while (numChildren < value) AddItemFromPool();
                if (itemRenderer != null)
                {
                    for (int i = 0; i < value && i < numChildren; i++) itemRenderer(i, children[i]);
                }
            }
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                for (int i = 0; i < numChildren; i++)
                {
                    if (children[i] is GButton b) b.selected = i == value;
                }
            }
        }

        public void ClearSelection() { selectedIndex = -1; }

        public void RefreshVirtualList() { numItems = _numItems; }

        public int ItemIndexToChildIndex(int index) { return index; }

        public void ScrollToView(int index) { }
        public void ScrollToView(int index, bool ani) { }

        public GObject GetFromPool(string url)
        {
            url = url ?? defaultItem;
            if (url != null && pool.TryGetValue(url, out Queue<GObject> q) && q.Count > 0) return q.Dequeue();
            return UIPackage.CreateObjectFromURL(url);
        }

        public GObject AddItemFromPool() { return AddItemFromPool(null); }

        public GObject AddItemFromPool(string url)
        {
            GObject item = GetFromPool(url);
            item.name = item.name ?? string.Empty;
            return AddChild(item);
        }

        public void RemoveChildToPoolAt(int index)
        {
            GObject item = children[index];
            RemoveChild(item);
            string url = item.resourceURL ?? defaultItem ?? string.Empty;
            if (!pool.ContainsKey(url)) pool[url] = new Queue<GObject>();
            pool[url].Enqueue(item);
        }

        public void RemoveChildrenToPool()
        {
            while (numChildren > 0) RemoveChildToPoolAt(numChildren - 1);
            _numItems = 0;
        }

        internal void ClickItem(GObject item)
        {
            if (selectionMode != ListSelectionMode.None) selectedIndex = children.IndexOf(item);
            EventContext context = new EventContext { type = "onClickItem", initiator = item, data = item, sender = this };
            onClickItem.Invoke(context);
        }
    }

    public class Controller : EventDispatcher
    {
        int _selectedIndex;
        public string name;
        public GComponent parent { get; internal set; }
        public EventListener onChanged { get { return Listener("onChanged"); } }
        public int previsousIndex { get; private set; }

        /// <summary>Pages of missing art have no names; a page is known by its index or the name it was set to.</summary>
        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value) return;
                previsousIndex = _selectedIndex;
                _selectedIndex = value;
                onChanged.Call();
            }
        }

        readonly List<string> pageNames = new List<string>();

        public string selectedPage
        {
            get { return _selectedIndex < pageNames.Count ? pageNames[_selectedIndex] : _selectedIndex.ToString(); }
            set
            {
                int i = pageNames.IndexOf(value);
                if (i < 0) { pageNames.Add(value); i = pageNames.Count - 1; }
                selectedIndex = i;
            }
        }
    }

    public class Transition
    {
        public string name;
        public bool playing { get; private set; }
        public float timeScale = 1;

        public void Play() { Play(1, 0, null); }
        public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }

        readonly Dictionary<string, TransitionHook> hooks = new Dictionary<string, TransitionHook>();

        /// <summary>Nothing is animated: the transition ends on the next frame, passing its labels' hooks, and calls onComplete.</summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            playing = true;
            Timers.inst.CallLater(o =>
            {
                if (!playing) return;
                foreach (TransitionHook hook in hooks.Values.ToList()) hook();
                playing = false;
                onComplete?.Invoke();
            });
        }

        public void PlayReverse() { Play(); }
        public void Stop() { playing = false; }
        public void SetValue(string label, params object[] values) { }
        public void SetHook(string label, TransitionHook callback) { if (callback != null) hooks[label] = callback; else hooks.Remove(label); }
    }

    public class ScrollPane
    {
        readonly GComponent owner;
        internal ScrollPane(GComponent owner) { this.owner = owner; }
        public float posX, posY, percX, percY;
        public float viewWidth { get { return owner.width; } }
        public float viewHeight { get { return owner.height; } }
        public GComponent header { get; internal set; }
        /// <summary>The owner's scroll event: nothing scrolls here, so it fires only when code calls it.</summary>
        public EventListener onScroll { get { return owner.onScroll; } }
        public void ScrollTop() { posY = 0; percY = 0; }
        public void ScrollBottom() { percY = 1; }
        public void SetPercY(float value, bool ani) { percY = value; }
        public void SetPercX(float value, bool ani) { percX = value; }
    }
}
