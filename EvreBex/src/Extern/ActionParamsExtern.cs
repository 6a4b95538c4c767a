/*
 * Forwards the error and progress-bar flags to the native hcsdkunity library.
 */
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
    class ActionParamsExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern void nativeActionParams(bool error, bool progressBar);
    }
}
