/*
 * Declares the native hcsdkunity entry points for a per-channel articles feature: setup with a
 * callback, showing or hiding a button and the articles view, and queries for visibility, article
 * count and support. Every call takes a channel_index that selects the channel it acts on.
 */
using System.Runtime.InteropServices;
using AOT;

namespace EvreBex.Extern
{
    class ArticlesExtern
    {
        /// <summary>
        /// The callback is marshaled to a native function pointer, so the caller must keep the
        /// delegate referenced for as long as native code may invoke it.
        /// </summary>
        [DllImport("hcsdkunity")]
        internal static extern void nativeServerArticlesInit(int channel_index, API.ServerArticles.ServerArticlesInitCallBack callback);

        [DllImport("hcsdkunity")]
        internal static extern void nativeServerArticlesShowButton(int channel_index, int x, int y, int anchor);

        [DllImport("hcsdkunity")]
        internal static extern void nativeServerArticlesHideButton(int channel_index);

        [DllImport("hcsdkunity")]
        internal static extern void nativeServerArticlesHide(int channel_index);

        [DllImport("hcsdkunity")]
        internal static extern void nativeServerArticlesShow(int channel_index);

        [DllImport("hcsdkunity")]
        internal static extern bool nativeServerArticlesIsShown(int channel_index);

        [DllImport("hcsdkunity")]
        internal static extern int nativeServerArticlesGetArticlesQty(int channel_index, bool flag);

        [DllImport("hcsdkunity")]
        internal static extern bool nativeServerArticlesIsSupported(int channel_index);
    }
}
