/*
 * Native bindings for product info: a request whose result arrives through the registered
 * loaded-callback, plus support and count queries keyed by a product id.
 */
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
	class ProductsExtern
	{
		[DllImport("hcsdkunity")]
        internal static extern void nativerequestProductsInfo();

		[DllImport("hcsdkunity")]
        internal static extern void nativeregisterProductsInfoLoadedCallback(API.Products.ProductsInfoDelegateInternal cb);

		[DllImport("hcsdkunity")]
        internal static extern bool nativeProfileIsProductSupported(int product);

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileGetProductsCount (int product);
    }
}
