using UnityEngine;
using MyLibrary.MyDataType;

/// <summary>
/// A button: on NGUI's OnClick it sends strFuncName, with strArrArg when that is not empty, to the
/// Manager or to its own pop-up.
/// </summary>
public class BtnMng : MonoBehaviour {
	public EnumBtnTarget BtnTarget;
	public string strFuncName;
	public string[] strArrArg = new string[0];

	void OnClick() {
		if (BtnTarget == EnumBtnTarget.Manager) {
			GameObject goManager = GameObject.FindWithTag("Manager");
			if (strArrArg.Length > 0) {
				goManager.SendMessage(strFuncName, strArrArg);
			} else {
				goManager.SendMessage(strFuncName);
			}
		} else if (strArrArg.Length > 0) {
			// The pop-up is the button itself or one of its parents.
			gameObject.SendMessageUpwards(strFuncName, strArrArg);
		} else {
			gameObject.SendMessageUpwards(strFuncName);
		}
	}
}
