/*
 * Registers the native callback for completed offers; the delegate must stay referenced.
 */
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
	class OffersExtern
	{
		[DllImport("hcsdkunity")]
		internal static extern void nativeGetOffersCompletedRegisterCB(API.Offers.GetOffersInternalCallbackDelegate cb);

	}
}
