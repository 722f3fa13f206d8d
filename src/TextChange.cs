/*
 * Shows dialogue rows on a UILabel from one of two GameMng tables: sTextLvUp when this object is
 * tagged "LvUpText", sText otherwise. Each row holds a key in column 0 and its text in column 1.
 * awakeSerif shows the first row whose key matches, and each click steps to the next row. When the
 * current row's key is "End", the next click closes the popup instead.
 */
using UnityEngine;

public class TextChange : MonoBehaviour {
	public UILabel uilObj;
	private BtnMng Bm;
	private GameMng gcGm;
	private PPMng gcPP;
	private GameObject goClose;
	
	private int iTextIndex=-1;
	
	/* インスタンス */
	private static TextChange myInstance;
	
	public TextChange(){
		
	}
	public static TextChange Instance
	{
		get{
			if(myInstance == null)
			{
				// The scene search runs only while myInstance is null; once any instance runs
				// Awake, the most recent one to do so is returned.
				myInstance = FindObjectOfType(typeof(TextChange)) as TextChange;
			}
			return myInstance;
		}
	}
	
	void Awake () {
		myInstance = this;
	}
	
	// Use this for initialization
	void Start () {
		Bm = gameObject.GetComponent<BtnMng>();
		gcGm = GameObject.FindWithTag ("Manager").GetComponent<GameMng> ();
		gcPP = GameObject.FindWithTag ("Manager").GetComponent<PPMng> ();
	}
	
	public void awakeSerif (string targetText) {
		// An unmatched key leaves the index at -1, and ViewSerif then changes nothing on the
		// label.
		iTextIndex = -1;
		if (gameObject.tag == "LvUpText"){
			for(int i=0;i<GameMng.sTextLvUp.GetLength(0);i++){
				if (targetText == GameMng.sTextLvUp[i,0]){
					iTextIndex = i;
					break;
				}
			}
		}else {
			for(int i=0;i<GameMng.sText.GetLength(0);i++){
				if (targetText == GameMng.sText[i,0]){
					iTextIndex = i;
					break;
				}
			}
		}
		ViewSerif(iTextIndex);
	}

	private void ViewSerif(int TextIndex) {
		if(TextIndex != -1){
			/* タイプライタを動作可能に */
			if(uilObj.GetComponent<TypewriterEffect>()){
				uilObj.GetComponent<TypewriterEffect>().ResetToBeginning();
			}
			
			/* 文字を変える */
			if (gameObject.tag == "LvUpText"){
				uilObj.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement (GameMng.sTextLvUp [TextIndex, 1], '@');
			}else {
				uilObj.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement (GameMng.sText [TextIndex, 1], '@');
			}
		}
	}

	private void clickText () {
		if("End" ==  GameMng.sText[iTextIndex,0]){
			gcGm.setOneShot("cancel");
			uilObj.text = "End";
			if(this.name.Substring(0,7) == "StoryLv" && gcGm.bGalleryOn){
				goClose = gameObject.transform.FindChild("Close").gameObject;
				// When the Close child's third argument is set, it is forwarded as a third entry;
				// otherwise only two entries are sent.
				string strParent = goClose.GetComponent<BtnMng>().strArrArg[2];
				if (strParent != null){
					gcGm.closeStoryItemPopUp(new string[3]{"Story","GalleryStoryClose",strParent});
				}else {
					gcGm.closeStoryItemPopUp(new string[2]{"Story","GalleryStoryClose"});
				}
			} else {
				gcGm.closeStoryItemPopUp(new string[1]{"Story"});
			}
		} else {
			gcGm.setOneShot("book");
			// += advances the stored index and passes the new value, so the next click continues
			// from this row.
			ViewSerif(iTextIndex+=1);
		}
	}
	
	private void clickTextLvUp () {
		// In this help state a click hides the level-up text and shows arrow 1 and the half
		// overlay, without advancing the index.
		if(gcPP.iHelpState == 1 && gcPP.iHelpState2 == 0){
			// HelpState==1はヘルプを出す状態
			// HelpState2==0はヘルプスキップボタンを出していない状態
			gcGm.setOneShot("button");
			gcGm.goLvUpText.SetActive(false);
			gcGm.screenArrow(1);
			gcGm.goAllNoneActiveHalf.SetActive(true);
		} else if("End" ==  GameMng.sTextLvUp[iTextIndex,0]){
			gcGm.setOneShot("cancel");
			if (gcPP.iHelpState==0){gcGm.openPopUp(new string[1]{"Help"});}
			gcGm.goLvUpText.SetActive(false);
		} else {
			gcGm.setOneShot("button");
			ViewSerif(iTextIndex+=1);
		}
	}

	public void finishTextTypeEffect(){
		/* Text表示演出終了確認用フラグON */
		uilObj.GetComponent<TypewriterEffect> ().mActive = false;
	}
}
