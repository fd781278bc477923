// Stand-in for the ad service: no ad network is reached. No video is ever ready and a video fails, unless a
// test's own call says otherwise.
using System;
using Advertising.Enums;
using UnityEngine;

namespace DefaultNamespace
{
    public class AdvertiseShow
    {
        private bool _videoReady;
        private bool _noInternet;
        private Result _videoResult = Result.Failed;

        public bool IsVideoReady()
        {
            return _videoReady;
        }

        public bool NoInternet()
        {
            return _noInternet;
        }

        public void ShowVideo(string placement, Action<Result> onComplete)
        {
            Debug.Log("Video " + placement + ": " + _videoResult);
            onComplete(_videoResult);
        }

        /// <summary>
        /// For tests only.
        /// </summary>
        public void SetForTest(bool videoReady, Result videoResult, bool noInternet)
        {
            _videoReady = videoReady;
            _videoResult = videoResult;
            _noInternet = noInternet;
        }
    }
}

namespace Advertising.Enums
{
    public enum Result
    {
        Success,
        Failed
    }
}
