/*
 * Declares the element kinds of rich-text HTML content, the interface for objects embedded in a
 * RichTextField, the page context that creates and frees those objects and image textures, and the
 * XML tag kinds.
 */
namespace FairyGUI.Utils
{
    public enum HtmlElementType
    {
        Text,
        Link,
        Image,
        Input,
        Select,
        Object,
        LinkEnd,
    }

    public interface IHtmlObject
    {
        float width { get; }
        float height { get; }
        DisplayObject displayObject { get; }
        HtmlElement element { get; }

        void Create(RichTextField owner, HtmlElement element);
        void SetPosition(float x, float y);
        void Add();
        void Remove();
        void Release();
        void Dispose();
    }

    public interface IHtmlPageContext
    {
        IHtmlObject CreateObject(RichTextField owner, HtmlElement element);
        /// <summary>
        /// Counterpart of CreateObject, as FreeImageTexture is of GetImageTexture.
        /// </summary>
        void FreeObject(IHtmlObject obj);
        NTexture GetImageTexture(HtmlImage image);
        void FreeImageTexture(HtmlImage image, NTexture texture);
    }

    public enum XMLTagType
    {
        Start,
        End,
        Void,
        CDATA,
        Comment,
        Instruction
    }
}
