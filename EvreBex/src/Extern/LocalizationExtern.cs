/*
 * Native bindings for switching to the next or previous localization and reading the active one;
 * the index functions return ints, while the name functions return raw pointers that the caller
 * must convert to strings itself.
 */
using System;
using System.Runtime.InteropServices;
using AOT;

namespace EvreBex.Extern
{
    class LocalizationExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern int nativeStringsActivateNextLocalization();

		[DllImport("hcsdkunity")]
        internal static extern int nativeStringsActivatePrevLocalization();

		[DllImport("hcsdkunity")]
        internal static extern int nativeStringsGetActiveLocalizationIndex();

		[DllImport("hcsdkunity")]
        internal static extern IntPtr nativeStringsGetActiveLocalizationShort();

		[DllImport("hcsdkunity")]
        internal static extern IntPtr nativeStringsGetLocalizationsFull();

		[DllImport("hcsdkunity")]
        internal static extern IntPtr nativeStringsGetLocalizationsShort();
    }
}
