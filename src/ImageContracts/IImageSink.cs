/*
 * Declares a single method through which an image is handed to a receiver.
 */
using System.Drawing;

namespace ImageContracts
{
    interface IImageSink
    {
        void UserNotSupported_SetImage(Image img);
    }
}
