using System.Runtime.InteropServices;

using EvreBex.Tools;
using EvreBex.Extern;

using System;

using Convert = EvreBex.Tools.Convert;

namespace EvreBex.API
{
    //! Implements submitting and receiving user scores
    public static class Scores
    {
        public delegate void SubmitScoreCallBack(int result, int global, int month, int week);
		public delegate void GetScoresCallBack (int result, Score[] scores);

        public struct Score
        {
            /// <summary>
            /// Position comes from the native positions array, not from the array index.
            /// </summary>
            public int Position;      // index in "Best Players" list
            public string Name;         // le nom
            public string Points;       // les points
            public bool User;           // si c'est le joueur qui possède ces points
        };

        private static GetScoresCallBack on_get_scores = null;
        private static SubmitScoreCallBack on_submit_scores = null;

        /// <summary>
        /// positions holds count ints, while names and scores hold count strings. own is the row
        /// index of the local player, or -1 when absent.
        /// </summary>
        internal delegate void GetScoresInternalCallBack(int result, IntPtr positions, IntPtr names, IntPtr scores, int count, int own);

        /// <summary>
        /// The public SubmitScoreCallBack type doubles as the native callback signature, so its
        /// parameter list must match the native side.
        /// </summary>
        internal static void RegisterInternalSubmitScoreCallBack(SubmitScoreCallBack cb)
        {
            if (Native.Available())
                ScoresExtern.nativeRegisterSubmitScoreCallBack(cb);
        }

        internal static void RegisterInternalGetScoresCallBack(GetScoresInternalCallBack cb)
        {
            if (Native.Available())
                ScoresExtern.nativeRegisterOnGetScoresCallBack(cb);
        }

        [AOT.MonoPInvokeCallback(typeof(SubmitScoreCallBack))]
        internal static void InternalSubmitScoreCallBack(int result, int global, int month, int week)
        {
            if (on_submit_scores == null)
                UnityEngine.Debug.LogError("SubmitScoreCallBack in null");
            else
                on_submit_scores(result, global, month, week);
        }

        [AOT.MonoPInvokeCallback(typeof(GetScoresInternalCallBack))]
        internal static void InternalGetScoresCallBack(int result, IntPtr positions, IntPtr names, IntPtr scores, int count, int own)
        {
            UnityEngine.Debug.Log("InternalGetScoresCallBack challed");
            if (on_get_scores == null)
                UnityEngine.Debug.LogError("GetScoresCallBack is null");
            else if (count == 0)
            {
                UnityEngine.Debug.LogError("GetScores return 0 records");
                // With zero rows the handler receives null rather than an empty array.
                on_get_scores(result, null);
            }
            else
            {
                int[] locPositions = new int[count];

                string[] names_array = Convert.PtrToStringArray(names, count, true);
                string[] scores_array = Convert.PtrToStringArray(scores, count, true);

                Score[] scoresArray = new Score[count];

                // Copies count ints from native memory, so the positions buffer must hold at least
                // count values.
                Marshal.Copy(positions, locPositions, 0, count);

                for (int i = 0; i < count; i++)
                {
                    scoresArray[i].Name = names_array[i];
                    scoresArray[i].Position = locPositions[i];
                    scoresArray[i].Points = scores_array[i];
                    scoresArray[i].User = false;
                }

                // own must be below count, or this write throws IndexOutOfRangeException.
                if (own > -1)
                    scoresArray[own].User = true;

                on_get_scores(result, scoresArray);
            }
        }

        //!Registers a callback for receiving scores results
        /*!
            \param cb : Callback function.
        */
        public static void RegisterGetScoresCallBack(GetScoresCallBack cb)
        {
            // Only stores the handler; it does not register InternalGetScoresCallBack with native
            // code.
            on_get_scores = cb;
        }

        //!Registers a callback for receiving the rank after submitting
        public static void RegisterSubmitScoreCallBack(SubmitScoreCallBack cb)
        {
            on_submit_scores = cb;
        }

        //!Submits a player's score to the server
        /*!
            \param tableid : Leaderboard number
            \param score   : Player's score
            \param network : Social network to use for submitting(in case user connects to it)
            \param progressBar : Should RENSAFEN show progress bar during submitting?
            \param errorMessage : Should RENSAFEN show error messages if any occur during submitting?
        */
        public static void SubmitScores(int tableid, int score, SocialNetwork.SocialNetworkProfiler network, bool progressBar, bool errorMessage)
        {
            if (Native.Available())
                ScoresExtern.nativeSubmitScores(tableid, score, (int)network, progressBar, errorMessage);
        }

        //!Requests scores from server
		/*!			
			\param tableId : leaderboard number
			\param network : social network to use for submitting(in case user connects to it)
			\param topOffset : offset to "Best Players" list
			\param topCount : number of scores from "Best Players" list to receive
			\param aboveCount : number of scores above player to receive
			\param belowCount : number of scores below player to receive
			\param progressBar : should RENSAFEN show progress bar during receiving?
            \param errorMessage : should RENSAFEN show error messages if any occur during receiving?
		*/
        public static void GetScores(int tableId, SocialNetwork.SocialNetworkProfiler network, int topOffset, int topCount, int aboveCount, int belowCount, bool progressBar, bool errorMessage)
        {
            if (Native.Available())
                ScoresExtern.nativeGetScores(tableId, (int)network, topOffset, topCount, aboveCount, belowCount, progressBar, errorMessage);
        }

    }

}
