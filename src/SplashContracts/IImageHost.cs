/*
 * Lets a host receive an image through one setter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SplashContracts
{
    internal interface IImageHost
    {
        void UserNotSupported_SetImage(Image returnImage);
    }
}
