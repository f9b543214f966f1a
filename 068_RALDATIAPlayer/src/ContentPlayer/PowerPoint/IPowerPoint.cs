using System;
using System.Windows.Media.Imaging;

namespace RALDATIA.Player.ContentPlayer.PowerPoint;

/// <summary>
/// A presentation shown as a slideshow in its own native window.
/// </summary>
public interface IPowerPoint : IDisposable
{
	void Open(string filepath);

	IntPtr Play(IntPtr host);

	BitmapSource GetPreview(System.Drawing.Size size);

	void Show();

	void Hide();
}
