using System;
using System.Drawing;
using System.Windows.Forms;


namespace Notify2
{
	/// <summary>
	/// Owner-drawn menu item that paints a coloured header line (author and title) and a lighter,
	/// word-wrapped content block (the summary) beneath it. The inherited Text must stay empty.
	/// </summary>
	internal class PreviewMenuItem : ToolStripMenuItem
	{
		/// <summary>
		/// The text starts right of the menu's image margin.
		/// </summary>
		private const int TEXT_LEFT = 28;
		private int lineHeight = 22;
		private string textHeader = "", textContent = "";
		private Color colorHeader = Color.FromArgb(220, 86, 50);
		private Rectangle headerRectangle, contentRectangle;

		public int LineHeight {
			get { return lineHeight; }
			set { lineHeight = value; }
		}

		public string TextHeader {
			get { return textHeader; }
			set { textHeader = value; }
		}
		public string TextContent {
			get { return textContent; }
			set { textContent = value; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// A non-empty Text would be painted by the base item on top of the header and content.
			if (Text != "")
				throw new ArgumentException("'Text' property should be empty");

			if (Owner != null) {
				ToolStripRenderer renderer = Owner.Renderer;
				Graphics graph = e.Graphics;

				renderer.DrawMenuItemBackground(new ToolStripItemRenderEventArgs(graph, this));

				Color textColorBase = SystemColors.MenuText;
				// Lightens the menu text color by 150 per channel, capped at 255. Black text
				// (0,0,0) becomes (150,150,150).
				Color textColorAlt =
					Color.FromArgb(
							Math.Min(255, textColorBase.R + 150),
							Math.Min(255, textColorBase.G + 150),
							Math.Min(255, textColorBase.B + 150));

				if ((DisplayStyle & ToolStripItemDisplayStyle.Text)
						== ToolStripItemDisplayStyle.Text) {
					TextRenderer.DrawText(graph, TextHeader, Font, headerRectangle,
							colorHeader, TextFormatFlags.EndEllipsis);

					TextRenderer.DrawText(graph, TextContent, Font, contentRectangle,
							textColorAlt, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
				}
			}
		}

		/// <summary>
		/// The rectangles are recomputed whenever the item is laid out. The header takes the top
		/// lineHeight pixels and the content gets the rest of the height.
		/// </summary>
		protected override void OnBoundsChanged()
		{
			base.OnBoundsChanged();

			headerRectangle =
				new Rectangle(TEXT_LEFT, 0, Bounds.Width - TEXT_LEFT, lineHeight);

			contentRectangle =
				new Rectangle(
						headerRectangle.Location,
						new Size(headerRectangle.Width, Bounds.Height - lineHeight));

			// Moves the content rectangle down by one header line so the two blocks don't
			// overlap.
			contentRectangle.Offset(0, lineHeight);
		}
	}
}
