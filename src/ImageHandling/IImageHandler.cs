/*
 * Declares an internal one-method contract through which callers hand a component a System.Drawing
 * Image.
 */
using System.Drawing;

namespace ImageHandling
{
	internal interface IImageHandler
	{
		void UserNotSupported_SetImage(Image image);
	}
}
