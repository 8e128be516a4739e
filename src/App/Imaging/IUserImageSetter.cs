/*
 * Declares one method any implementing control provides to receive a replacement image.
 */
namespace App.Imaging
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal interface IUserImageSetter
    {
        void UserNotSupported_SetImage(Image img);
    }
}
