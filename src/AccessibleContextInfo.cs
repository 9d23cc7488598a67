using System.Runtime.InteropServices;

namespace APIs
{
    /// <summary>
    /// Structure de la Java Access Bridge décrivant un composant, remplie par la DLL :
    /// même disposition que celle du pont (chaînes UTF-16, entiers et BOOL de 32 bits)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct AccessibleContextInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string role;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string role_en_US;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string states;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string states_en_US;
        public int indexInParent;
        public int childrenCount;
        public int x;
        public int y;
        public int width;
        public int height;
        public bool accessibleComponent;
        public bool accessibleAction;
        public bool accessibleSelection;
        public bool accessibleText;
        public bool accessibleInterfaces;
    }
}
