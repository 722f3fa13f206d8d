/*
 * Moves a smog sprite across the screen without end. Each pass tweens at a random height from x
 * -541 to 629, waits out the tween, then starts the next pass. Only the first pass is delayed, by
 * 0 to 10 seconds.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;
using MyLibrary.MyDataType;

public class SmogScroll : MonoBehaviour
{
	TweenPosition twpObj;
	float fPosY;
	float fFromPosX = -541f, fToPosX = 629f;
	bool firstFlg = true;
	
	void Awake()
	{
		twpObj= gameObject.GetComponent<TweenPosition>();
	}
	
	// Use this for initialization
	void Start ()
	{
		change();
	}
	
	
	
	
	void change()
	{
		StartCoroutine("waitForChange");	
	}
	IEnumerator waitForChange()
	{	
		if(firstFlg){
			float fInterval = Random.Range(0f,10f);
			yield return new WaitForSeconds(fInterval);
			firstFlg = false;
		}
		fPosY = Random.Range(-416f, 447f);
		twpObj.from = new Vector3(fFromPosX,fPosY,0);
		twpObj.to = new Vector3(fToPosX,fPosY,0);
		twpObj.ResetToBeginning();
		twpObj.PlayForward();
		// The wait below uses this newly drawn duration of 8 to 13 seconds.
		twpObj.duration = Random.Range(8f, 13f);
		yield return new WaitForSeconds(twpObj.duration);
		change();
	}
}
