/*
 * Binds purchases: restoring transactions, registering the purchase-state callback, and buying a
 * product by id with extra parameters passed as raw key and value pointers plus a count.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
    class PurshaseExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern void nativeRestoreTransactions(bool show_window);

		[DllImport("hcsdkunity")]
        internal static extern void nativeProfileRegisterPurchaseStateChangedCallback(API.Purchases.PurchaseStateInternalDelegate cb);

		[DllImport("hcsdkunity")]
        internal static extern bool nativeProfilePurchaseProduct(int product, IntPtr AddParamKeys, IntPtr AddParamValues, int ParamsCount);
    }
}
