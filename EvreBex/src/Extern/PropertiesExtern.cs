/*
 * Native key-value property bindings: permanent properties, with a flag for the server, string
 * properties with a default value, and adding extra properties. Keys and values all cross as
 * IntPtr, so string marshaling and conversion of returned pointers are left to the caller.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
    class PropertiesExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern void nativeSetPermanentProperty(IntPtr key, IntPtr value, bool server);

		[DllImport("hcsdkunity")]
        internal static extern IntPtr nativeGetPermanentProperty(IntPtr ptr);

		[DllImport("hcsdkunity")]
        internal static extern void nativeStringsSetProperty(IntPtr key, IntPtr val);

		[DllImport("hcsdkunity")]
        internal static extern IntPtr nativeStringsGetPropertyStrDef (IntPtr key, IntPtr def_val);

		[DllImport("hcsdkunity")]
        internal static extern void nativeAddExtraProperties(IntPtr key, IntPtr value, Int32 count);
    }
}
