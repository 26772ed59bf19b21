using System.Windows.Forms;
using System.Drawing;

namespace Notify2
{
	class ImageSizeOption
	{
		public string Id;
		public int Width;
		public int Height;
		public bool KeepOriginalSize;

		/// <summary>
		/// The text shown for this option in the size list.
		/// </summary>
		public override string ToString()
		{
			if (KeepOriginalSize)
				return "Keep Original Size";
			else
				return Width + "x" + Height;
		}
	}
}
