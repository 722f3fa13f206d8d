/*
 * Popup whose closeThisObj destroys its own object, then unloads unused assets.
 */
using UnityEngine;
using MyLibrary;
using MyLibrary.MyDataType;

public class PopUpSocial : MonoBehaviour
{
	GameMng gcGm;
	
	// Use this for initialization
	void Start()
	{
	
	}
	
	void closeThisObj(){
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
}
