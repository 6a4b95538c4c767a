/*
 * Looks up a manifest metadata value by key, passing both as native pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace EvreBex.Extern
{
    class ManifestMetadataExtern
    {
		[DllImport("hcsdkunity")]
		internal static extern IntPtr nativeGetManifestMetadata(IntPtr key);
    }
}
