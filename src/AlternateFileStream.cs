using System.IO;

namespace Notify2
{
	/// <summary>
	/// A FileStream that also carries a display name and a flag saying whether the file should be
	/// deleted after sending.
	/// </summary>
	internal sealed class AlternateFileStream : FileStream
	{
		private string alternateName;
		private bool toBeDeleted;

		public AlternateFileStream(string path, FileMode mode, FileAccess access) : base (path, mode, access)
		{
		}

		/// <summary>
		/// `new` hides FileStream.Name, so the alternate name is only returned when accessed
		/// through this type.
		/// </summary>
		public new string Name
		{
			get
			{
				if (alternateName != null)
					return alternateName;
				else
					return base.Name;
			}
		}

		public string AlternateName
		{
			get
			{
				return alternateName;
			}
			set
			{
				alternateName = value;
			}
		}

		public bool ToBeDeleted
		{
			get
			{
				return toBeDeleted;
			}
			set
			{
				toBeDeleted = value;
			}
		}
	}
}
