/*
 * Reads the connection type from the native library as a raw, unmarshaled pointer.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
	class ConnectionInfoExtern
	{
		[DllImport("hcsdkunity")]
		internal static extern IntPtr nativeConnectionInfoType();
	}
}
