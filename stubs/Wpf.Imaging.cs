// Stand-in for the WPF images and image brushes (System.Windows.Media, System.Windows.Media.Imaging) that
// the platform hands to scripts: they hold values only, nothing is decoded or drawn. A BitmapImage still
// fails where WPF fails to load one: a file that is missing, or that is not an image.
using System;
using System.IO;

namespace System.Windows.Media
{
	public enum Stretch { None, Fill, Uniform, UniformToFill }

	public abstract class ImageSource
	{
	}

	public sealed class ImageBrush : Brush
	{
		private ImageSource imageSource;
		private Stretch stretch = Stretch.Fill;

		public ImageBrush() {}

		public ImageSource ImageSource
		{
			get { return imageSource; }
			set { CheckNotFrozen(); imageSource = value; }
		}

		public Stretch Stretch
		{
			get { return stretch; }
			set { CheckNotFrozen(); stretch = value; }
		}

		private void CheckNotFrozen()
		{
			if (IsFrozen)
				throw new InvalidOperationException("Cannot set a property on a frozen brush.");
		}
	}
}

namespace System.Windows.Media.Imaging
{
	/// <summary>
	/// An image loaded from a file URI when it is made. A missing file throws FileNotFoundException (or
	/// DirectoryNotFoundException for a missing folder), and a file that starts with no known image header
	/// (PNG, JPEG, GIF, BMP, TIFF, ICO) throws NotSupportedException. Backslashes in the path are folder
	/// separators, as on Windows. Only file URIs are loaded.
	/// </summary>
	public class BitmapImage : ImageSource
	{
		public BitmapImage(Uri uriSource)
		{
			if (!uriSource.IsAbsoluteUri || !uriSource.IsFile)
				throw new NotSupportedException("The stand-in loads images from file URIs only: '" + uriSource.OriginalString + "'.");
			string path = uriSource.LocalPath.Replace('\\', Path.DirectorySeparatorChar);
			byte[] header = new byte[8];
			int read = 0;
			using (FileStream stream = File.OpenRead(path))
			{
				int n;
				while (read < header.Length && (n = stream.Read(header, read, header.Length - read)) > 0)
					read += n;
			}
			if (!IsImage(header, read))
				throw new NotSupportedException("No imaging component suitable to complete this operation was found.");
		}

		private static bool IsImage(byte[] h, int n)
		{
			return (n >= 8 && h[0] == 0x89 && h[1] == 'P' && h[2] == 'N' && h[3] == 'G' && h[4] == 0x0D && h[5] == 0x0A && h[6] == 0x1A && h[7] == 0x0A)
				|| (n >= 3 && h[0] == 0xFF && h[1] == 0xD8 && h[2] == 0xFF)
				|| (n >= 4 && h[0] == 'G' && h[1] == 'I' && h[2] == 'F' && h[3] == '8')
				|| (n >= 2 && h[0] == 'B' && h[1] == 'M')
				|| (n >= 4 && h[0] == 'I' && h[1] == 'I' && h[2] == 0x2A && h[3] == 0x00)
				|| (n >= 4 && h[0] == 'M' && h[1] == 'M' && h[2] == 0x00 && h[3] == 0x2A)
				|| (n >= 4 && h[0] == 0x00 && h[1] == 0x00 && h[2] == 0x01 && h[3] == 0x00);
		}
	}
}

// Imported by the scripts, which take no type from them.
namespace System.Windows.Media.Animation {}
namespace System.Windows.Media.Media3D {}
