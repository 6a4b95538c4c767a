/*
 * Binds the core lifecycle of the native hcsdkunity library: rendering-plugin registration, init
 * and deinit, a per-frame update, and forwarding of pointer press, release and move events with an
 * id and coordinates.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
	class CoreExtern
	{
		[DllImport("hcsdkunity")]
		internal static extern void RegisterRenderingPlugin();
		
		/// <summary>
		/// locales crosses as a raw pointer, so the caller owns that memory and must keep it valid
		/// at least for the duration of the call.
		/// </summary>
		[DllImport("hcsdkunity")]
        internal static extern int nativeInit(Int32 width, Int32 height, IntPtr locales, bool separate_files, int achievements_count, int rms_protocol, int x_key, bool noGUI);

		/// <summary>
		/// With default marshaling, the bool return is read as a 4-byte native BOOL.
		/// </summary>
		[DllImport("hcsdkunity")]
        internal static extern bool IsInputBlocked();

		[DllImport("hcsdkunity")]
        internal static extern int nativeDeinit();

		[DllImport("hcsdkunity")]
        internal static extern int nativeUpdate(int delta);
		
		[DllImport("hcsdkunity")]
        internal static extern int nativePointerPressed(int id, int x, int y);

		[DllImport("hcsdkunity")]
        internal static extern int nativePointerReleased(int id, int x, int y);

		[DllImport("hcsdkunity")]
        internal static extern int nativePointerMoved(int id, int x, int y);
	}
}
