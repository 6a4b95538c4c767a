using System;
using System.Collections.Generic;
using EvreBex.Extern;
using EvreBex.Tools;
using Convert = EvreBex.Tools.Convert;


namespace EvreBex.API
{
    //! Used to work with promotional services
	public static class Promo
    {
		/// <summary>
		/// When this is null, InternalBonusersCB logs an error and discards the bonuses.
		/// </summary>
		private static BonusesDelegate bonusesCB = null;
		//! Sets the callback for receiving information about promotionals
		/*! Works together with CheckBonuses method. Callback receivs information about all bonuses for current application*/
		public static void SetBonusesCallback(BonusesDelegate bd)
	    {
			bonusesCB = bd;
		}

		internal delegate void internalBonusesDelegate(IntPtr Keys,IntPtr values,int count);

        [AOT.MonoPInvokeCallback(typeof(internalBonusesDelegate))]
		internal static void InternalBonusersCB(IntPtr keys, IntPtr values, int count)
        {
            UnityEngine.Debug.Log("Managed InternalBonusersCB. count = " + count);
			if (bonusesCB != null) {
				var bonuses = new Dictionary<string, string> ();
				var key_strings = Convert.PtrToStringArray (keys, count, true);
				var values_strings = Convert.PtrToStringArray (values, count, true);
				for (int i = 0; i < count; i++)
					bonuses.Add (key_strings [i], values_strings [i]);

				bonusesCB (bonuses);
			} else {
				UnityEngine.Debug.LogError ("BonusesDelegate was not set!");
			}
        }

		public delegate void BonusesDelegate(Dictionary<string,string> bonuses);
		//! Checks if bonuses is supported in the current application
		/*! Application must has BONUSES on the server to use this method*/
		public static bool IsBonusesSupported ()
		{
			return BonusesExtern.nativeIsBonusesSupported();
		}
		//! Sets the internal callback on native side
		/*! Reference method for both SetBonusesCallback and CheckBonuses*/
		internal static void SetBonusesCB (internalBonusesDelegate del)
		{
			BonusesExtern.nativeSetBonusesCB (del);
		}
		//! Checks the bonuses across the device
		/*! Application must has BONUSES on the server to use this method*/
		public static void CheckBonuses (int num)
		{
			// Results arrive through the callback passed to SetBonusesCB, not through a return
			// value.
			BonusesExtern.nativeCheckBonuses (num);
		}
    	
		//! Shows a promocode input form, where user can enter promocode.
		/*! Form will appear only if application supports promocodes*/
	    public static void ShowPromocodeForm()
	    {
		    PromocodesExtern.NativeShowPromocodeForm();
	    }

    }
}
