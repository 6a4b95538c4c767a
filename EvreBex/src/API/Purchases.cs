using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using EvreBex.Extern;
using UnityEngine;



namespace EvreBex.API
{
    public static class Purchases
    {
		/// <summary>
		/// Numeric values must match the native state codes, because InternalPurchaseDelegate casts
		/// the raw int straight to this enum.
		/// </summary>
		public enum PurchaseStates : int
		{
		    PURCHASE_STATE_PURCHASED = 0,			/**< Purchase was done successfully. */
		    PURCHASE_STATE_CANCELED = 1,			/**< Purchase was canceled by player. */
		    PURCHASE_STATE_PURCHASING = 2,			/**< Purchase was started, but not finished yet. /*DEPRECATED/*/
		    PURCHASE_STATE_REFUNDED = 3,			/**< User requested for refund and it was accepted. /*DEPRECATED/*/
		    PURCHASE_STATE_WAITING = 4				/**< Purchase state has changed, but it was not processed then. It will be processed later, and HooksTransactionEnded() will be invoked. */
		}

		//Used to get info about purchase states
		public delegate void PurchaseDelegate(int priduct, PurchaseStates state, Dictionary<string, string> dict);

		/// <summary> 
		/// Restore completed In-App Purchases that were previously completed by a different computer from the same online account. For example, restore In-App Purchases for non-consumable items, provided that the user redowloads the app using an account other than the one that was originally used to make the purchases... Restore Transactions is not the same as "Restore Purchases". Restore transactions is generaly used with non-consumable items. Restore purchase is more used as general button on screen.
        /// </summary>
		///<param name="show_window">
        /// Display a dialog asking the user for Restore Transactions confirmation. On Android this has no effect (Android system will show a popup window always).
        /// </param>
        public static void RestoreTransactions(bool show_window)
        {
            if (Native.Available())
                PurshaseExtern.nativeRestoreTransactions(show_window);
        }

        internal delegate void PurchaseStateInternalDelegate(int priduct, int state, IntPtr keys, IntPtr Values, int count);

        internal static void ProfileRegisterPurchaseCallback(PurchaseStateInternalDelegate cb)
        {
            if (Native.Available())
                PurshaseExtern.nativeProfileRegisterPurchaseStateChangedCallback(cb);
        }

        //First parameter - priduct id.
        //Second parameter - dictionary with parameters where as key is parameter name, and value is parameter value.
        //This parameters can be used to determine place from where was the purchase done.
       	internal static bool ProfilePurchaseProduct(int product, Dictionary<string, string> AdditionalData = null)
        {
            Debug.Log("profilePurchaseProduct");
            //Convert dictionary to separate strings
            if (Native.Available())
            {
	            // Keys and values become separate arrays of ANSI strings. Both are filled in the
	            // same loop, so index i of one always pairs with index i of the other.
	            if (AdditionalData != null)
	            {
		            IntPtr[] convertedKeysArray = new IntPtr[AdditionalData.Count];
		            GCHandle keysPinned;
		            IntPtr[] convertedValsArray = new IntPtr[AdditionalData.Count];
		            GCHandle valsPinned;
		            int count = 0;
		            foreach (var pair in AdditionalData)
		            {
			            convertedKeysArray[count] = Marshal.StringToHGlobalAnsi(pair.Key);
			            convertedValsArray[count] = Marshal.StringToHGlobalAnsi(pair.Value);
			            count++;
		            }

		            // Pinning the pointer arrays lets native code receive their addresses as
		            // char** for the length of the call.
		            keysPinned = GCHandle.Alloc(convertedKeysArray, GCHandleType.Pinned);
		            valsPinned = GCHandle.Alloc(convertedValsArray, GCHandleType.Pinned);
		            var result = PurshaseExtern.nativeProfilePurchaseProduct(product, keysPinned.AddrOfPinnedObject(), valsPinned.AddrOfPinnedObject(),
			            AdditionalData.Count);
		            // Pins and strings are released only after the native call returns, so native
		            // code may use them only during that call.
		            keysPinned.Free();
		            valsPinned.Free();
		            for (int i = 0; i < count; i++)
		              Marshal.FreeHGlobal(convertedKeysArray[i]);
		            for (int i = 0; i < count; i++)
			            Marshal.FreeHGlobal(convertedValsArray[i]);
		            return result;
	            }
	            else
		            return PurshaseExtern.nativeProfilePurchaseProduct(product, IntPtr.Zero, IntPtr.Zero, 0);
            }
            else
            	return false;
        }

        [AOT.MonoPInvokeCallback(typeof(PurchaseStateInternalDelegate))]
        private static void InternalPurchaseDelegate(int priduct, int state, IntPtr keys, IntPtr values, int count)
		{
			Debug.Log ("InternalPurchaseDelegate was challed!");
			Dictionary<string,string> dictionary;
			if (ExternalPurchaseCallBack != null) {
				// count only tells whether data exists; the number of pairs comes from the split.
				// For example, "`a`b" splits into "", "a", "b", giving two pairs.
				if (count != 0) {
					// Keys and values arrive as single '`'-joined strings. A '`' inside a key or
					// value would shift the pairing. valuesarray must have at least as many parts
					// as keysarray.
					string [] keysarray = Marshal.PtrToStringAnsi (keys).Split ('`');
					string [] valuesarray = Marshal.PtrToStringAnsi (values).Split ('`');
					dictionary = new Dictionary<string, string> ();

					//Skip first element, it's always an empty string
					for (int i = 1; i < keysarray.Length; i++)
						dictionary.Add (keysarray [i], valuesarray [i]);

					ExternalPurchaseCallBack (priduct, (PurchaseStates)state, dictionary);
				} else
					ExternalPurchaseCallBack (priduct, (PurchaseStates)state, null);
			} else
				Debug.LogError ("PurchaseStateDelegate in null!!! Is need to registerPurchaseCallback before!"); 
		}

		//Pass function that you want to use to get info about purchase states
		private static PurchaseDelegate ExternalPurchaseCallBack = null;
		/// <summary>
		/// The handler is stored first. Without the native library the internal callback is never
		/// registered, so the handler is never invoked.
		/// </summary>
		public static void RegisterPurchaseCallback(PurchaseDelegate cb)
		{
			Debug.Log ("registerPurchaseCallback");
			ExternalPurchaseCallBack = cb;
			if (Native.Available())
				ProfileRegisterPurchaseCallback (InternalPurchaseDelegate);
		}

		//First parameter - product id.
        //Second parameter - dictionary with parameters where as key is parameter name, and value is parameter value.
        //This parameters can be used to determine place from where was the purchase done.
		public static bool PurchaseProduct(int product, Dictionary<string,string> dict = null)
		{
            // ProfilePurchaseProduct repeats this check, so either one alone returns false without
            // the native library.
            if (Native.Available())
			    return ProfilePurchaseProduct (product, dict);
            else
				return false;
        }
    }
}
