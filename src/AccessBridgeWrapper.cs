using System;
using System.Runtime.InteropServices;

namespace APIs
{
    /// <summary>
    /// Appels de la Java Access Bridge 64 bits (WindowsAccessBridge-64.dll), dont les objets Java
    /// sont des pointeurs de 64 bits
    /// </summary>
    public static class AccessBridgeWrapper
    {
        private const string Dll = "WindowsAccessBridge-64.dll";

        /// <summary>
        /// Démarre la Java Access Bridge, avant toute recherche de fenêtres Java
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Windows_run();

        /// <summary>
        /// Indique si la fenêtre est une fenêtre Java
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isJavaWindow(IntPtr hwnd);

        /// <summary>
        /// Donne la machine virtuelle et le contexte accessible d'une fenêtre Java
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAccessibleContextFromHWND(IntPtr hwnd, ref int vmID, ref IntPtr ac);

        /// <summary>
        /// Donne le contexte du fils d'indice index
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr getAccessibleChildFromContext(int vmID, IntPtr ac, int index);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool getAccessibleContextInfo(int vmID, IntPtr ac, out AccessibleContextInfo info);

        /// <summary>
        /// Donne la description (nom, rôle, description, nombre de fils) d'un contexte
        /// </summary>
        public static AccessibleContextInfo GetAccessibleContextInfo(int vmID, IntPtr ac)
        {
            AccessibleContextInfo info;
            getAccessibleContextInfo(vmID, ac, out info);
            return info;
        }
    }
}
