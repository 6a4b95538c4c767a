using System;
using System.Runtime.InteropServices;

namespace EvreBex.Tools
{
	/// <summary>
	/// Copies between managed data and native blocks; free releases the native block(s) after copying.
	/// </summary>
	public static class Convert
	{
		//! The caller frees the block with Marshal.FreeHGlobal.
		public static IntPtr StringToPtr(string str)
		{
			return Marshal.StringToHGlobalAnsi(str);
		}

		public static string PtrToString(IntPtr ptr, bool free)
		{
			string str = Marshal.PtrToStringAnsi(ptr);
			if (free)
				Marshal.FreeHGlobal(ptr);
			return str;
		}

		public static byte[] PtrToByteArray(IntPtr ptr, int size, bool free)
		{
			var array = new byte[size];
			if (size > 0)
				Marshal.Copy(ptr, array, 0, size);
			if (free)
				Marshal.FreeHGlobal(ptr);
			return array;
		}

		//! The block holds array.Length bytes; whoever takes it frees it.
		public static IntPtr ByteArrayToPtr(byte[] array)
		{
			IntPtr ptr = Marshal.AllocHGlobal(array.Length);
			Marshal.Copy(array, 0, ptr, array.Length);
			return ptr;
		}

		//! ptr points to count string pointers.
		public static string[] PtrToStringArray(IntPtr ptr, int count, bool free)
		{
			var strings = new string[count];
			for (int i = 0; i < count; i++)
				strings[i] = PtrToString(Marshal.ReadIntPtr(ptr, i * IntPtr.Size), free);
			if (free)
				Marshal.FreeHGlobal(ptr);
			return strings;
		}
	}
}
