/*
 * Each Show overload fills in the arguments it lacks and forwards to the seven-argument Show. The
 * defaults are no owner, the default caption, an OK button, no icon, the first button as default
 * and translation on. That Show is the only place where translation and the right-to-left options
 * are applied before MessageBox.Show is called. ShowException builds its text from an exception
 * chain, translates only its leading message, and calls the same Show with translation off. The
 * right-to-left setting is read from GUIIntercept on every call, so each box follows the user's
 * direction at the moment it is shown.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>
    /// The product's message box: MessageBox.Show's overloads, with the text and caption
    /// translated unless the last argument (translate) is false, and right-to-left for a
    /// right-to-left user.
    /// </summary>
    public static class MessageBoxCS
    {
        /// <summary>
        /// Used by the overloads that take no caption and by ShowException(Exception). It is
        /// translated like any other caption when translate is true.
        /// </summary>
        private const string DefaultCaption = "Vue RIS";

        /// <summary>
        /// Overloads without a translate argument always translate, and those with one pass it
        /// through. Overloads without an owner pass null, which selects the ownerless
        /// MessageBox.Show call below.
        /// </summary>
        public static DialogResult Show(string text) { return Show(null, text, DefaultCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(string text, bool translate) { return Show(null, text, DefaultCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, translate); }
        public static DialogResult Show(IWin32Window owner, string text) { return Show(owner, text, DefaultCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(string text, string caption) { return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(string text, string caption, bool translate) { return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, translate); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return Show(null, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, bool translate) { return Show(null, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, translate); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return Show(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, bool translate) { return Show(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, translate); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return Show(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, true); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return Show(null, text, caption, buttons, icon, defaultButton, true); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool translate) { return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, translate); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, bool translate) { return Show(null, text, caption, buttons, icon, defaultButton, translate); }

        /// <summary>
        /// Every other overload ends here.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, bool translate)
        {
            // With translate false, text and caption are shown exactly as given. This suits
            // strings that are already translated or are built from data such as exception
            // messages.
            if (translate)
            {
                text = GUIIntercept.ApplyTranslation(text);
                caption = GUIIntercept.ApplyTranslation(caption);
            }
            // Zero means no options. For a right-to-left user both RightAlign and RtlReading are
            // set, so the text is aligned right and read right to left.
            MessageBoxOptions options = GUIIntercept.getRightToLeft() ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
            // MessageBox.Show has separate overloads with and without an owner, and a null owner
            // picks the one without.
            return owner == null
                ? MessageBox.Show(text, caption, buttons, icon, defaultButton, options)
                : MessageBox.Show(owner, text, caption, buttons, icon, defaultButton, options);
        }

        /// <summary>
        /// An empty message makes the text just the exception messages. Because ShowException
        /// passes translate false, the default caption is shown untranslated.
        /// </summary>
        public static DialogResult ShowException(Exception ex)
        {
            return ShowException(null, ex, DefaultCaption, string.Empty);
        }

        /// <summary>Shows the message (if any) above the exception's messages, inner exceptions included.</summary>
        public static DialogResult ShowException(IWin32Window owner, Exception ex, string caption, string message)
        {
            // Only the leading message is translated, and when present a blank line follows it.
            // For example, message "Save failed" with exception "Timeout" whose inner exception is
            // "Socket closed" gives the translated "Save failed", an empty line, then "Timeout"
            // and "Socket closed".
            string text = string.IsNullOrEmpty(message) ? string.Empty : GUIIntercept.ApplyTranslation(message) + Environment.NewLine + Environment.NewLine;
            // Walks the InnerException chain from the outermost exception inward, one line each. A
            // null ex adds nothing.
            for (Exception e = ex; e != null; e = e.InnerException)
                text += e.Message + Environment.NewLine;
            // TrimEnd drops the new line the loop leaves after the last message. Translate is
            // false, so the exception texts and the caption are shown as they are.
            return Show(owner, text.TrimEnd(), caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, false);
        }
    }
}
