/*
 * Native calls that show a popup from a raw message pointer and show a rate-me prompt.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
	class GUIExtern
	{
		[DllImport("hcsdkunity")]
        internal static extern void nativeShowPopUp(IntPtr message);

		[DllImport("hcsdkunity")]
        internal static extern bool nativeShowRateMe();
	}
}
