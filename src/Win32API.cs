using System;
using System.Runtime.InteropServices;

namespace APIs
{
    /// <summary>
    /// Appels de user32.dll pour parcourir les fenêtres ouvertes
    /// </summary>
    public static class Win32API
    {
        /// <summary>
        /// Fonction appelée pour chaque fenêtre ; false arrête le parcours
        /// </summary>
        public delegate bool EnumThreadWindowsCallback(IntPtr handle, IntPtr param);

        /// <summary>
        /// Appelle callback pour chaque fenêtre de premier niveau
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumThreadWindowsCallback callback, IntPtr param);
    }
}
