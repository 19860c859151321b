/*
 * A TextBox subclass that adds no members or behaviour of its own.
 */
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public class TextboxLabel : TextBox
    {
        public TextboxLabel()
        {


        }
    }
}
