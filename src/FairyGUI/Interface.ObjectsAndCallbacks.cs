/*
 * Declares the contracts FairyGUI objects implement for loadable UI sources, colour and animation
 * gears, render targets, filters, hit tests, on-screen keyboards and tree listeners. It also
 * declares the delegates for list items, play completion, timers, transition hooks and load
 * completion. Only signatures are declared here.
 */
using UnityEngine;

namespace FairyGUI
{
    public interface IUISource
    {
        string fileName { get; set; }
        bool loaded { get; }
        /// <summary>
        /// Takes the parameterless UILoadCallback declared at the end of this namespace.
        /// </summary>
        void Load(UILoadCallback callback);
    }

    public interface IColorGear
    {
        Color color { get; set; }
    }

    /// <summary>
    /// Extends IColorGear, so an implementer provides color as well as strokeColor.
    /// </summary>
    public interface ITextColorGear : IColorGear
    {
        Color strokeColor { get; set; }
    }

    public interface IAnimationGear
    {
        bool playing { get; set; }
        int frame { get; set; }
    }

    public interface EMRenderTarget
    {
        int EM_sortingOrder { get; }
        void EM_BeforeUpdate();
        void EM_Update(UpdateContext context);
        void EM_Reload();
    }

    public interface IFilter
    {
        DisplayObject target { get; set; }
        void Update();
        void Dispose();
    }

    public interface IHitTest
    {
        void SetEnabled(bool value);
        /// <summary>
        /// localPoint is passed by ref, so an implementation can change the point the caller holds
        /// while testing.
        /// </summary>
        bool HitTest(Container container, ref Vector2 localPoint);
    }

    public interface IKeyboard
    {
        bool done { get; }
        bool supportsCaret { get; }
        string GetInput();
        void Open(string text, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder, int keyboardType, bool hideInput);
        void Close();
    }

    public interface ITreeListener
    {
        GComponent TreeNodeCreateCell(TreeNode node);
        void TreeNodeRender(TreeNode node, GComponent obj);
        void TreeNodeWillExpand(TreeNode node, bool expand);
        void TreeNodeClick(TreeNode node, EventContext context);
    }

    public delegate string ListItemProvider(int index);

    public delegate void ListItemRenderer(int index, GObject item);

    public delegate void PlayCompleteCallback();

    public delegate void TimerCallback(object param);

    public delegate void TransitionHook();

    public delegate void UILoadCallback();
}
