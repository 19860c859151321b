using System;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults
{
    /// <summary>
    /// A text box whose double click selects the whole reference under the caret, such as
    /// "{c:txtName}", up to the surrounding spaces, instead of one word.
    /// </summary>
    public class TextBoxWithSpecialDoubleClick : TextBox
    {
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int pos = GetCharIndexFromPosition(e.Location);
            string text = Text;
            if (text.Length == 0)
                return;
            int start = Math.Min(pos, text.Length - 1), end = start;
            while (start > 0 && !char.IsWhiteSpace(text[start - 1])) start--;
            while (end < text.Length && !char.IsWhiteSpace(text[end])) end++;
            Select(start, end - start);
        }
    }
}
