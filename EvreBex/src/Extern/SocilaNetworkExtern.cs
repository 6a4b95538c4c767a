/*
 * Native bindings for social networks, each call selecting a network by an int number: support and
 * login checks, login and logout, publishing, invitations, and submitting or fetching data.
 * Results of login, logout and publish come back through callbacks registered beforehand, while
 * nativeSocialNetworkGetData takes its callback with each call. The request calls also take flags
 * for a progress bar and an error dialog.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
    class SocilaNetworkExtern
    {
		[DllImport("hcsdkunity")]
		internal static extern bool nativeNetworkSupported (int ext_net);

		/// <summary>
		/// Returns a raw pointer; converting it to a string is left to the caller.
		/// </summary>
		[DllImport("hcsdkunity")]
		internal static extern IntPtr nativeProfileGetSocialNetworkName(int number);

		[DllImport("hcsdkunity")]
		internal static extern void nativeRegisterNetworkPublishCallBack(API.SocialNetwork.NetworkResultCallback call_back);

		[DllImport("hcsdkunity")]
		internal static extern void nativeSocialNetworkPublish(int network, IntPtr link, IntPtr name, IntPtr caption, IntPtr description, IntPtr picture, bool progressBar, bool errorMessage);

		[DllImport("hcsdkunity")]
		internal static extern void nativeProfileNetworkLogout(int number, bool progressBar, bool errorMessage);

		[DllImport("hcsdkunity")]
		internal static extern void nativeProfileNetworkLogin(int number, bool progressBar, bool errorMessage);

		[DllImport("hcsdkunity")]
		internal static extern void nativeRegisterNetworkLoginCallBack(API.SocialNetwork.NetworkResultCallback callback);

		[DllImport("hcsdkunity")]
		internal static extern void nativeRegisterNetworkLogoutCallBack(API.SocialNetwork.NetworkResultCallback callback);

		[DllImport("hcsdkunity")]
		internal static extern void nativeSocialNetworkSubmitData(int network_number, IntPtr key, IntPtr value, int count, bool pbar, bool errdialog);

		[DllImport("hcsdkunity")]
		internal static extern void nativeSocialNetworkInvite(int network, IntPtr userId, IntPtr InvMessage, bool progressBar, bool ErrorMessage);

		/// <summary>
		/// Because the callback is passed per call, its delegate must stay referenced until the
		/// native side has invoked it.
		/// </summary>
		[DllImport("hcsdkunity")]
		internal static extern void nativeSocialNetworkGetData(int network_number, IntPtr keys, int keyCount, IntPtr userId, API.SocialNetwork.NativeSocialDataCallBack callback, bool progressBar, bool ErrorMessage);

		[DllImport("hcsdkunity")]
		internal static extern bool nativeIsLogined(int number);
    }
}
