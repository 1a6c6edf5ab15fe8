/*
 * Keeps per-platform application and ad-unit ID strings set in the inspector, survives scene
 * loads, and relays app pause and resume to the AMRSDK lifecycle calls.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using AMR;

namespace Assets.Core.AdService.Views {
	public class AdMostView: MonoBehaviour {
		[Header("Android")]
		public string AndroidApplicationId;
		public string AndroidBannerId;
		public string AndroidInterstitialId;
		public string AndroidRewardedVideoId;

		[Header("iOS")]
		public string IOSApplicationId;
		public string IOSBannerId;
		public string IOSInterstitialId;
		public string IOSRewardedVideoId;

		[UsedImplicitly]
		private void Start() {
			DontDestroyOnLoad(gameObject);
		}

		[UsedImplicitly]
		private void OnApplicationPause(bool paused) {
			// Pause runs onPause then onStop, and resume runs onStart then onResume; SDK
			// exceptions are swallowed here.
			try {
				if (paused) {
					AMRSDK.onPause();
					AMRSDK.onStop();
				} else {
					AMRSDK.onStart();
					AMRSDK.onResume();
				}
			} catch(Exception) { }
		}
	}
}
