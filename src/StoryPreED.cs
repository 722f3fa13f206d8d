/*
 * Drives the scene that leads into the ending choice, on top of the StoryED base it extends. Start
 * shows image ED01 with texts[0], hides the choice buttons, calls gcPP.setNowEND(true) and starts
 * the BGM5 intro followed by its loop. It also records the current level and lap's story ball if
 * the manager holds one. Taps 1–6 step through texts[1]–texts[6], swapping the image at taps 2 and
 * 6. Tap 7 fades and, 1.2 seconds later, shows the choice buttons, where ED3 appears only when all
 * 33 story-ball flags are set.
 */
using UnityEngine;
using System.Collections;

public class StoryPreED : StoryED {
	PPMng gcPPMng;
	public GameObject goChoiceBtn;
	private GameObject goED1;
	private GameObject goED2;
	private GameObject goED3;
	public GameObject goWhite;
	private TweenAlpha twaWhite;

	private string[] texts={"フフフ・・",
		"もう、お察しみたいね・・",
		"だまされたわね！\n私はあなたを狩りに来た魔女狩りよ！",
		"あなた達魔女を\n探すのにいつも苦労するから・・\nあなた達の力を逆に\n取り入れようってワケ",
		"あなたがご丁寧に魔法を\n教えてくれたおかげで",
		"おかげで魔女を探す力も\nあなたを殺す力も手に入れたわ",
		"さあ・・覚悟してね・・"};

	// Use this for initialization
	void Start () {
		// Runs the inherited Start before any inherited field such as uisImg or uilText is used
		// below.
		base.Start ();
		gcPPMng = GameObject.FindWithTag ("Manager").GetComponent<PPMng> ();
		
		goED1 = goChoiceBtn.transform.FindChild ("ED1").gameObject;
		goED2 = goChoiceBtn.transform.FindChild ("ED2").gameObject;
		goED3 = goChoiceBtn.transform.FindChild ("ED3").gameObject;
		twaWhite = goWhite.GetComponent<TweenAlpha>();

		uisImg.spriteName="ED01";
		uilText.text=texts[0];
		
		goChoiceBtn.SetActive (false);
		gcPP.setNowEND (true);
		StartCoroutine("scBGM5Play");

		// goStoryBall is a Unity object, so this test is false for both null and destroyed
		// objects. The flag for the current level and lap is written only if it is not already
		// set, and the held object is destroyed and cleared either way.
		if (gcGm.goStoryBall) {
			if(!gcPP.getPPGetStoryBall(gcPP.iNowlv, gcPP.getGameLaps())){
				gcPP.setPPGetStoryBall(gcPP.iNowlv, gcPP.getGameLaps());
				gcPP.setPPScreenStoryBallNow(false);
			}
			Destroy (gcGm.goStoryBall);
			gcGm.goStoryBall = null;
			Resources.UnloadUnusedAssets ();
		}
	}

	private IEnumerator scBGM5Play(){
		// イントロを再生した後、ループ部分を再生
		gcGm.setBgm("BGM5", false);
		// The looping BGM5_a track replaces the non-looping BGM5 intro 8.064 seconds after the
		// intro starts.
		yield return new WaitForSeconds(8.064f);
		gcGm.setBgm("BGM5_a", true);
	}

	public void nextText(){
		gcGm.setOneShot("button");
		BtnScaling (twsNext);
		iTapNo++;
		
		// Taps past 7 still play the button sound, scale the button and increment iTapNo, but
		// change nothing else.
		switch(iTapNo){
		case 1:
			fadeInTextChange(texts[1]);
			break;
		case 2:
			fadeInImageChange("ED02");
			fadeInTextChange(texts[2]);
			break;
		case 3:
			fadeInTextChange(texts[3]);
			break;
		case 4:
			fadeInTextChange(texts[4]);
			break;
		case 5:
			fadeInTextChange(texts[5]);
			break;
		case 6:
			fadeInImageChange("ED03");
			fadeInTextChange(texts[6]);
			break;
		case 7:
			gcGm.startFadeInOut();	
			StartCoroutine("waitForBtnScreen");
			break;
		default:
			break;
		}
	}
	
	private IEnumerator waitForBtnScreen(){
		goText.SetActive(false);
		goNext.SetActive(false);
		// The text and next button stay hidden during this 1.2-second wait. Afterwards the image
		// is dimmed to grey (100, 100, 100), and ED3's visibility is decided before the group
		// becomes visible.
		yield return new WaitForSeconds(1.2f);
		uisImg.color = new Color32(100, 100, 100, 255);
		changeEDBtn ();
		goChoiceBtn.SetActive (true);
	}
	
	/// <summary>
	/// Flashes the white overlay four times, restarting its tween after waits of 1, 1, 0.3 and 0.4
	/// seconds, then re-enables the next collider 0.3 seconds after the last flash.
	/// </summary>
	private IEnumerator waitForThunder(){
		yield return new WaitForSeconds(1f);
		
		goWhite.SetActive (true);
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds(1f);
		
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds(0.3f);
		
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds(0.4f);
		
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds(0.3f);
		
		bcNext.enabled = true;
	}
	
	private IEnumerator waitForChangeTexColor(){
		yield return new WaitForSeconds(1f);
		uilText.color = new Color32 (255, 0, 0, 255);
		goText.GetComponent<TweenScale> ().enabled = true;
	}
	
	private IEnumerator waitForReturnTexColor(){
		yield return new WaitForSeconds(1f);
		uilText.color = new Color32 (255, 255, 255, 255);
		goText.transform.localScale = new Vector3(1f,1f,0f);
	}
	
	private void changeEDBtn(){
		if (allComp ()) {
			goED3.SetActive (true);
		} else {
			goED3.SetActive (false);
		}
	}
	
	private bool allComp(){
		// The && chain stops at the first unset flag; 11 levels × 3 laps give 33 checks, all of
		// which must be true.
		if (gcPPMng.getPPGetStoryBall (1, 1) &&
		    gcPPMng.getPPGetStoryBall (1, 2) &&
		    gcPPMng.getPPGetStoryBall (1, 3) &&
		    gcPPMng.getPPGetStoryBall (2, 1) &&
		    gcPPMng.getPPGetStoryBall (2, 2) &&
		    gcPPMng.getPPGetStoryBall (2, 3) &&
		    gcPPMng.getPPGetStoryBall (3, 1) &&
		    gcPPMng.getPPGetStoryBall (3, 2) &&
		    gcPPMng.getPPGetStoryBall (3, 3) &&
		    gcPPMng.getPPGetStoryBall (4, 1) &&
		    gcPPMng.getPPGetStoryBall (4, 2) &&
		    gcPPMng.getPPGetStoryBall (4, 3) &&
		    gcPPMng.getPPGetStoryBall (5, 1) &&
		    gcPPMng.getPPGetStoryBall (5, 2) &&
		    gcPPMng.getPPGetStoryBall (5, 3) &&
		    gcPPMng.getPPGetStoryBall (6, 1) &&
		    gcPPMng.getPPGetStoryBall (6, 2) &&
		    gcPPMng.getPPGetStoryBall (6, 3) &&
		    gcPPMng.getPPGetStoryBall (7, 1) &&
		    gcPPMng.getPPGetStoryBall (7, 2) &&
		    gcPPMng.getPPGetStoryBall (7, 3) &&
		    gcPPMng.getPPGetStoryBall (8, 1) &&
		    gcPPMng.getPPGetStoryBall (8, 2) &&
		    gcPPMng.getPPGetStoryBall (8, 3) &&
		    gcPPMng.getPPGetStoryBall (9, 1) &&
		    gcPPMng.getPPGetStoryBall (9, 2) &&
		    gcPPMng.getPPGetStoryBall (9, 3) &&
		    gcPPMng.getPPGetStoryBall (10, 1) &&
		    gcPPMng.getPPGetStoryBall (10, 2) &&
		    gcPPMng.getPPGetStoryBall (10, 3) &&
		    gcPPMng.getPPGetStoryBall (11, 1) &&
		    gcPPMng.getPPGetStoryBall (11, 2) &&
		    gcPPMng.getPPGetStoryBall (11, 3)) {
			return true;
		} else {
			return false;
		}
	}
	
	public void testSet(){
		// Calls setPPGetStoryBall for the same 33 (level, lap) pairs that allComp checks.
		for (int i = 1; i <=11; i++) {
			for (int j = 1; j <=3; j++) {
				gcPPMng.setPPGetStoryBall(i,j);
			}
		}
	}
}
