/*
 * Binds the native profile store: creating, renaming, listing, activating and deleting local
 * profiles by name or index, and registering callbacks for local and server load and save, server
 * results, a server-save-exists check and friend lists. Names travel as raw IntPtr values, so the
 * caller marshals strings in and converts returned pointers out. The registration functions hand
 * delegates to native code, which then holds only a function pointer to them.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
    class Profile
    {
		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileNewProfile(IntPtr name);

		[DllImport("hcsdkunity")]
        internal static extern bool nativeProfileRenameActiveProfile(IntPtr new_name);

		[DllImport("hcsdkunity")]
        internal static extern bool nativeProfileNameExists(IntPtr name);

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileGetProfileQty();

		[DllImport("hcsdkunity")]
        internal static extern IntPtr nativeProfileGetNameByIndex(int index);

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileGetIndexByName(IntPtr name);

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileGetActiveProfileIndex();

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileDeleteActiveProfile();

		[DllImport("hcsdkunity")]
        internal static extern bool nativeProfileActivateProfile(int index);

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileActivatePrev();

		[DllImport("hcsdkunity")]
        internal static extern int nativeProfileActivateNext();

		/// <summary>
		/// The delegate must stay referenced from managed code for as long as the native side may
		/// call it, or the garbage collector can reclaim it.
		/// </summary>
		[DllImport("hcsdkunity")]
        internal static extern void nativeProfileRegisterLoadCallback(API.Profile.LoadInternalDelegate cb);
	
		[DllImport("hcsdkunity")]
        internal static extern void nativeProfileRegisterSaveCallback(API.Profile.SaveInternalDelegate cb);

		/// <summary>
		/// Takes the same delegate type as the local load callback.
		/// </summary>
		[DllImport("hcsdkunity")]
        internal static extern void nativeProfieRegisterLoadFromServerCallback(API.Profile.LoadInternalDelegate cb);

		[DllImport("hcsdkunity")]
		internal static extern void nativeRegisterSaveToServerCB(API.Profile.SaveInternalDelegate cb);

		[DllImport("hcsdkunity")]
        internal static extern void nativeActiveProfileGetInfo(int number);

        [DllImport("hcsdkunity")]
		internal static extern void nativeRegisterFriendListCallBack(API.SocialNetwork.FriendListCallback callback);

		[DllImport("hcsdkunity")]
		internal static extern void nativeSetSaveToServerResult(API.Profile.ResultDelegate cb);

		[DllImport("hcsdkunity")]
		internal static extern void nativeSetLoadFromServerResult(API.Profile.ResultDelegate cb);

		[DllImport("hcsdkunity")]
		internal static extern void nativeSetServerSaveExistsCB(API.Profile.BoolParamDelegate callback);

    }
}
