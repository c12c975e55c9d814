// Stand-in for Unity's ad service (UnityEngine.Advertisements), which is not rebuilt: it only
// prints each ad placement that is shown.
using System;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static void Show (string placementId) => Console.WriteLine ("ad: " + placementId);
	}
}
