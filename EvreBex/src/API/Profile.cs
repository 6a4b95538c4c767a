using System;

using System.Runtime.InteropServices;

using EvreBex.Extern;

using UnityEngine;



using EvreBex.Tools;

using Convert = EvreBex.Tools.Convert;
using ProfileExtern = EvreBex.Extern.Profile;



namespace EvreBex.API
{
    //! Per-user profile functionality & control
    /*!
    This API wrapper class provides per-user profile functionality.
    */
    public static class Profile
    {
        private const string LOGGER_PREFIX = "[TalriNix.SDK.ProfileManager] ";

		//----------------------------------------------------Load/Save delegates----------------------------------------------------

		public delegate void LoadDelegate(byte[] data);
		/**< //!< load data delegate*/
		public delegate byte[] SaveDelegate();
		/**< //!< save data delegate*/

		private static LoadDelegate on_load   = null;
		private static SaveDelegate on_save   = null;
		private static LoadDelegate on_server_load = null;
		private static SaveDelegate on_server_save = null;
		private static ResultDelegate serverload_result = null;
		private static ResultDelegate serversave_result = null;
		private static BoolParamDelegate serversave_exist = null;

		//! Sets the handler that gets the saved data of the profile that becomes active.
		public static void SetLoadCallback(LoadDelegate cb)
		{
			on_load = cb;
		}

		//! Sets the handler that gives the data to keep for the profile being left.
		public static void SetSaveCallback(SaveDelegate cb)
		{
			on_save = cb;
		}


	    internal static void ProfileRegisterFriendListCallBack(SocialNetwork.FriendListCallback callback)
	    {
		    if (!Native.Available())
			    return;

		    ProfileExtern.nativeRegisterFriendListCallBack(callback);
	    }

		//----------------------------------------------Load/Save external

		internal delegate void LoadInternalDelegate(IntPtr ptr, int size);

		internal static  void SetInternalLoadCB()
		{
			if (!Native.Available())
				return;

			ProfileExtern.nativeProfileRegisterLoadCallback(LoadCallback);
		}

		[AOT.MonoPInvokeCallback(typeof(LoadInternalDelegate))]
		internal static void LoadCallback(IntPtr ptr, int size)
		{
			// The native buffer is copied into a managed array before the handler runs, and the
			// copy happens even when no handler is set.
			var array = Convert.PtrToByteArray(ptr, size, true);
			Debug.Log("[UNITY] load callback");
			if (on_load != null)
				on_load(array);
		}
		internal delegate IntPtr SaveInternalDelegate();

		/// <summary>
		/// Sequential layout keeps the pointer first and the int second, so native code can read
		/// the block in declared order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SaveData
		{
			public IntPtr array;
			public int size;
		}

		internal static void SetInternalSaveCB()
		{
			Debug.Log("ProfileRegisterSaveCallback");
			if (!Native.Available())
				return;

			ProfileExtern.nativeProfileRegisterSaveCallback(SaveCallback);
		}

		/// <summary>
		/// Attribute lets native code call this static method under AOT compilation, where
		/// delegates cannot be compiled at run time. The other callback attributes in these files
		/// serve the same purpose.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(SaveInternalDelegate))]
		internal static IntPtr SaveCallback()
		{
			Debug.Log("[UNITY] save callback");
			if (on_save == null)
				return IntPtr.Zero;

			// The handler must return a non-null array, because array.Length is read right after.
			var array = on_save();
			SaveData data;
			data.array = Convert.ByteArrayToPtr(array);
			data.size = array.Length;
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(data));
			// fDeleteOld is false because ptr is freshly allocated and holds no earlier structure
			// to release.
			Marshal.StructureToPtr(data, ptr, false);
			return ptr;
		}

		//----------------------------------------------Load/Save server
		internal static void SetInternalLoadFromServerCB()
		{
			if (!Native.Available())
				return;

			ProfileExtern.nativeProfieRegisterLoadFromServerCallback(LoadFromServerCallback);
		}
		
		internal static void SetInternalSaveToServerCB()
		{
			if (!Native.Available())
				return;

			ProfileExtern.nativeRegisterSaveToServerCB(SaveToServerCallback);
		}
		[AOT.MonoPInvokeCallback(typeof(LoadInternalDelegate))]
		internal static void LoadFromServerCallback(IntPtr ptr, int size)
		{
			var array = Convert.PtrToByteArray(ptr, size, true);
			Debug.Log("[UNITY] load callback");
			if (on_server_load != null)
				on_server_load(array);
		}

		/// <summary>
		/// Same layout and ownership as SaveCallback, but it reads from on_server_save.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(SaveInternalDelegate))]
		internal static IntPtr SaveToServerCallback()
		{
			Debug.Log("[UNITY] save callback");
			if (on_server_save == null)
				return IntPtr.Zero;

			var array = on_server_save();
			SaveData data;
			data.array = Convert.ByteArrayToPtr(array);
			data.size = array.Length;
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(data));
			Marshal.StructureToPtr(data, ptr, false);
			return ptr;
		}

		//Is server save exists callback

		public delegate void BoolParamDelegate(bool flag);

		internal static void SetInternalServerSaveExistsCB()
		{
			ProfileExtern.nativeSetServerSaveExistsCB(InternalSaveExistsCB);
		}

		[AOT.MonoPInvokeCallback(typeof(BoolParamDelegate))]
		internal static void InternalSaveExistsCB(bool result)
		{
			if (serversave_exist != null)
				serversave_exist(result);
		}


		internal delegate void ResultDelegate(int result);

		/// <summary>
		/// Result codes from the native side are passed to the handlers unchanged. A null handler
		/// drops them.
		/// </summary>
		internal static void SetServerSaveDataExchangeCBs()
		{
			ProfileExtern.nativeSetSaveToServerResult(internalSaveToServerResultCB);
			ProfileExtern.nativeSetLoadFromServerResult(internalLoadFromServerResultCB);
		}

		[AOT.MonoPInvokeCallback(typeof(ResultDelegate))]
		internal static void internalSaveToServerResultCB(int result)
		{
			if (serversave_result != null)
				serversave_result(result);
		}

		[AOT.MonoPInvokeCallback(typeof(ResultDelegate))]
		internal static void internalLoadFromServerResultCB(int result)
		{
			if (serverload_result != null)
				serverload_result(result);
		}

		//----------------------------------------------------Profiles----------------------------------------------------

		/// Creates an empty profile
		public static int Create()
        {
	        return Create(null);
        }

		//! Create is used to create a new player.
		/*!
			\param name : Player name. Default name will be used if null specified.
			\returns integer indicating status of the operation. 0 for success and negative numbers for unsuccessful result: -1 for not enough space in local storage, -2 for not initialized Native.Available(). -3 Core Not Initialized
		*/
		public static int Create(string name)
        {
            // Native availability is checked before Core, so -2 takes precedence over -3 when both
            // fail.
            if (Native.Available() == false)
                return -2;
            else if (Core.Initialized() == false)
            {
                Debug.LogError(LOGGER_PREFIX + "createProfile : is need to init Core RENSAFEN before.");
                return -3;
            }

            // Null and empty names both fall back to the default name.
            if (string.IsNullOrEmpty(name))
            {
                name = "defaultUnityName";
            }

            IntPtr ptr = Convert.StringToPtr(name);

            int result = ProfileExtern.nativeProfileNewProfile(ptr);

            // The string buffer is freed as soon as the native call returns, so it is valid only
            // for the length of that call.
            Marshal.FreeHGlobal(ptr);

            return result;
        }

		//! Used to request the server for information about active player profile
		/*!
			\param network_number : Indicates the social network it should perform connection on (0 = GameCenter, 1 = Facebook, 2 = Google Play).
		*/

		public static void GetActiveProfileInfo(SocialNetwork.SocialNetworkProfiler network_number)
        {
            if (Native.Available() == false)
                return;

			ProfileExtern.nativeActiveProfileGetInfo((int)network_number);
        }

		//! Used to check if the player is already registered
		/*!
			\param name : A player name to look up. Local player will be checked if null is specified.
            \nWarning! It's case sensitive.
			\returns true if the player is registered and false otherwise.
		*/
		public static bool ProfileNameExists(string name)
        {
            // A false return cannot be told apart from "not registered" when native or Core is
            // unavailable.
            if (Native.Available() == false)
                return false;
            else if (Core.Initialized() == false)
            {
                Debug.LogWarning(LOGGER_PREFIX + "profileNameExists : is need to init Core RENSAFEN before.");
                return false;
            }

            IntPtr ptr = Convert.StringToPtr(name);

            bool result = ProfileExtern.nativeProfileNameExists(ptr);

            Marshal.FreeHGlobal(ptr);

            return result;
        }

		//! Used to set a player profile for the device
		/*!
			\param index : The profile index. Passed index must be less than amount of local profiles. See Profile.GetQuantity().
			\returns true if the profile is successfully activated and false otherwise.
		*/
	    public static bool Activate(int index)
        {
            if (Native.Available())
                return ProfileExtern.nativeProfileActivateProfile(index);
			else
			    return false;
        }

		//! Used to get a player profile index in local profiles list
		/*!
			\param name : The profile name. Name is case sensitive.
			\returns zero based index of the player or negative value in case of an error.
		*/
		public static int GetProfileIndexByName(string name)
        {
            // Uses -2 for a missing native library, the same code as Create, but Core is not
            // checked here.
            if (Native.Available() == false)
                return -2;

            IntPtr ptr = Convert.StringToPtr(name);

            int result = ProfileExtern.nativeProfileGetIndexByName(ptr);

            Marshal.FreeHGlobal(ptr);

            return result;
        }

		//! Gets a name of the player by index
		/*!
			\param index : Player index.
            Passed index must be less than amount of local profiles. See Profile.GetQuantity().
			\returns a player or empty string in case index out of bounds or other error.
		*/
		public static string ProfileGetNameByIndex(int index)
        {
            if (Native.Available() == false)
                return "";

            return Convert.PtrToString(ProfileExtern.nativeProfileGetNameByIndex(index), true);
        }

		//! Renames the currently activated player
		public static bool ProfileRenameActiveProfile(string new_name)
        {
            if (Native.Available() == false)
                return false;

            IntPtr ptr = Convert.StringToPtr(new_name);

            bool result = ProfileExtern.nativeProfileRenameActiveProfile(ptr);

            Marshal.FreeHGlobal(ptr);

            return result;
        }

		//! Used to activate a player profile before current player
		/*!
			\returns Zero based index of activated profile or negative value in case of an error.
		*/
	    public static int ActivatePrev()
        {
            // -1 is returned without the native library, the same value the native side uses for
            // errors.
            if (Native.Available())
                return ProfileExtern.nativeProfileActivatePrev();
			else
			    return -1;
        }

		//! Used to activate a player profile after current player
		/*!
			\returns Zero based index of activated profile or negative value in case of an error.
		*/
	    public static int ActivateNext()
        {
            if (Native.Available())
                return ProfileExtern.nativeProfileActivateNext();
			else
			    return -1;
        }

		//! Used to get number of local profiles
		/*!
			\returns Number of profiles or negative value in case of an error.
		*/
        public static int GetQuantity()
        {
            if (Native.Available())
                return ProfileExtern.nativeProfileGetProfileQty();
			else
			    return -1;
        }

		//! Used to get currently activated profile index
		/*!
			\returns Zero based index of active profile or negative value in case of an error.
		*/
	    public static int GetActiveProfileIndex()
        {
            if (Native.Available())
                return ProfileExtern.nativeProfileGetActiveProfileIndex();
			else
			    return -1;
        }

		//! Deletes current player
		/*!
			\returns Zero-based index of a new current profile. Returns -1 when no profiles is left.
        */
	    public static int Delete()
        {
            // -1 without the native library matches the "no profiles left" result.
            if (Native.Available())
                return ProfileExtern.nativeProfileDeleteActiveProfile();
			else
			    return -1;
        }


    }
}
