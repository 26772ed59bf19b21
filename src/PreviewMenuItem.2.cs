using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Notify2
{
    /// <summary>
    /// A menu item drawn in two lines: a coloured header (author and title) and a darker body
    /// summary.
    /// </summary>
    public class PreviewMenuItem : ToolStripMenuItem
    {
        private String textHeader = "";
        private String textContent = "";
        private Color colorHeader = Color.FromArgb(220, 86, 50);
        private Color colorContent = Color.FromArgb(12, 12, 12);
        /// <summary>
        /// Extra vertical gap between header and body; callers set it, as CheckMail does with 15.
        /// </summary>
        private int lineHeight = -5;

        public String TextHeader
        {
            get { return textHeader; }
            set { textHeader = value; }
        }

        public String TextContent
        {
            get { return textContent; }
            set { textContent = value; }
        }

        public int LineHeight
        {
            get { return lineHeight; }
            set { lineHeight = value; }
        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SizeF sizeF = e.Graphics.MeasureString(textHeader, this.Font);
            // The header is drawn in a fixed box from x 28, shrunk by 3 on each side, to clear the
            // image margin.
            RectangleF rectangleF = new Rectangle(28, 8, 280, 21);
            rectangleF.Inflate(-3, -3);

            if (this.Selected)
            {
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), Color.FromArgb(208, 222, 249), Color.FromArgb(245, 233, 203));
                e.Graphics.FillRectangle(linearGradientBrush, new RectangleF(new PointF(3, 4), this.Size));
            }
            e.Graphics.DrawString(textHeader, this.Font, new SolidBrush(colorHeader), rectangleF);

            // The body starts below the header, at the header's measured height less 3, plus
            // LineHeight.
            rectangleF.Location = new PointF(27, rectangleF.Location.Y + (sizeF.Height - 3) + lineHeight);
            rectangleF.Size = new Size(28, (int)Math.Floor(sizeF.Height));
            e.Graphics.DrawString(textContent, this.Font, new SolidBrush(colorContent), rectangleF);
        }
    }
}
