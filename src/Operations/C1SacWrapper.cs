using System;
using System.Runtime.InteropServices;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// Wraps the native library that LicenseOperations.GetAuthorizationNumber writes to a fixed
    /// path; the number it hands out is the library's memory, released on Dispose.
    /// </summary>
    internal sealed class C1SacWrapper : IDisposable
    {
        private const string LibraryPath = @"C:\Windows\Temp\c1sac.dll";

        [DllImport(LibraryPath, CharSet = CharSet.Unicode)]
        private static extern IntPtr GetAuthNumber();

        [DllImport(LibraryPath)]
        private static extern void FreeAuthNumber(IntPtr number);

        private IntPtr number = IntPtr.Zero;

        internal string GetAuthenticationNumber()
        {
            if (number == IntPtr.Zero)
                number = GetAuthNumber();
            return Marshal.PtrToStringUni(number);
        }

        public void Dispose()
        {
            if (number != IntPtr.Zero)
            {
                FreeAuthNumber(number);
                number = IntPtr.Zero;
            }
        }
    }
}
