// Stand-in for the billing plug-in's purchase state, which is not rebuilt: the boost is unpaid,
// and only a test's own call sets it.
public static class GameDataExample {
	public static bool IsBoostPurchased { get; internal set; }
}
