/*
 * Internal pass-through between ServerArticles and the native library. Each method calls its
 * ArticlesExtern counterpart with the same channel and arguments, and returns the native result
 * unchanged, with no checks, state or conversion. What happens on an unknown channel or before
 * Core.Init is therefore decided entirely by the native side.
 */
using EvreBex.Extern;

namespace EvreBex.Forwarding
{
	/// <summary>
	/// Forwards ServerArticles' calls to the native library.
	/// </summary>
	static class Articles
	{
		internal static void ServerArticlesInit(int channel, API.ServerArticles.ServerArticlesInitCallBack callback)
		{
			ArticlesExtern.nativeServerArticlesInit(channel, callback);
		}

		internal static void ServerArticlesShowButton(int channel, int x, int y, int anchor)
		{
			ArticlesExtern.nativeServerArticlesShowButton(channel, x, y, anchor);
		}

		internal static void ServerArticlesHideButton(int channel)
		{
			ArticlesExtern.nativeServerArticlesHideButton(channel);
		}

		internal static int ServerArticlesGetQuantity(int channel, bool total)
		{
			return ArticlesExtern.nativeServerArticlesGetArticlesQty(channel, total);
		}

		internal static void ServerArticleShow(int channel)
		{
			ArticlesExtern.nativeServerArticlesShow(channel);
		}

		internal static void ServerArticleHide(int channel)
		{
			ArticlesExtern.nativeServerArticlesHide(channel);
		}

		internal static bool IsArticlesShown(int channel)
		{
			return ArticlesExtern.nativeServerArticlesIsShown(channel);
		}

		internal static bool ServerArticlesIsSupported(int channel)
		{
			return ArticlesExtern.nativeServerArticlesIsSupported(channel);
		}
	}
}
