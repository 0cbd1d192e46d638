// Stand-in for the FastColoredTextBox code editor control, which is not to be had here: a plain
// multi-line text box in a monospace font, without syntax colouring.
using System.Drawing;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    /// <summary>
    /// Code editing box holding multi-line text (Text).
    /// </summary>
    public class FastColoredTextBox : TextBox
    {
        public FastColoredTextBox()
        {
            Multiline = true;
            AcceptsReturn = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Font = new Font(FontFamily.GenericMonospace, 10f);
        }
    }
}
