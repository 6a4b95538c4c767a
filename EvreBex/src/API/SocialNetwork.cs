/*
 * Numbers the three networks explicitly and declares internal native callback shapes for friend
 * names, a network's result and key-value data.
 */
using System;

namespace EvreBex.API
{
	public static class SocialNetwork
	{
		public enum SocialNetworkProfiler
		{
			GameCenter = 0,
			Facebook = 1,
			GooglePlay = 2
		}

		internal delegate void FriendListCallback(IntPtr names, int count);
		internal delegate void NetworkResultCallback(int network, int result);
		internal delegate void NativeSocialDataCallBack(IntPtr keys, IntPtr values, int count);
	}
}
