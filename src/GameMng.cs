using UnityEngine;
using MyLibrary;
using MyLibrary.MyDataType;
using MyNgui;
using ConfigEnum;

/// <summary>
/// The game's manager, on the object tagged "Manager" beside PPMng and the music's AudioSource: the
/// scene objects, the text tables, music and sound, pop-ups, the fade and the next lap.
/// </summary>
public class GameMng : MonoBehaviour {
	/* シーンのオブジェクト */
	public GameObject goPanel2;
	public GameObject goPanel5;
	public GameObject goCoinParticle;
	public GameObject goLvUpText;
	public GameObject goAllNoneActiveHalf;
	public GameObject goStoryBall;
	/// <summary>
	/// Parent of the icons, each a child named as changeIconScale takes it, with a TweenScale.
	/// </summary>
	public GameObject goIcons;
	/// <summary>
	/// Parent of the help arrows "Arrow1", "Arrow2"...
	/// </summary>
	public GameObject goHelpArrow;
	public GameObject goMainMenu;
	public GameObject goGallery;

	/// <summary>
	/// Where the prefabs stand under Resources.
	/// </summary>
	public string strGameResPath = "Prefabs/";

	public bool bEDinGallery;
	public bool bGalleryOn;

	/// <summary>
	/// Story and level-up texts: column 0 the key, column 1 the text.
	/// </summary>
	public static string[,] sText;
	public static string[,] sTextLvUp;

	void Start() {
		sText = MyLibrary_CSVLoad.MyCSVLoad._CSVLoad(Resources.Load("CSV/StoryText") as TextAsset);
		sTextLvUp = MyLibrary_CSVLoad.MyCSVLoad._CSVLoad(Resources.Load("CSV/LvUpText") as TextAsset);

		/* 画面の向きと横幅からスケーラブルの値を測る */
		if (Screen.width < Screen.height) {
			Scalable.E_Direction = Scalable.enumDirection.Vertical;
			Scalable.E_WidthSize = Screen.width < 1080 ? Scalable.enumWidthSize.Size640 : Scalable.enumWidthSize.Size1080;
		} else {
			Scalable.E_Direction = Scalable.enumDirection.Horizontal;
			Scalable.E_WidthSize = Screen.width < 1920 ? Scalable.enumWidthSize.Size1136 : Scalable.enumWidthSize.Size1920;
		}
		Scalable.getDiffPos();
	}

	/// <summary>
	/// Plays the music under Resources/Sounds/; an empty name stops it.
	/// </summary>
	public void setBgm(string strBgmName, bool bLoop) {
		AudioSource asBgm = GetComponent<AudioSource>();
		if (strBgmName == string.Empty) {
			asBgm.Stop();
			return;
		}
		asBgm.clip = Resources.Load("Sounds/" + strBgmName) as AudioClip;
		asBgm.loop = bLoop;
		asBgm.Play();
	}

	public void setOneShot(string strSEName) {
		GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sounds/" + strSEName) as AudioClip);
	}

	public void getCoinSound() {
		setOneShot("coin_get");
	}

	public void changeIconScale(string strIconName) {
		TweenScale twsIcon = goIcons.transform.FindChild(strIconName).GetComponent<TweenScale>();
		twsIcon.ResetToBeginning();
		twsIcon.PlayForward();
	}

	/// <summary>
	/// Opens the prefab named first on panel 5.
	/// </summary>
	public void openPopUp(string[] strArrArg) {
		GameObject goPopUp = MyMethod.setInstantiate(strGameResPath + strArrArg[0]);
		MyMethod.setParrent(ref goPopUp, ref goPanel5, Vector3.one, Vector3.zero, EnumSortName.Under.ToString());
	}

	/// <summary>
	/// Closes the pop-ups tagged as the first argument (EnumObjName). A second argument
	/// (EnumBtnTransition) returns to the gallery, and a third names the gallery page to show.
	/// </summary>
	public void closeStoryItemPopUp(string[] strArrArg) {
		foreach (GameObject goPopUp in GameObject.FindGameObjectsWithTag(strArrArg[0])) {
			Destroy(goPopUp);
		}
		if (strArrArg.Length >= 2) {
			goGallery.SetActive(true);
			if (strArrArg.Length == 3) {
				goGallery.transform.FindChild(strArrArg[2]).gameObject.SetActive(true);
			}
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The same 1.2 s cover that StoryOp uses between its slides.
	/// </summary>
	public void startFadeInOut() {
		GameObject goFadeInOut = MyMethod.setInstantiate(strGameResPath + "FadeInOut");
		MyMethod.setParrent(ref goFadeInOut, ref goPanel5, Vector3.one, Vector3.zero, EnumSortName.Under.ToString());
		goFadeInOut.GetComponent<TweenAlpha>().duration = 1.2f;
		Destroy(goFadeInOut, 1.2f);
	}

	/// <summary>
	/// After the opening story: the main menu.
	/// </summary>
	public void endOPStory() {
		goMainMenu.SetActive(true);
		setBgm(EnumBGMName.BGM4.ToString(), true);
	}

	public void screenArrow(int iArrowNo) {
		goHelpArrow.transform.FindChild("Arrow" + iArrowNo).gameObject.SetActive(true);
	}

	/// <summary>
	/// The next lap: story balls and endings seen are kept, the lap count goes up, play starts
	/// again from level 1 at the main menu.
	/// </summary>
	public void resetGameData() {
		PPMng gcPP = GetComponent<PPMng>();
		gcPP.setGameLaps(gcPP.getGameLaps() + 1);
		gcPP.setNowEND(false);
		gcPP.setPPEndingState(string.Empty);
		gcPP.iNowlv = 1;
		closeStoryItemPopUp(new string[] { EnumObjName.EDStory.ToString() });
		endOPStory();
	}
}
