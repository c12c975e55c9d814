using UnityEngine;

public class Popwindows : MonoBehaviour {

	public static Popwindows instance;
	public GameObject LevelComplete;
	public GameObject LevelFailed;
	bool rewarded;

	void Awake () {
		if (instance == null) {
			instance = this;
		}
	}

	// GameController calls this on every frame while the target is met; the reward is paid once.
	public void LevelUp()
	{
		LevelComplete.SetActive (true);
		if (!rewarded) {
			rewarded = true;
			PlayerPrefs.SetInt ("PlayerScore", PlayerPrefs.GetInt ("PlayerScore") + GameController.ins.points);
		}
		Time.timeScale = 0;
	}

	public void LevelFail()
	{
		LevelFailed.SetActive (true);
		Time.timeScale = 0;
	}
}
