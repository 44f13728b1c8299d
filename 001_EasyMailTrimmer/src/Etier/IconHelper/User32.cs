using System;
using System.Runtime.InteropServices;

namespace Etier.IconHelper
{
    /// <summary>
    /// Wraps System.Runtime.InteropServices related APIs in User32 module.
    /// </summary>
    public class User32
    {
        /// <summary>
        /// Frees an icon handle returned by the shell; each handle must be destroyed once.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);
    }
}
