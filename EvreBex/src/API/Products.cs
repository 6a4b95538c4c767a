/*
 * Holds only an internal native callback shape: a products pointer plus a count.
 */
using System;

namespace EvreBex.API
{
	public static class Products
	{
		internal delegate void ProductsInfoDelegateInternal(IntPtr products, int count);
	}
}
