// Replacement for the level-manager asset's MadLevel, which can't be had: only the arguments that
// its level-select screen gives the chosen level.
namespace MadLevelManager {
	public static class MadLevel {
		public static string arguments;
	}
}
