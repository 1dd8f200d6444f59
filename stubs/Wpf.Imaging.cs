// Stand-in for the WPF images and image brushes (System.Windows.Media, System.Windows.Media.Imaging) that
// the platform hands to scripts: they hold values only, nothing is decoded or drawn. A BitmapImage still
// fails where WPF fails to load one: a file that is missing.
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
		public ImageSource ImageSource { get; set; }

		public Stretch Stretch { get; set; }
	}
}

namespace System.Windows.Media.Imaging
{
	/// <summary>
	/// An image opened from a file URI when it is made: a missing file throws FileNotFoundException (or
	/// DirectoryNotFoundException for a missing folder), as WPF fails. Backslashes in the path are folder
	/// separators, as on Windows. Nothing is decoded.
	/// </summary>
	public class BitmapImage : ImageSource
	{
		public BitmapImage(Uri uriSource)
		{
			using (File.OpenRead(uriSource.LocalPath.Replace('\\', Path.DirectorySeparatorChar)))
			{
			}
		}
	}
}

// Imported by the scripts, which take no type from them.
namespace System.Windows.Media.Animation {}
namespace System.Windows.Media.Media3D {}
