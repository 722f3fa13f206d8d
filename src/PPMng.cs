using UnityEngine;

/// <summary>
/// The player's saved progress in PlayerPrefs; on the object tagged "Manager".
/// </summary>
public class PPMng : MonoBehaviour {
	/// <summary>
	/// The level now played, from 1.
	/// </summary>
	public int iNowlv = 1;

	/// <summary>
	/// 1 while help is shown.
	/// </summary>
	public int iHelpState;

	/// <summary>
	/// 0 while the help skip button is not shown.
	/// </summary>
	public int iHelpState2;

	/// <summary>
	/// Pays one coin's worth into the saved money.
	/// </summary>
	public void setPPAddMoney() {
		PlayerPrefs.SetFloat("Money", PlayerPrefs.GetFloat("Money") + 1f);
	}

	/* エンディングを見た */
	public void setCompEnd01() { PlayerPrefs.SetInt("CompEnd01", 1); }
	public void setCompEnd02() { PlayerPrefs.SetInt("CompEnd02", 1); }
	public void setCompEnd03() { PlayerPrefs.SetInt("CompEnd03", 1); }

	/// <summary>
	/// The ending being played (EnumEndingState), empty when none.
	/// </summary>
	public void setPPEndingState(string strState) {
		PlayerPrefs.SetString("EndingState", strState);
	}

	public void setNowEND(bool bNowEND) {
		PlayerPrefs.SetInt("NowEND", bNowEND ? 1 : 0);
	}

	/// <summary>
	/// Whether the story ball of the level has been saved in the lap.
	/// </summary>
	public bool getPPGetStoryBall(int iLv, int iLaps) {
		return PlayerPrefs.GetInt("StoryBall" + iLv + "_" + iLaps) == 1;
	}

	public void setPPGetStoryBall(int iLv, int iLaps) {
		PlayerPrefs.SetInt("StoryBall" + iLv + "_" + iLaps, 1);
	}

	/// <summary>
	/// The lap now played, 1 in a new game.
	/// </summary>
	public int getGameLaps() {
		return PlayerPrefs.GetInt("GameLaps", 1);
	}

	public void setGameLaps(int iLaps) {
		PlayerPrefs.SetInt("GameLaps", iLaps);
	}

	/// <summary>
	/// Whether the story ball is on the screen now.
	/// </summary>
	public void setPPScreenStoryBallNow(bool bScreen) {
		PlayerPrefs.SetInt("ScreenStoryBallNow", bScreen ? 1 : 0);
	}
}
