/*
 * Native ad banner control: a banner type is set up with a slide-in direction, an alignment and a
 * position, then played or stopped using the same type.
 */
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace EvreBex.Extern
{
	public class TalrinixAD
	{
		public enum MoveType
		{
			FROM_TOP 				= 0,
			FROM_BOTTOM				= 1,
			FROM_LEFT_TOP 			= 2,
			FROM_LEFT_BOTTOM		= 3,
			FROM_RIGHT_TOP			= 4,
			FROM_RIGHT_BOTTOM		= 5
		}

		public enum Align
		{
			LEFT	= 0, 
			RIGHT	= 1, 
			CENTER	= 2
		}

		/// <summary>
		/// move_type and align are plain ints, so MoveType and Align values need an explicit cast
		/// here.
		/// </summary>
		[DllImport("hcsdkunity")]
        internal static extern void nativeServerADInit(int BannerType, int move_type, int align, int x, int y);

		[DllImport("hcsdkunity")]
        internal static extern void nativeServerADPlay(int BannerType);

		[DllImport("hcsdkunity")]
        internal static extern void nativeServerADStop(int BannerType);
	}
}
