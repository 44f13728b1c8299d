/*
 * Draws its text at the left, centred vertically, and then a line at half its height from just
 * after the text to the right edge. Both setters call Invalidate, and ResizeRedraw repaints the
 * whole control on resize, so the line always spans the current width.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasyMailTrimmer.UI
{
    /// <summary>
    /// A separator: its text (bold when TextBold), then a horizontal line through the rest of its width.
    /// </summary>
    public class ucLine : UserControl
    {
        private bool mTextBold;

        public ucLine()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public bool TextBold
        {
            get { return mTextBold; }
            set { mTextBold = value; Invalidate(); }
        }

        [Browsable(true), Localizable(true)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A bold or regular copy of the control's font is made for each paint and disposed
            // afterwards.
            using (Font font = new Font(Font, mTextBold ? FontStyle.Bold : FontStyle.Regular))
            {
                Size size = TextRenderer.MeasureText(e.Graphics, Text, font);
                TextRenderer.DrawText(e.Graphics, Text, font, new Point(0, (Height - size.Height) / 2), ForeColor);
                // With no text, the line starts at x 0. Otherwise it starts 2 px after the text:
                // with text 60 px wide, it runs from x 62.
                int left = Text.Length == 0 ? 0 : size.Width + 2;
                e.Graphics.DrawLine(SystemPens.ControlDark, left, Height / 2, Width, Height / 2);
            }
        }
    }
}
