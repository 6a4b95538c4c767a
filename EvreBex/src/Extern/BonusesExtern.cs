/*
 * Native bindings for bonuses: a support query, a check request, and nativeSetBonusesCB, which
 * registers the delegate the native side calls back.
 */
using System.Runtime.InteropServices;
using AOT;

namespace EvreBex.Extern
{
    class BonusesExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern bool nativeIsBonusesSupported();
		
		[DllImport("hcsdkunity")]
        internal static extern void nativeCheckBonuses(int num);

		[DllImport("hcsdkunity")]
        internal static extern void nativeSetBonusesCB(API.Promo.internalBonusesDelegate del);
    }
}
