using UnityEngine;




public static class tk2dUITime
{
		static double lastRealTime = 0.0f;
		static float _deltaTime = 1.0f / 60.0f;
		public static float deltaTime {
				get
				{
						return _deltaTime;
				}
		}

		public static void Init ()
		{
				lastRealTime = Time.realtimeSinceStartup;
				_deltaTime = Time.maximumDeltaTime;
		}
		
		public static void Update ()
		{
				double timeNow = Time.realtimeSinceStartup;
				// When paused, real elapsed time is used, capped at 1/15 s.
				if (Time.timeScale < 0.001f) {
						// When resuming from pause or alt-tab, the realtime since
						// start might jump by a huge amount.
						_deltaTime = Mathf.Min (1.0f / 15.0f, (float)(timeNow - lastRealTime));
				} else {
						// Dividing by timeScale cancels slow motion: 0.008 s at scale 0.5 gives
						// 0.016 s.
						_deltaTime = Time.deltaTime / Time.timeScale;
				}
		
				lastRealTime = timeNow;
		}

		
}
