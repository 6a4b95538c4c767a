/*
 * Asks the native library to display its promocode entry form.
 */
using System.Runtime.InteropServices;
using AOT;

namespace EvreBex.Extern
{
    class PromocodesExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern void NativeShowPromocodeForm();
    }
}
