/*
 * Runs story popups and three ending scenes, each stepped by a tap counter. Awake looks up child
 * objects and the manager components, so prefabs need the expected child names and the scene needs
 * a Manager-tagged object. Each ending's nextText raises iTapNo, and a switch picks the text,
 * picture or effect for that step using StoryED's fade and button-lock coroutines. In ED2 and ED3
 * a coroutine hides Next and calls nextText on timers for the closing steps. The last step makes
 * Next close the popup in the gallery or reset the game otherwise.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;
using MyLibrary.MyDataType;
using ConfigEnum;

#region ストーリー
#region //ストーリー
/// <summary>
/// Base for plain story popups: subclasses count taps in iTapNo, and on their last step they call
/// changeCloseBtn or changeCloseEDBtn so that Next acts as a close button.
/// </summary>
public class Story : MonoBehaviour {
    protected GameObject goNext;
    protected UISprite uisNext;
    protected GameObject goText;
    protected UILabel uilText;
    protected BtnMng bm;
    /// <summary>
    /// Starts at 0 and is raised before the switch, so the first tap runs case 1.
    /// </summary>
    protected int iTapNo;
    protected GameObject goClose;
    protected GameMng gcGm;
    // Use this for initialization
    void Awake() { getObj(); }

    // Use this for initialization
    protected void getObj() {
        // A "StoryEDStart(Clone)" instance skips this lookup and leaves goClose null.
        // changeCloseBtn and changeCloseEDBtn read goClose, so they need an instance with a Close
        // child.
        if (gameObject.name != "StoryEDStart(Clone)"){
            goClose = gameObject.transform.FindChild("Close").gameObject;
        }
        // FindChild returns null for a missing path, so Next and TextBox/Text must exist or the
        // .gameObject access throws.
        goNext = gameObject.transform.FindChild("Next").gameObject;
        uisNext = goNext.GetComponent<UISprite>();
		goText = gameObject.transform.FindChild("TextBox/Text").gameObject;
		uilText = goText.GetComponent<UILabel>();
        bm = goNext.GetComponent<BtnMng>();
        gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
    }

    /// <summary>
    /// Rewires Next to call closeStoryItemPopUp on the manager, with arguments that follow the
    /// Close button's. If Close carries two arguments, Next passes Story plus GalleryStoryClose;
    /// otherwise it passes only Story.
    /// </summary>
    protected void changeCloseBtn() {
        //nextの変更
        uisNext.spriteName = "Button_No";
        //BtnMngの変更
        bm.BtnTarget = EnumBtnTarget.Manager;
        bm.strFuncName = "closeStoryItemPopUp";
        if (goClose.GetComponent<BtnMng>().strArrArg.Length == 2){
            bm.strArrArg = new string[] { EnumObjName.Story.ToString(), EnumBtnTransition.GalleryStoryClose.ToString() };
        }else{
            bm.strArrArg = new string[] { EnumObjName.Story.ToString()};
        }
    }
    /// <summary>
    /// Same rewiring as changeCloseBtn, using the EDStory name and GalleryEDStoryClose.
    /// </summary>
    protected void changeCloseEDBtn()
    {
        //nextの変更
        uisNext.spriteName = "Button_No";
        //BtnMngの変更
        bm.BtnTarget = EnumBtnTarget.Manager;
        bm.strFuncName = "closeStoryItemPopUp";
        if (goClose.GetComponent<BtnMng>().strArrArg.Length == 2)
        {
            bm.strArrArg = new string[] { EnumObjName.EDStory.ToString(), EnumBtnTransition.GalleryEDStoryClose.ToString()};
        }
        else
        {
            bm.strArrArg = new string[] { EnumObjName.EDStory.ToString()};
        }
    }
}

/// <summary>
/// Base for the endings: caches Next, the text, the picture and their tweens, and supplies the
/// fade, lock and close or reset helpers that the StoryED1 to StoryED3 switches call.
/// </summary>
public class StoryED : MonoBehaviour {
    protected GameObject goNext;
    protected UISprite uisNext;
    protected TweenScale twsNext;
    protected BoxCollider bcNext;
    protected GameObject goText;
    protected TweenAlpha twaText;
    protected UILabel uilText;
    protected GameObject goImg;
    protected UISprite uisImg;
    protected TweenAlpha twaImg;
    protected BtnMng bm;
    protected int iTapNo;
    protected GameMng gcGm;
    protected PPMng gcPP;
    // Use this for initialization
    void Awake() { getObj(); }

    /// <summary>
    /// Subclasses declare their own Start and call base.Start() first, so the ads are still hidden.
    /// </summary>
    protected void Start(){
        AdsManager.instance.ctrlShowBanner(1, false);
        AdsManager.instance.ctrlShowIcon(1, false);
    }

    // Use this for initialization
    protected void getObj(){
        goNext = gameObject.transform.FindChild("Next").gameObject;
        uisNext = goNext.GetComponent<UISprite>();
        twsNext = goNext.GetComponent<TweenScale>();
        bcNext = goNext.GetComponent<BoxCollider>();
        goText = gameObject.transform.FindChild("Text").gameObject;
        twaText = goText.GetComponent<TweenAlpha>();
        uilText = goText.GetComponent<UILabel>();
        goImg = gameObject.transform.FindChild("Img").gameObject;
        uisImg = goImg.GetComponent<UISprite>();
        twaImg = goImg.GetComponent<TweenAlpha>();
        bm = goNext.GetComponent<BtnMng>();
        gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
        gcPP = GameObject.FindWithTag("Manager").GetComponent<PPMng>();
    }


    /// <summary>
    /// Locks Next while it pulses. The collider is disabled and the sprite greyed for the 0.8 s
    /// tween, so taps during the animation are ignored.
    /// </summary>
    protected void BtnScaling(TweenScale twsObj){
        bcNext.enabled = false;
        colorChange(uisNext, false);
        StartCoroutine(waitForBtnScaling(twsObj));
    }
    /// <summary>
    /// The first reset replays the pulse from its first frame on each tap; the second returns the
    /// button to its resting scale.
    /// </summary>
    IEnumerator waitForBtnScaling(TweenScale twsObj){
        twsObj.ResetToBeginning();
        twsObj.enabled = true;

        yield return new WaitForSeconds(0.8f);

        //拡大終わり
        twsObj.enabled = false;
        //スケールをリセット
        twsObj.ResetToBeginning();
        colorChange(uisNext, true);
        bcNext.enabled = true;
    }

    protected void fadeInImageChange(string spriteName){
        StartCoroutine(waitForfadeInImageChange(spriteName));
    }
    /// <summary>
    /// Cross-fades the picture from alpha 1 to 0 over 1 s and swaps the sprite while it is
    /// invisible. It then fades from 0 to 1 over 0.8 s, so a change takes about 1.8 s.
    /// </summary>
    IEnumerator waitForfadeInImageChange(string spriteName){
        
        twaImg.from = 1;
        twaImg.to = 0;
        twaImg.duration = 1.0f;
        twaImg.ResetToBeginning();
        twaImg.enabled = true;
        yield return new WaitForSeconds(1.0f);
        uisImg.spriteName = spriteName;
        twaImg.from = 0;
        twaImg.to = 1;
        twaImg.duration = 0.8f;
        twaImg.enabled = true;
        twaImg.ResetToBeginning();
    }

    protected void fadeInTextChange(string changeText){
        StartCoroutine(waitForfadeInTextChange(changeText));
    }
    /// <summary>
    /// Same two-phase fade, applied to the label. Steps that change both start the two fades
    /// together, so they stay in step.
    /// </summary>
    IEnumerator waitForfadeInTextChange(string changeText){
        
        twaText.from = 1;
        twaText.to = 0;
        twaText.duration = 1.0f;
        twaText.ResetToBeginning();
        twaText.enabled = true;
        yield return new WaitForSeconds(1.0f);
        uilText.text = changeText;
        twaText.from = 0;
        twaText.to = 1;
        twaText.duration = 0.8f;
        twaText.ResetToBeginning();
        twaText.enabled = true;
    }

    /// <summary>
    /// After 1 s, shakes goImg on x by -0.02 through iTween, and re-enables Next as soon as the
    /// shake starts.
    /// </summary>
    protected void shakeImage(){
        bcNext.enabled = false;
        StartCoroutine("waitForShakeImage");
    }
    IEnumerator waitForShakeImage(){
        yield return new WaitForSeconds(1.0f);
        iTween.ShakePosition(goImg, iTween.Hash("x", -0.02f));
        bcNext.enabled = true;
    }

    /// <summary>
    /// true gives full white; false gives grey 70 at full alpha, the look used while Next is
    /// locked.
    /// </summary>
    protected void colorChange( UISprite uiSprite , bool type){
        if (type){
            uiSprite.color = new Color32(255, 255, 255, 255);//白
        }else{
            uiSprite.color = new Color32(70, 70, 70, 255);//暗い
        }
    }
    /// <summary>
    /// Final ending steps store EnumFuncName.closeThisObj or gameReset as strings in Next's
    /// BtnMng.strFuncName, so these method names must match those enum names. This one restarts
    /// BGM4 and closes the EDStory popup.
    /// </summary>
    protected void closeThisObj(){
        gcGm.setBgm(EnumBGMName.BGM4.ToString(),true);
        gcGm.closeStoryItemPopUp(new string[]{ EnumObjName.EDStory.ToString()});
    }
    /// <summary>
    /// Plays the button sound, pulses Next, then has the manager reset the game data.
    /// </summary>
    protected void gameReset(){
        gcGm.setOneShot(EnumSEName.button.ToString());
        BtnScaling(twsNext);
        gcGm.resetGameData();
    }
}

/// <summary>
/// First ending: seven lines, a thunder flash at the start, and a final panel on tap 7.
/// </summary>
public class StoryED1 : StoryED {
    public GameObject goWhite;
    public GameObject goED1Last;
    private TweenAlpha twaWhite;
    public GameObject goCancelBtn;
    /// <summary>
    /// Start shows index 0, and taps 1 to 6 show indices 1 to 6 in order.
    /// </summary>
    string[] texts = {
        "きゃー！",
        "あつい！あつい！",
        "いやっー！死にたくない・・\n魔女・・様・・！",
        "・・・なーんてね！",
        "あなたの魔法は効かないわ！\nもう・・私はあなたを\n超えてしまったわ！",
        "さようなら・・\n私に優しくしてくれた・・",
        "・・・素敵な魔女さん・・・"
    };

	/// <summary>
	/// The white tween is looked up before thunder runs because waitForThunder plays it. Start
	/// records the ending through PPMng, shows the cancel button only in the gallery and switches
	/// to BGM7.
	/// </summary>
	void Start(){
        base.Start();
        twaWhite = goWhite.GetComponent<TweenAlpha>();
        thunder();
        goImg.SetActive(true);
        goED1Last.SetActive(false);
        uilText.text = texts[0];
        uisImg.spriteName = "ED04";
        gcPP.setCompEnd01();
        gcPP.setPPEndingState(EnumEndingState.StoryED1Now.ToString());

        if (gcGm.bEDinGallery){
            goCancelBtn.SetActive(true);
        }else{
            goCancelBtn.SetActive(false);
        }
        gcGm.setBgm(EnumBGMName.BGM7.ToString(),true);
    }

    /// <summary>
    /// Every call plays the sound and pulses Next, even past tap 7 where the default case does
    /// nothing. Taps 3 and 4 swap the picture and the line together. Tap 7 hides the text and shows
    /// goED1Last.
    /// </summary>
    public void nextText(){
        gcGm.setOneShot(EnumSEName.button.ToString());
        BtnScaling(twsNext);
        iTapNo++;
        switch (iTapNo){
            case 1:
                fadeInTextChange(texts[1]);
                break;
            case 2:
                goText.SetActive(true);
                fadeInTextChange(texts[2]);
                break;
            case 3:
                fadeInImageChange("ED05");
                fadeInTextChange(texts[3]);
                break;
            case 4:
                fadeInImageChange("ED07");
                fadeInTextChange(texts[4]);
                break;
            case 5:
                fadeInTextChange(texts[5]);
                break;
            case 6:
                fadeInTextChange(texts[6]);
                break;
            case 7:
                goED1Last.SetActive(true);
                goText.SetActive(false);
                if (gcGm.bEDinGallery){
                    uisNext.spriteName = "button_Close_Large";
                    goNext.GetComponent<BtnMng>().strFuncName = EnumFuncName.closeThisObj.ToString();
                }else{
                    uisNext.spriteName = "button_reset";
                    goNext.GetComponent<BtnMng>().strFuncName = EnumFuncName.gameReset.ToString();
                }
                break;
            default:
                break;
        }
    }

    //---------スタート演出
    void thunder(){
        // Locks Next for the whole flash. With the waits below, flashes fire at 1.0, 2.0, 2.3 and
        // 2.7 s, and Next unlocks at 3.0 s.
        bcNext.enabled = false;
        StartCoroutine("waitForThunder");
    }
    IEnumerator waitForThunder(){
        yield return new WaitForSeconds(1.0f);
        goWhite.SetActive(true);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(1.0f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.3f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.4f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.3f);
        bcNext.enabled = true;  
    }
}

/// <summary>
/// Second ending: nineteen text entries over eighteen steps, with steps 16 and 17 advanced by a
/// timer instead of taps.
/// </summary>
public class StoryED2 : StoryED {
    public GameObject goWhite;
    public GameObject goED2Last;
    private TweenAlpha twaWhite;
    public GameObject goCancelBtn;
    /// <summary>
    /// Index 7 is empty and never shown. Steps up to 6 use texts[step], and from step 7 the switch
    /// uses texts[step + 1], so step 17 shows index 18.
    /// </summary>
    string[] texts = {
        "・・・！",
        "反撃・・しないの・・",

        "あなたは私にだまされたのよ？\nここまでお人よしが過ぎると\nただのお馬鹿ね",

        "それとも優しくしたら私が\n心変わりするとでも思った？！",

        "魔女様・・・",

        "私・・あなたを殺せない・・！\nあなたはいい人だもの！",

		"森の外へ出ましょう！\n一緒に魔女狩りから逃げるの！",

        "",
        "ハアハア・・",

        "ここまでくれば大丈夫！\n奴らはこの道を知らないわ・・",

        "私・・お母さんが殺されて・・\nでも魔女狩りに逆らうのは怖くて・・",

        "魔女がいなくなれば\nお母さんみたいに\n巻き添えで殺される人は\nいなくなるって・・",

        "でも・・あなたとの\n思い出を思い出したら\nあなたともっと一緒に\n居たくなっちゃった・・",

        "私と一緒に\nだれも追ってこれない・・\n遠くへ逃げましょう",

        "・・・？！",
        "どうして・・",

        "ああっ！・・・",

        "ごめんなさい・・・",

        "魔女様・・・"
    };


	/// <summary>
	/// Set up like StoryED1, but with end 02, the StoryED2Now state and BGM8; firstScene sets step
	/// 0, and no flash runs at the start.
	/// </summary>
	void Start(){
        base.Start();
        twaWhite = goWhite.GetComponent<TweenAlpha>();
        firstScene();
        gcPP.setCompEnd02();
        gcPP.setPPEndingState(EnumEndingState.StoryED2Now.ToString());

        if (gcGm.bEDinGallery){
            goCancelBtn.SetActive(true);
        }else{
            goCancelBtn.SetActive(false);
        }
        gcGm.setBgm(EnumBGMName.BGM8.ToString(),true);
    }

    //step0
    void firstScene(){
        goImg.SetActive(true);
        uisImg.spriteName = "ED07";
        goText.SetActive(true);
        uilText.text = texts[0];
        goED2Last.SetActive(false);
    }

    /// <summary>
    /// Steps 16 and 17 are triggered by scED2LastScene, so they skip the button sound, though Next
    /// still pulses.
    /// </summary>
    public void nextText(){
        BtnScaling(twsNext);
        iTapNo++;
        if (iTapNo == 16 || iTapNo == 17){

        }else{
            gcGm.setOneShot(EnumSEName.button.ToString());
        }
        switch (iTapNo){
            case 1:
                fadeInTextChange(texts[1]);
                break;
            case 2:
                fadeInTextChange(texts[2]);
                break;
            case 3:
                fadeInTextChange(texts[3]);
                break;
            case 4:
                fadeInTextChange(texts[4]);
                break;
            case 5:
                fadeInImageChange("ED08");
                fadeInTextChange(texts[5]);
                break;
            case 6:
                fadeInTextChange(texts[6]);
                break;
            case 7:
                fadeInImageChange("ED09");
                fadeInTextChange(texts[8]);
                break;
            case 8:
                fadeInTextChange(texts[9]);
                break;
            case 9:
                fadeInTextChange(texts[10]);
                break;
            case 10:
                fadeInTextChange(texts[11]);
                break;
            case 11:
                fadeInTextChange(texts[12]);
                break;
            case 12:
                fadeInTextChange(texts[13]);
                break;
            case 13:
                fadeInImageChange("ED10");
                fadeInTextChange(texts[14]);
                break;
            case 14:
                fadeInTextChange(texts[15]);
                break;
            case 15:
                // Step 15 starts the flash, the ED11 picture, texts[16] and the timer that plays
                // the automatic steps.
                thunder();
                fadeInImageChange("ED11");
                fadeInTextChange(texts[16]);
                StartCoroutine("scED2LastScene");
                break;
            case 16:
                fadeInTextChange(texts[17]);
                goImg.SetActive(false);
                // Hides the picture and sets this object's own UISprite to "Red", so the root
                // needs a UISprite.
                gameObject.GetComponent<UISprite>().spriteName = "Red";
                break;
            case 17:
                fadeInTextChange(texts[18]);
                break;
            case 18:
                goED2Last.SetActive(true);
                goText.SetActive(false);

                if (gcGm.bEDinGallery){
                    uisNext.spriteName = "button_Close_Large";
                    goNext.GetComponent<BtnMng>().strFuncName = EnumFuncName.closeThisObj.ToString();
                }else{
                    uisNext.spriteName = "button_reset";
                    goNext.GetComponent<BtnMng>().strFuncName = EnumFuncName.gameReset.ToString();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides Next so the player cannot add taps. It calls nextText at 3 s and 6 s for steps 16 and
    /// 17, then shows Next at 9 s for the final step 18.
    /// </summary>
    IEnumerator scED2LastScene(){
        goNext.SetActive(false);
        yield return new WaitForSeconds(3f);
        nextText();
        yield return new WaitForSeconds(3f);
        nextText();
        yield return new WaitForSeconds(3f);
        goNext.SetActive(true);
    }

    //---------thunder
    void thunder(){
        // Same timing as StoryED1's flash: flashes at 1.0, 2.0, 2.3 and 2.7 s, and unlock at 3.0
        // s.
        bcNext.enabled = false;
        StartCoroutine("waitForThunder");
    }
    IEnumerator waitForThunder(){
        yield return new WaitForSeconds(1f);
        goWhite.SetActive(true);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(1f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.3f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.4f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.3f);
        bcNext.enabled = true;
    }
}

/// <summary>
/// Third ending: steps 11 to 16 are played by scED3LastScene, and the scene's own music object
/// plays instead of the manager's BGM until the last step.
/// </summary>
public class StoryED3 : StoryED {
    public GameObject goWhite;
    public GameObject goED3Last;
    private TweenAlpha twaWhite;
    public GameObject goCancelBtn;

    IEnumerator m_Coroutine;
    IEnumerator n_Coroutine;

    /// <summary>
    /// AudioSource holder for this ending's music. Start activates it after clearing the manager's
    /// BGM with an empty name, and scED3LastScene fades it out.
    /// </summary>
    public GameObject goStoryED3BGM;

    /// <summary>
    /// Steps 0 to 15 use texts[step] directly; step 16 shows the last panel instead of a line.
    /// </summary>
    string[] texts = {
        "・・・！",//0
        "魔女・・様・・",
        "許してくれるの・・・？",
        "あなたをだまして・・・\n殺そうとした私を・・",
        "・・・",//4
        "魔女様、私、どうしたらいいか\nわからなくなっちゃった・・・",
        "私・・お母さんが殺されて・・\nでも魔女狩りに逆らうのは怖くて・・",
        "魔女がいなくなれば\nお母さんみたいに\n巻き添えで殺される人は\nいなくなるって・・",
        "でも・・あなたのような人が魔女なら\n\n本当にいなくなればいいのは\n魔女狩りなんだわ・・",
        "でも、殺したり殺されたり\nなんてもういや\nねえ魔女様",
        "私・・行きたくないな\n外の世界に",
        "ずっとずっとここにいたいな",
        "いいかな？",
        "私も手伝うから",
        "もっともっと、深い深い",
        "魔女狩りの来れない\n霧の魔法の森を作りましょう"
    };

    void Start()
    {
        base.Start();
        twaWhite = goWhite.GetComponent<TweenAlpha>();
        firstScene();
        gcPP.setCompEnd03();
        gcPP.setPPEndingState(EnumEndingState.StoryED3Now.ToString());

        if (gcGm.bEDinGallery){
            goCancelBtn.SetActive(true);
        }else{
            goCancelBtn.SetActive(false);
        }
        gcGm.setBgm(string.Empty,true);
        goStoryED3BGM.SetActive(true);
    }

    //step0
    void firstScene()
    {
        goImg.SetActive(true);
        uisImg.spriteName = "ED12";
        goText.SetActive(true);
        uilText.text = texts[0];
        goED3Last.SetActive(false);
    }

    /// <summary>
    /// Steps 11 to 16 come from the timer, so they skip the pulse and the sound.
    /// </summary>
    public void nextText(){
        iTapNo++;
        if (iTapNo >= 11 && iTapNo <= 16){

        }else{
            BtnScaling(twsNext);
            gcGm.setOneShot(EnumSEName.button.ToString());
        }
        switch (iTapNo){
            case 1:
                fadeInTextChange(texts[1]);
                break;
            case 2:
                fadeInTextChange(texts[2]);
                break;
            case 3:
                fadeInTextChange(texts[3]);
                break;
            case 4:
                fadeInImageChange("ED13");
                fadeInTextChange(texts[4]);
                break;
            case 5:
                fadeInTextChange(texts[5]);
                break;
            case 6:
                fadeInTextChange(texts[6]);
                break;
            case 7:
                fadeInTextChange(texts[7]);
                break;
            case 8:
                fadeInTextChange(texts[8]);
                break;
            case 9:
                fadeInTextChange(texts[9]);
                break;
            case 10:

                // Step 10 fades the picture to common_black and starts the timed finale.
                fadeInImageChange("common_black");
                fadeInTextChange(texts[10]);
                StartCoroutine("scED3LastScene");
                break;
            case 11:
                fadeInTextChange(texts[11]);
                break;
            case 12:
                fadeInTextChange(texts[12]);
                break;
            case 13:
                fadeInTextChange(texts[13]);
                break;
            case 14:
                fadeInTextChange(texts[14]);
                break;
            case 15:
                fadeInTextChange(texts[15]);
                break;
            case 16:
                fadeInImageChange("ED14");
                goED3Last.SetActive(true);
                goText.SetActive(false);

                // The gallery branch below replaces this sprite. The music fade began 17 s earlier
                // and lasted 5 s, so only BGM10 plays from here.
                uisNext.spriteName = "button_reset";
                gcGm.setBgm(EnumBGMName.BGM10.ToString(),true);

                if (gcGm.bEDinGallery){
                    uisNext.spriteName = "button_Close_Large";
                    goNext.GetComponent<BtnMng>().strFuncName = EnumFuncName.closeThisObj.ToString();
                }else{
                    uisNext.spriteName = "button_reset";
                    goNext.GetComponent<BtnMng>().strFuncName = EnumFuncName.gameReset.ToString();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides Next and fades the music out over 5 s in parallel. nextText runs at 2.5, 5.0, 7.5,
    /// 10.0 and 12.5 s for steps 11 to 15, then at 17.0 s for step 16, after which Next returns for
    /// the close or reset tap.
    /// </summary>
    IEnumerator scED3LastScene()
    {
        goNext.SetActive(false);
        //ざー
        StartCoroutine(waitForUpDownSE("DOWN", goStoryED3BGM));
        yield return new WaitForSeconds(2.5f);
        nextText();
        yield return new WaitForSeconds(2.5f);
        nextText();
        yield return new WaitForSeconds(2.5f);
        nextText();
        yield return new WaitForSeconds(2.5f);
        nextText();
        yield return new WaitForSeconds(2.5f);
        nextText();
        yield return new WaitForSeconds(4.5f);
        nextText();
        goNext.SetActive(true);
    }

    //---------thunder
    void thunder()
    {
        // Like the other flashes, but it also plays goWhite's AudioSource and keeps Next greyed
        // until the 3.0 s unlock.
        goWhite.GetComponent<AudioSource>().Play();
        bcNext.enabled = false;
        colorChange(uisNext, false);
        StartCoroutine("waitForThunder");
    }
    IEnumerator waitForThunder()
    {
        yield return new WaitForSeconds(1f);
        goWhite.SetActive(true);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(1f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.3f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.4f);
        twaWhite.ResetToBeginning();
        twaWhite.Play();
        yield return new WaitForSeconds(0.3f);
        bcNext.enabled = true;
        colorChange(uisNext, true);
    }

    /// <summary>
    /// "UP" starts silent, activates the object and raises the volume to 1 over 3 s. "DOWN" starts
    /// at 1, lowers to 0 over 5 s, then deactivates the object. Any other string does nothing, and
    /// pitch stays 1 in both.
    /// </summary>
    IEnumerator waitForUpDownSE(string vol ,GameObject seObj){
        AudioSource asObj = seObj.GetComponent<AudioSource>();
        if (vol == "UP"){
            asObj.volume = 0f;
            seObj.SetActive(true);
            iTween.AudioTo(seObj, 1f, 1f, 3.0f);
            yield return new WaitForSeconds(3.0f);
        }else if(vol == "DOWN"){
            asObj.volume = 1f;
            iTween.AudioTo(seObj, 0f, 1f ,5.0f);
            yield return new WaitForSeconds(5.0f);
            seObj.SetActive(false);
        }
        
    }
}
#endregion

#region //Story1からの変更点
/// <summary>
/// Sample popup that shows placeholder lines over four taps.
/// </summary>
public class StoryLv01_01 : Story {
	// Use this for initialization
	void Start() { }

    /// <summary>
    /// Taps 1 to 3 replace the text, and tap 4 also makes Next a close button through
    /// changeCloseBtn. Later taps match no case and only keep raising iTapNo.
    /// </summary>
    public void nextStory()
    {
        iTapNo++;
        switch (iTapNo){
		    case 1:
                uilText.text = "text01";
				break;
            case 2:
                uilText.text = "text02";
                break;
            case 3:
                uilText.text = "text03";
                break;
            case 4:
                uilText.text = "text04";
                changeCloseBtn();
                break;
        }
	}
}
#endregion
#endregion
