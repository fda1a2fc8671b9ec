// Stand-in for FairyGUI's UI objects (GObject and its kinds, Controller, Transition, ScrollPane).
// The UI packages (editor output) are missing art: a component made from them is blank, and a
// child that code looks up by name is made on first lookup, of the kind the caller then asks
// for (asButton, asTextField, asList, ...), and kept, so the same name gives the same object;
// made into a kind, it shares its state with that kind, so code that kept it reaches the shown one.
// Which class a child or a list's items are, and a button's mode, are what code cannot tell
// without the art: the plain view files src/Resources/UI/<package>.json give them (see UIPackage).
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
        /// <summary>
        /// One child's state. A blank made for missing art and each kind it is later made into
        /// share it, so what code sets through any of them holds for the one shown.
        /// </summary>
        internal class Core
        {
            public string name = string.Empty;
            public object data;
            public GComponent parent;
            public bool blank;
            public GObject shown;
            public Dictionary<string, ViewSpec> view;
            public string viewPath;
            public float x, y, z, width = 100, height = 100, scaleX = 1, scaleY = 1, alpha = 1, rotation;
            public Vector2 pivot;
            public bool visible = true, touchable = true, grayed, draggable, enabled = true;
            public int sortingOrder;
            public IFilter filter;
            public string text, icon, resourceURL;
            public DisplayObject displayObject;
            public List<GObject> children;
            public List<Controller> controllers;
            public List<Transition> transitions;
            public ScrollPane scrollPane;
            public bool opaque;
            public DisplayObject mask;
        }

        internal Core core = new Core();
        /// <summary>The object this child is shown as: this, or the kind it was made into since.</summary>
        internal GObject shown { get { return core.shown ?? this; } }
        internal override EventDispatcher owner { get { return shown; } }

        public string name { get { return core.name; } set { core.name = value; } }
        public object data { get { return core.data; } set { core.data = value; } }
        public GComponent parent
        {
            get { return core.parent == null ? null : core.parent.shown as GComponent ?? core.parent; }
            internal set { core.parent = value; }
        }
        /// <summary>Made by the stand-in for missing art; may still turn into the kind the caller asks for.</summary>
        internal bool blank { get { return core.blank; } set { core.blank = value; } }
        /// <summary>The view of the package item this object belongs to, and its path in it.</summary>
        internal Dictionary<string, ViewSpec> view { get { return core.view; } set { core.view = value; } }
        internal string viewPath { get { return core.viewPath; } set { core.viewPath = value; } }

        public virtual string text { get { return core.text; } set { core.text = value; } }
        public virtual string icon { get { return core.icon; } set { core.icon = value; } }

        public float x { get { return core.x; } set { core.x = value; } }
        public float y { get { return core.y; } set { core.y = value; } }
        public float z { get { return core.z; } set { core.z = value; } }
        public float width { get { return core.width; } set { SetSize(value, core.height); } }
        public float height { get { return core.height; } set { SetSize(core.width, value); } }
        public Vector2 size { get { return new Vector2(core.width, core.height); } set { SetSize(value.x, value.y); } }
        public Vector3 position { get { return new Vector3(core.x, core.y, core.z); } set { core.x = value.x; core.y = value.y; core.z = value.z; } }
        public Vector2 xy { get { return new Vector2(core.x, core.y); } set { core.x = value.x; core.y = value.y; } }
        public float scaleX { get { return core.scaleX; } set { core.scaleX = value; } }
        public float scaleY { get { return core.scaleY; } set { core.scaleY = value; } }
        public Vector2 scale { get { return new Vector2(core.scaleX, core.scaleY); } set { core.scaleX = value.x; core.scaleY = value.y; } }
        public Vector2 pivot { get { return core.pivot; } set { core.pivot = value; } }
        public float alpha { get { return core.alpha; } set { core.alpha = value; } }
        public float rotation { get { return core.rotation; } set { core.rotation = value; } }
        public bool touchable { get { return core.touchable; } set { core.touchable = value; } }
        public bool grayed { get { return core.grayed; } set { core.grayed = value; } }
        public bool draggable { get { return core.draggable; } set { core.draggable = value; } }
        public bool enabled { get { return core.enabled; } set { core.enabled = value; } }
        public int sortingOrder { get { return core.sortingOrder; } set { core.sortingOrder = value; } }
        public IFilter filter { get { return core.filter; } set { core.filter = value; } }
        public virtual bool visible { get { return core.visible; } set { core.visible = value; } }
        public bool onStage { get { return root != null; } }
        public string resourceURL { get { return core.resourceURL; } internal set { core.resourceURL = value; } }

        public DisplayObject displayObject
        {
            get
            {
                if (core.displayObject == null) core.displayObject = new DisplayObject { gOwner = shown };
                return core.displayObject;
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

        public void SetXY(float xv, float yv) { core.x = xv; core.y = yv; }
        public void SetPosition(float xv, float yv, float zv) { core.x = xv; core.y = yv; core.z = zv; }
        public virtual void SetSize(float wv, float hv) { core.width = wv; core.height = hv; }
        public void SetScale(float sx, float sy) { scaleX = sx; scaleY = sy; }
        public void Center() { if (parent != null) SetXY((parent.width - width) / 2, (parent.height - height) / 2); }
        /// <summary>
        /// Empty: the child does not follow the target when sizes or positions change, as FairyGUI
        /// relations make it.
        /// </summary>
        public void AddRelation(GObject target, RelationType relationType) { }
        /// <summary>
        /// Empty; FairyGUI starts dragging the object with the current touch.
        /// </summary>
        public void StartDrag() { }
        public void RemoveFromParent() { parent?.RemoveChild(this); }

        public virtual void Dispose()
        {
            RemoveFromParent();
            core.displayObject?.Dispose();
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            // Only scale and position count here; rotation and pivot, which FairyGUI's transform
            // also applies, are ignored. For example, x 10 and scaleX 2 with no parent map point 5
            // to 20.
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

        /// <summary>
        /// r is ignored, so the result is the global point; FairyGUI further maps it into the
        /// root's coordinates, which differ when the root is scaled.
        /// </summary>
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
        /// its parent, sharing its state with it (name, place, state, children, listeners), so
        /// code that kept the blank still reaches the shown one; any other object of another
        /// kind gives null, as FairyGUI's cast does.
        /// </summary>
        internal T As<T>() where T : GObject, new()
        {
            GObject old = shown;
            if (old is T t) return t;
            if (!blank) return null;
            T made = new T { core = core };
            core.shown = made;
            made.ShareListeners(old);
            if (core.displayObject != null) core.displayObject.gOwner = made;
            if (view != null && viewPath != null && view.TryGetValue(viewPath, out ViewSpec spec))
            {
                if (made is GList list) list.defaultItem = spec.defaultItem;
                if (made is GButton button) button.mode = spec.mode;
            }
            if (parent != null) parent.Replace(old, made);
            return made;
        }

        public override string ToString() { return GetType().Name + " " + name; }
    }

    public class GComponent : GObject
    {
        internal List<GObject> children { get { return core.children ?? (core.children = new List<GObject>()); } }
        List<Controller> controllers { get { return core.controllers ?? (core.controllers = new List<Controller>()); } }
        List<Transition> transitions { get { return core.transitions ?? (core.transitions = new List<Transition>()); } }
        public bool opaque { get { return core.opaque; } set { core.opaque = value; } }
        public DisplayObject mask { get { return core.mask; } set { core.mask = value; } }

        public int numChildren { get { return children.Count; } }
        public ScrollPane scrollPane { get { return core.scrollPane ?? (core.scrollPane = new ScrollPane(this)); } }
        public EventListener onScroll { get { return Listener("onScroll"); } }

        public virtual void ConstructFromXML(XML xml) { }

        public GObject AddChild(GObject child) { return AddChildAt(child, children.Count); }

        public virtual GObject AddChildAt(GObject child, int index)
        {
            child = child.shown;
            child.parent?.children.Remove(child);
            child.parent = this;
            // An index past the end is clamped, so the child is appended; FairyGUI throws for an
            // index outside 0 to numChildren.
            children.Insert(Math.Min(index, children.Count), child);
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            bool onStageBefore = child.onStage;
            if (children.Remove(child.shown)) child.parent = null;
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

        public int GetChildIndex(GObject child) { return children.IndexOf(child.shown); }

        internal void Replace(GObject old, GObject made)
        {
            int i = children.IndexOf(old);
            if (i < 0) return;
            children[i] = made;
        }

        /// <summary>The child of this name; missing art makes it on first lookup, blank or of the class its view names.</summary>
        public GObject GetChild(string childName)
        {
            // Where FairyGUI returns null for an unknown name, a child is made here, so a null
            // check on GetChild does not catch a wrong name.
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
            // An unknown controller name makes a new one at page 0 here; FairyGUI's GetController
            // returns null.
            if (c == null) controllers.Add(c = new Controller { name = controllerName, parent = this });
            return c;
        }

        public Transition GetTransition(string transitionName)
        {
            Transition t = transitions.FirstOrDefault(o => o.name == transitionName);
            // An unknown transition is likewise made here, where FairyGUI returns null.
            if (t == null) transitions.Add(t = new Transition { name = transitionName });
            return t;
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
            // Only the flag is stored; FairyGUI also switches the button's own controller page
            // and, with relatedController set, that controller's page.
            set { _selected = value; }
        }

        /// <summary>
        /// downEffect is ignored: no pressed look is shown before the click.
        /// </summary>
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
        /// <summary>
        /// Unless displayObject is a Shape, each read gives a fresh Shape that nothing keeps, so
        /// drawing on it changes nothing; FairyGUI returns the graph's own shape.
        /// </summary>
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
        /// <summary>
        /// No loop is made here: items do not repeat at the ends as in FairyGUI's looping list.
        /// </summary>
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

        /// <summary>
        /// Every item is a child here, so the index is returned as it is; for a virtual list,
        /// FairyGUI counts from the first item in view.
        /// </summary>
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
                // A name not seen before is added at the next index. On a fresh controller at 0,
                // setting "a" gives 0 and fires no onChanged, then "b" gives 1. In FairyGUI, page
                // names and their order come from the package.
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
            // times and delay are ignored here, so a delayed or repeated play ends as soon as a
            // single one would; FairyGUI waits out the delay and plays times rounds, with -1
            // meaning forever.
            playing = true;
            Timers.inst.CallLater(o =>
            {
                if (!playing) return;
                foreach (TransitionHook hook in hooks.Values.ToList()) hook();
                playing = false;
                onComplete?.Invoke();
            });
        }

        /// <summary>
        /// Plays forward like Play; FairyGUI runs the transition backwards from its end.
        /// </summary>
        public void PlayReverse() { Play(); }
        public void Stop() { playing = false; }
        /// <summary>
        /// Empty; FairyGUI changes the values of the keyframe at that label.
        /// </summary>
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
        /// <summary>
        /// percY goes to 1 but posY keeps its old value, unlike ScrollTop; SetPercY and SetPercX
        /// likewise leave the positions and ignore ani. In FairyGUI the position follows the
        /// percentage, animated when ani is true.
        /// </summary>
        public void ScrollBottom() { percY = 1; }
        public void SetPercY(float value, bool ani) { percY = value; }
        public void SetPercX(float value, bool ani) { percX = value; }
    }
}
