/*
 * Plays the opening story as a tap-driven slide show. Awake caches child objects and starts a
 * 2-second fade from an opaque white overlay, and Start hides ads, starts BGM1 and shows slide
 * "1". Each nextText call disables the tap collider and increments iTapNo. Taps 1–8 run fadeInOut,
 * which swaps sprite and text halfway through a 1.2-second overlay and only then re-enables the
 * collider, so taps cannot overlap. Tap 9 runs fadeIn, which ends through Gm.endOPStory and
 * destroys this object.
 */
using UnityEngine;
using System.Collections;
using System;

public class StoryOp : MonoBehaviour {
	/* タップ回数 */
	private int iTapNo;

	/* アタッチされているGameObject */
	private GameObject goImages;
	private GameObject goImage1;
	private GameObject goFadeInOut;
	private GameObject goFade;
	private GameObject goRainSE;
	private GameObject goText;
	private GameObject goNextBtn;
	
	/* アタッチされているコンポーネント */
	private BoxCollider bcNextBtn;
	
	// GameMngのインスタンス
	private GameMng Gm;

	/* アタッチされているコンポーネント */
	private UISprite uisImage1;
	private TweenAlpha twaImage1;
	private UILabel uilText;

	/* 雨音の音量変更コルーチン */
	private IEnumerator rainSECoroutine;

	/* ふぇーどあうと時間の半分 */
	private float fFadeHalfTime=0.6f;

	// Use this for initialization
	void Awake () {
		//　Managerオフジェクトを取得
		Gm = GameObject.FindWithTag ("Manager").GetComponent<GameMng> ();

		/* ゲームオブジェクトを代入 */
		goImages		= this.gameObject.transform.FindChild ("Images").gameObject;
		goText			= this.gameObject.transform.FindChild ("TextLabel").gameObject;
		goImage1		= goImages.transform.FindChild ("Img1").gameObject;
		goNextBtn		= this.gameObject.transform.FindChild ("NextBtn").gameObject;
		goRainSE		= this.gameObject.transform.FindChild ("rainBGM").gameObject;
		
		/* コンポーネントを代入 */
		bcNextBtn		= goNextBtn.GetComponent<BoxCollider> ();
		uisImage1		= goImage1.GetComponent<UISprite>();
		twaImage1		= goImage1.GetComponent<TweenAlpha>();
		uilText			= goText.GetComponent<UILabel>();

		// The coroutine runs up to its first yield inside this call, so the fade overlay is
		// already parented to Gm.goPanel5 before Start shows the first slide.
		StartCoroutine("fadeOut");
	}

	// Use this for initialization
	void Start () {
		/* バナー */
		AdsManager.instance.ctrlShowBanner( 1, false );
		/* アイコン */
		AdsManager.instance.ctrlShowIcon( 1, false );

		Gm.setBgm ("BGM1", true);

		goRainSE.SetActive (true);
		goImages.SetActive (true);
		goText.SetActive (true);

		uisImage1.spriteName = "1";
		uilText.text		 = "時は中世";
	}
	
	/// <summary>
	/// 次のセリフに移行する
	/// </summary>
	public void nextText () {
		/* タップ判定用コライダを無効 */
		bcNextBtn.enabled = false;

		// iTapNo starts at 0, so the first tap gives 1 and shows sprite "2". Only fadeInOut
		// re-enables the collider, so after tap 9 no further tap is accepted.
		iTapNo++;

		if (iTapNo == 9) {
			StartCoroutine("fadeIn");
		} else {
			StartCoroutine("fadeInOut", iTapNo);
		}
	}
	
	/// <summary>
	/// 時間差で会話を開始する
	/// </summary>
	private void changeStory (int TapNo) {
		switch (TapNo){
		case 1	:
			uisImage1.spriteName = "2";
			uilText.text         = String.Empty;
			break;
		case 2	:
			uisImage1.spriteName = "3";
			uilText.text         = "このころ、魔女狩りが\nあちらこちらで\n行われていました";
			break;
		case 3	:
			uisImage1.spriteName = "4";
			uilText.text         = "魔女であるものも、そうでないものも\n一度疑いをかけられると\n殺される残忍なものでした";
			break;
		case 4	:
			uisImage1.spriteName = "5";
			uilText.text         = "その魔女も魔女狩りの手から\n逃れるために見つからぬよう\n迷うの魔法をかけ森にひっそり\n暮らしていました";
			break;
		case 5	:
			// Runs alongside the slide change: the rain sound fades out over 3.5 seconds and is
			// deactivated after 4.
			rainSECoroutine      = waitForUpDownSE ("DOWN", goRainSE);
			StartCoroutine(rainSECoroutine);
			uisImage1.spriteName = "6";
			uilText.text         = "ある晩のことです";
			break;
		case 6	:
			uisImage1.spriteName = "7";
			uilText.text         = "みなりのぼろぼろな女の子が\n魔女を訪ねてきました";
			break;
		case 7	:
			uisImage1.spriteName = "8";
			uilText.text         = "そして、こう言うのです\n「私は魔女狩りに追われてきました\n森の外は魔女狩りでいっぱいです\n私に身を守るための魔法を\n教えてください・・・」";
			break;
		case 8	:
			goImage1.SetActive(false);
			// Slide 8 has no picture; the label is moved to y = -25 and stays there.
			goText.transform.localPosition = new Vector3 (0, -25, 0);
			uilText.text         = "どうやら、ただごとでは\nないようです\n魔女は女の子をかくまって\nあげることにしました。";
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// コルーチンでフェードインフェードアウト処理
	/// </summary>
	private IEnumerator fadeInOut(int TapNo){
		/* 物語の絵をフェードインするための処理 */
		goFadeInOut	= MyLibrary.MyMethod.setInstantiate(Gm.strGameResPath + "FadeInOut");
		if (TapNo==10 || TapNo==11){
			MyLibrary.MyMethod.setParrent(ref goFadeInOut, ref Gm.goPanel5, Vector3.one, 
			                              new Vector3(0f, -814, 0f), "Under");	// -814にしているのはノッチ付きの時にFadeの位置がおかしいため
		}else{
			MyLibrary.MyMethod.setParrent(ref goFadeInOut, ref Gm.goPanel5, Vector3.one, 
			                              Vector3.zero, "Under");
		}
		
		/* 遷移処理 */
		goFadeInOut.GetComponent<TweenAlpha>().duration=fFadeHalfTime*2f;
		
		/* フェードイン終了後、セリフを変える処理を呼び出す */
		yield return new WaitForSeconds(fFadeHalfTime);
		changeStory(TapNo);

		/* フェードアウト終了後の確認 */
		yield return new WaitForSeconds(fFadeHalfTime); 
		
		/* タップ判定用コライダを有効 */
		bcNextBtn.enabled = true;
		
		/* フェードさせる実体を削除 */
		Destroy(goFadeInOut);
		goFadeInOut = null;
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 最後の画面でフェードインの処理
	/// </summary>
	private IEnumerator fadeIn(){
		/* フェードパネルのインスタンス生成 */
		goFade = MyLibrary.MyMethod.setInstantiate(Gm.strGameResPath + "Fade");
		// The wait matches the 3-second tween, so the scene ends only after the fade has run its
		// full length.
		goFade.GetComponent<TweenAlpha>().duration=3f;
		MyLibrary.MyMethod.setParrent(ref goFade, ref Gm.goPanel5, Vector3.one, 
		                              Vector3.zero, "Under");
		yield return new WaitForSeconds(3f);
		
		Destroy(goFade);
		// Destroying this GameObject after Gm.endOPStory also stops any coroutine still running on
		// this component.
		goFade = null;
		
		/* メインメニューへ遷移 */
		Gm.endOPStory();
		
		/* ストーリー演出終了 */
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 最初の画面でフェードアウトの処理
	/// </summary>
	private IEnumerator fadeOut(){
		/* フェードパネルのインスタンス生成 */
		goFade = MyLibrary.MyMethod.setInstantiate(Gm.strGameResPath + "Fade");
		// Forces the overlay to full white and tweens alpha from 1 to 0 over 2 seconds, then
		// removes it once the tween is done.
		goFade.GetComponent<UISprite>().color = new Color32(255,255,255,255);
		TweenAlpha twaFade = goFade.GetComponent<TweenAlpha>();
		twaFade.from=1.0f;
		twaFade.to=0.0f;
		twaFade.duration=2;
		MyLibrary.MyMethod.setParrent(ref goFade, ref Gm.goPanel5, Vector3.one, 
		                              Vector3.zero, "Under");
		yield return new WaitForSeconds(2f);
		
		Destroy(goFade);
		goFade = null;
		twaFade = null;
		
		Resources.UnloadUnusedAssets();
	}	
	
	/// <summary>
	/// コルーチンで音を変える処理をする
	/// </summary>
	private IEnumerator waitForUpDownSE(string vol ,GameObject seObj){
		// "UP" starts silent, activates the object and raises volume to 1 over 3 seconds. "DOWN"
		// starts at full volume, lowers it to 0 over 3.5 seconds and deactivates the object after
		// 4, half a second after the tween ends. Any other string does nothing, and pitch is held
		// at 1 in both cases.
		AudioSource asObj = seObj.GetComponent<AudioSource> ();
		if (vol == "UP") {
			asObj.volume = 0f;
			seObj.SetActive (true);
			iTween.AudioTo(seObj,1f,1f,3f);
			yield return new WaitForSeconds(3f);
		} else if(vol == "DOWN"){
			asObj.volume = 1f;
			iTween.AudioTo(seObj,0f,1f,3.5f);
			yield return new WaitForSeconds(4f);
			seObj.SetActive (false);
		}
	}
}
