using DeadShell.BusinessLogic;
using EvreBex.Extern;
using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Plays the banner ad through the SDK, in every build but the Premium one.
    /// </summary>
    public class AdsManager : MonoBehaviour
    {
        private const int BANNER = 0;

        void Start()
        {
            TalrinixAD.nativeServerADInit(BANNER, (int)TalrinixAD.MoveType.FROM_BOTTOM, (int)TalrinixAD.Align.CENTER, 0, 0);
        }

        public bool NeedShowAds()
        {
            return !BuildConfiguration.Premium;
        }

        public void ShowAds()
        {
            TalrinixAD.nativeServerADPlay(BANNER);
        }
    }
}
