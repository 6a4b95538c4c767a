/*
 * Binds score submission and retrieval for a table and network; both requests report back through
 * the callbacks registered with the two register functions, so those should be registered before
 * the requests are made.
 */
using System;
using System.Runtime.InteropServices;
using AOT;

namespace EvreBex.Extern
{
    class ScoresExtern
    {
		[DllImport("hcsdkunity")]
        internal static extern void nativeSubmitScores(Int32 tableid, Int32 score, Int32 network, bool progressBar, bool errorMessage);

		[DllImport("hcsdkunity")]
        internal static extern void nativeRegisterSubmitScoreCallBack(API.Scores.SubmitScoreCallBack cb);

		[DllImport("hcsdkunity")]
        internal static extern void nativeRegisterOnGetScoresCallBack(API.Scores.GetScoresInternalCallBack cb);

		/// <summary>
		/// The window arguments are passed through unchanged as Int32; how they combine is decided
		/// by the native side.
		/// </summary>
		[DllImport("hcsdkunity")]
        internal static extern void nativeGetScores(Int32 tableId, Int32 network, Int32 topOffset, Int32 topCount, Int32 aboveCount, Int32 belowCount, bool progressBar, bool errorMessage);
    }
}
