using System;
using System.Runtime.InteropServices;
using EvreBex.Extern;
using Convert = EvreBex.Tools.Convert;

namespace EvreBex.API
{
	//! Starts the SDK
	public static class Core
	{
		private static bool initialized = false;

		//! Initializes the native SDK and registers its internal callbacks.
		/*!
			\returns nativeInit's result (0 for success), -2 without the native library.
		*/
		public static int Init(int width, int height, string locales, bool separate_files, int achievements_count, int rms_protocol, int x_key, bool noGUI)
		{
			if (!Native.Available())
				return -2;

			IntPtr ptr = Convert.StringToPtr(locales);
			int result = CoreExtern.nativeInit(width, height, ptr, separate_files, achievements_count, rms_protocol, x_key, noGUI);
			Marshal.FreeHGlobal(ptr);
			if (result != 0)
				return result;

			initialized = true;
			// The callbacks are static method groups, which the compiler (C# 11 and later) caches in
			// static fields, so the delegates the native side keeps are never collected.
			Profile.SetInternalLoadCB();
			Profile.SetInternalSaveCB();
			Profile.SetInternalLoadFromServerCB();
			Profile.SetInternalSaveToServerCB();
			Profile.SetInternalServerSaveExistsCB();
			Profile.SetServerSaveDataExchangeCBs();
			Promo.SetBonusesCB(Promo.InternalBonusersCB);
			Scores.RegisterInternalSubmitScoreCallBack(Scores.InternalSubmitScoreCallBack);
			Scores.RegisterInternalGetScoresCallBack(Scores.InternalGetScoresCallBack);
			return 0;
		}

		public static bool Initialized()
		{
			return initialized;
		}
	}
}
