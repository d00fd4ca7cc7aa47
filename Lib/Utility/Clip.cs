using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Utility
{
    /// <summary>
    /// Copies vector drawings to the clipboard as an enhanced metafile
    /// </summary>
    public static class Clip
    {
        private const uint CF_ENHMETAFILE = 14;

        [DllImport("user32.dll")]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll")]
        private static extern bool EmptyClipboard();

        [DllImport("user32.dll")]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [DllImport("user32.dll")]
        private static extern bool CloseClipboard();

        [DllImport("gdi32.dll")]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);

        /// <summary>
        /// An EMF+ dual metafile of the frame (in millimetres) recorded against the window's device context
        /// </summary>
        public static Metafile OpenPlus(IntPtr hwnd, RectangleF frame)
        {
            using (Graphics g = Graphics.FromHwnd(hwnd))
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    // The window's device context only supplies the reference resolution for the
                    // recording. The metafile does not keep it, so it can be released straight
                    // after construction.
                    return new Metafile(hdc, frame, MetafileFrameUnit.Millimeter, EmfType.EmfPlusDual);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
            }
        }

        /// <summary>
        /// Hands the metafile to the clipboard as CF_ENHMETAFILE and disposes it
        /// </summary>
        public static void ClosePlus(IntPtr hwnd, Metafile mf)
        {
            // Mono's libgdiplus records nothing into a metafile and cannot encode EMF, and its X11
            // clipboard would throw serializing one on paste: only Windows has a metafile to hand over.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Once GetHenhmetafile is called, the Metafile no longer owns this handle, so it
                // is deleted explicitly below.
                IntPtr hemf = mf.GetHenhmetafile();
                // The clipboard is given its own copy, which it takes over once SetClipboardData
                // succeeds. This lets the original handle be freed either way.
                IntPtr copy = CopyEnhMetaFile(hemf, null);
                if (OpenClipboard(hwnd))
                {
                    EmptyClipboard();
                    SetClipboardData(CF_ENHMETAFILE, copy);
                    CloseClipboard();
                }
                else
                {
                    // The clipboard could not be opened, so nobody takes the copy and it has to be
                    // freed here.
                    DeleteEnhMetaFile(copy);
                }
                DeleteEnhMetaFile(hemf);
            }
            mf.Dispose();
        }
    }
}
