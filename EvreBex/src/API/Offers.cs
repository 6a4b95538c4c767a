/*
 * Holds only an internal native callback shape: an offers pointer plus a count.
 */
using System;

namespace EvreBex.API
{
	public static class Offers
	{
		internal delegate void GetOffersInternalCallbackDelegate(IntPtr offers, int count);
	}
}
