/*
 * Drops a card sprite down the screen. Awake caches its components and setTrumpData picks a random
 * x, delay, duration and frame rate, then tweens the card from y = 650 to y = -650 at the same x.
 * OnDestroy zeroes the values and drops the cached references.
 */
using UnityEngine;

public class Trump : MonoBehaviour {
	private float fXPos;
	private float fDelayTime;
	private float fPlayTime;
	private int iFrameRate;
	
	private MyLibrary.MyDataType.ObjTrumpType S_ObjTrump;

	// Use this for initialization
	void Awake () {
		S_ObjTrump.goObj  = this.gameObject;
		S_ObjTrump.uisObj = S_ObjTrump.goObj.GetComponent<UISprite>();
		S_ObjTrump.uisaObj = S_ObjTrump.goObj.GetComponent<UISpriteAnimation>();
		S_ObjTrump.twpObj = S_ObjTrump.goObj.GetComponent<TweenPosition>();
		S_ObjTrump.twaObj = S_ObjTrump.goObj.GetComponent<TweenAlpha>();
		
		setTrumpData();
	}
	
	/// <summary>
	/// トランプオブジェクトの位置と動きを決める
	/// </summary>
	public void setTrumpData () {
		/*
		 * 位置
		 * XPosはランダムで-320から320まで
		 * YPosは650
		 */
		fXPos = UnityEngine.Random.Range (-320,320);
		// The int overloads exclude the maximum, so x runs from -320 to 319, the delay from 0 to 9
		// and the frame rate from 10 to 19; only the float duration can reach 15. For example, x =
		// -100, delay 4 and duration 12 give a 12-second fall that starts 4 seconds after Play.
		fDelayTime = UnityEngine.Random.Range (0,10);
		fPlayTime = UnityEngine.Random.Range (9f,15f);
		iFrameRate = UnityEngine.Random.Range (10,20);
		
		/* 座標を設定 */
		transform.localPosition = new Vector3(fXPos,650,0);
		
		/* 遠近法を設定 From*/
		S_ObjTrump.twpObj.from = transform.localPosition;
		
		/* Toを設定 */
		S_ObjTrump.twpObj.to = new Vector3 (this.transform.localPosition.x,-650,0);
		
		/* 遠近法を設定 遅延、時間*/
		S_ObjTrump.twpObj.delay = fDelayTime;
		S_ObjTrump.twpObj.duration = fPlayTime;
		
		/* 開始 */
		S_ObjTrump.twpObj.ResetToBeginning ();
		// Resetting first makes a repeated call restart from the new from position.
		S_ObjTrump.twpObj.Play ();
		
		/* アニメーションスピードを変える */
		S_ObjTrump.uisaObj.framesPerSecond = iFrameRate;
	}

	public void initObjTrump () {
		S_ObjTrump.goObj = null;
		S_ObjTrump.uisObj = null;
		S_ObjTrump.uisaObj = null;
		S_ObjTrump.twpObj = null;
		S_ObjTrump.twaObj = null;
	}

	void OnDestroy () {
		fXPos = 0;
		fDelayTime = 0;
		fPlayTime = 0;
		iFrameRate = 0;
		initObjTrump();
	}
}
