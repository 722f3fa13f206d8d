using UnityEngine;

namespace MyLibrary.MyDataType {
	/// <summary>
	/// Sorting layer names given to a renderer by MyMethod.setParrent.
	/// </summary>
	public enum EnumSortName { Under }

	/// <summary>
	/// Where a BtnMng sends its message: the object tagged "Manager", or its own pop-up (the button
	/// itself first, then its parents).
	/// </summary>
	public enum EnumBtnTarget { Manager, PopUp }

	/// <summary>
	/// Tags of the story pop-ups, as GameMng.closeStoryItemPopUp takes them.
	/// </summary>
	public enum EnumObjName { Story, EDStory }

	/// <summary>
	/// The screen a closed pop-up returns to.
	/// </summary>
	public enum EnumBtnTransition { GalleryStoryClose, GalleryEDStoryClose }

	public enum EnumFuncName { closeThisObj, gameReset }

	/// <summary>
	/// The ending being played, as PPMng saves it.
	/// </summary>
	public enum EnumEndingState { StoryED1Now, StoryED2Now, StoryED3Now }

	/// <summary>
	/// A falling card's object and its components.
	/// </summary>
	public struct ObjTrumpType {
		public GameObject goObj;
		public UISprite uisObj;
		public UISpriteAnimation uisaObj;
		public TweenPosition twpObj;
		public TweenAlpha twaObj;
	}
}
