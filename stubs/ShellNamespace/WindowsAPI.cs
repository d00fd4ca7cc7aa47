// Stand-in for the Windows shell namespace control used by BrowseWave's MainForm,
// written over System.IO: the Windows API call that MainForm names.
using System;

namespace ShellNamespace
{
    public static class WindowsAPI
    {
        // Windows' ExtractIconEx reads icon resources out of an exe, dll or ico file. No Windows
        // resource reader exists here, so no icon is ever extracted: the count (of icons in the
        // file when index is -1, of icons put into the arrays otherwise) is 0, and the arrays stay as given.
        public static uint ExtractIconEx(string file, int index, IntPtr[] large, IntPtr[] small, uint count)
        {
            return 0;
        }
    }
}
