// Stand-in glue for the VelneDor ad SDK: on iOS, Externs' "__Internal" entry points are linked into the app
// binary; here they come from the native stand-in libtxad.so (stubs/txad/txad.c) built beside the game.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VelneDor.Platforms.iOS
{
    internal static class NativeLibraryResolver
    {
        private const string LIBRARY_FILE = "libtxad.so";

        private static IntPtr sHandle;

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Init()
        {
            NativeLibrary.SetDllImportResolver(typeof(Externs).Assembly, Resolve);
        }
#pragma warning restore CA2255

        private static IntPtr Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
        {
            if (libraryName != "__Internal") return IntPtr.Zero;
            if (sHandle == IntPtr.Zero)
            {
                string path = Path.Combine(AppContext.BaseDirectory, LIBRARY_FILE);
                // Beside the game assembly when the host runs from another folder.
                if (!File.Exists(path) && !string.IsNullOrEmpty(assembly.Location))
                {
                    path = Path.Combine(Path.GetDirectoryName(assembly.Location), LIBRARY_FILE);
                }
                sHandle = NativeLibrary.Load(path);
            }
            return sHandle;
        }
    }
}
