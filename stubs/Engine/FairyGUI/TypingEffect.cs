// Stand-in for FairyGUI's TypingEffect: shows a text field's text one character per Print.
namespace FairyGUI
{
    public class TypingEffect
    {
        readonly GTextField textField;
        string text;
        int printed;

        public TypingEffect(GTextField textField)
        {
            this.textField = textField;
        }

        /// <summary>Shows one more character (taking the field's text on the first call); false once all are shown.</summary>
        public bool Print()
        {
            if (text == null) text = textField.text ?? string.Empty;
            if (printed >= text.Length) return false;
            printed++;
            textField.text = text.Substring(0, printed);
            return true;
        }
    }
}
