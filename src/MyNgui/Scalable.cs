/*
 * Computes one shared pixel offset from how far the screen's aspect ratio exceeds a reference
 * ratio, then shifts NGUI objects by it. Callers set E_Direction and E_WidthSize first. getDiffPos
 * then takes the short-over-long ratio (width/height when Vertical, height/width otherwise) and
 * looks up a coefficient from its ToHalfAdjust value. It multiplies that coefficient by the
 * ratio's excess over the detailed reference and stores the product in the static
 * fScalableDiffPos. execAdjustPos reads that static, so it must run after getDiffPos; until then
 * the offset is 0, and all state here is static and shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyNgui {
	/// <summary>
	/// NGUI制作用スクリプト
	/// </summary>
	public class Scalable : MonoBehaviour {
		/// <summary>
		/// スケーラブルごとに分けるための測定基準
		/// </summary>
		public static float fJudgeScaleVertical = 0.56f;

		/// <summary>
		/// スケーラブルごとに分けるための測定基準_詳細値
		/// </summary>
		public static float fJudgeScaleDetailVertical = 0.5633188f;
		
		/// <summary>
		/// スケーラブルごとに分けるための測定基準
		/// </summary>
		public static float fJudgeScaleHorizontal = 0.56f;
		
		/// <summary>
		/// スケーラブルごとに分けるための測定基準_詳細値
		/// </summary>
		public static float fJudgeScaleDetailHorizontal = 0.5626535f;

		/// <summary>
		/// iphoneスケーラブルで差を出すための倍率(縦のとき)
		/// </summary>
		public static float getScalableVerticalCoefficient(float fSplitRatio){
			// Bands are tested top to bottom, and the first band whose switch handles E_WidthSize
			// returns. Only Size640 and Size1080 have values here, so Size1136 or Size1920 always
			// ends at return 0. A ratio of 0.61 satisfies the 0.59–0.61 band first, so it gets
			// 969.88245 (Size640) rather than the 0.61–0.63 value.
			if (0.66f <= fSplitRatio && fSplitRatio <= 0.68f){
				switch (E_WidthSize){
				case enumWidthSize.Size640:return 857.5318f;
				case enumWidthSize.Size1080:return 1451.8114f;
				}
			}
			if (0.74f <= fSplitRatio && fSplitRatio <= 0.76f){
				switch (E_WidthSize){
				case enumWidthSize.Size640:return 756.23267f;
				case enumWidthSize.Size1080:return 1287.5562f;
				}
			}
			if (0.59000003f <= fSplitRatio && fSplitRatio <= 0.61f){
				switch (E_WidthSize){
				case enumWidthSize.Size640:return 969.88245f;
				case enumWidthSize.Size1080:return 1635.714f;
				}
			}
			if (0.61f <= fSplitRatio && fSplitRatio <= 0.63f){
				switch (E_WidthSize){
				case enumWidthSize.Size640:return 916.0003f;
				case enumWidthSize.Size1080:return 1553.8953f;
				}
			}
			// The else pairs only with this band, so any ratio outside 0.58–0.59999996 that did
			// not return earlier lands in the default; for example 0.70 with Size640 gives
			// 916.0003, the same value as the 0.61–0.63 band.
			if (0.58f <= fSplitRatio && fSplitRatio <= 0.59999996f){
				switch (E_WidthSize){
				case enumWidthSize.Size640:return 961.7992f;
				case enumWidthSize.Size1080:return 1709.0406f;
				}
			}
			else{
				switch (E_WidthSize){
				case enumWidthSize.Size640:return 916.0003f;
				case enumWidthSize.Size1080:return 1553.8953f;
				}
			}
			// Reached only when no switch matched E_WidthSize; a zero coefficient makes getDiffPos
			// store an offset of 0.
			return 0;
		}
		
		/// <summary>
		/// iphoneのスケーラブルで差を出すための倍率（縦に寸法が合っている時）
		/// </summary>
		public enum enumWidthSize {
			/// <summary>
			/// An unassigned E_WidthSize reads as Size640, since a static enum field starts at the
			/// first member.
			/// </summary>
			Size640,
			Size1080,
			Size1136,
			Size1920,
		};
		
		/// <summary>
		/// iphoneスケーラブルで差を出すための倍率(横のとき)
		/// </summary>
		public static float getScalableHorizontalCoefficient(float fSplitRatio){
			Debug.Log ("fSplitRatio => " + fSplitRatio);
			// Same band order and default as the vertical table, but keyed on Size1136 and
			// Size1920; Size640 or Size1080 falls through to return 0.
			if (0.66f <= fSplitRatio && fSplitRatio <= 0.68f){
				switch (E_WidthSize){
				case enumWidthSize.Size1136:return 846.04645f;
				case enumWidthSize.Size1920:return 1448.2483f;
				}
			}
			if (0.74f <= fSplitRatio && fSplitRatio <= 0.76f){
				switch (E_WidthSize){
				case enumWidthSize.Size1136:return 754.2636f;
				case enumWidthSize.Size1920:return 1289.1678f;
				}
			}
			if (0.59000003f <= fSplitRatio && fSplitRatio <= 0.61f){
				switch (E_WidthSize){
				case enumWidthSize.Size1136:return 930.6377f;
				case enumWidthSize.Size1920:return 1633.3508f;
				}
			}
			if (0.61f <= fSplitRatio && fSplitRatio <= 0.63f){
				switch (E_WidthSize){
				case enumWidthSize.Size1136:return 900.6692f;
				case enumWidthSize.Size1920:return 1555.8206f;
				}
			}
			if (0.58f <= fSplitRatio && fSplitRatio <= 0.59999996f){
				switch (E_WidthSize){
				case enumWidthSize.Size1136:return 955.51385f;
				case enumWidthSize.Size1920:return 1668.8157f;
				}
			}
			else{
				switch (E_WidthSize){
				case enumWidthSize.Size1136:return 900.6692f;
				case enumWidthSize.Size1920:return 1555.8206f;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// スケーラブルの値を測る
		/// </summary>
		public static void getDiffPos(){
			// Worked example: a vertical 1080×1440 screen gives 0.75, and the excess over
			// 0.5633188 is 0.1866812. With the 0.74–0.76 band at Size1080 (1287.5562), the stored
			// offset is about 240.36.
			if(E_Direction == enumDirection.Vertical){
				/* 縦画面 */
				float fSplitRatio		 = (float)(Screen.width)/(float)(Screen.height);
				
				/* 基準と異なる比率だった場合、 */
				float fSplitRatioHalf    = (float)MyLibrary.MyMethod.ToHalfAdjust(fSplitRatio,2);
				// When the ToHalfAdjust value equals the 0.56 reference, nothing is computed and
				// fScalableDiffPos keeps whatever it held before.
				if (fSplitRatioHalf != fJudgeScaleVertical){
					float fJudgeAreaHalf;

					/* その面での倍率 */
					float fScale;
					
					// Ratios at or below the detailed reference return early and leave
					// fScalableDiffPos unchanged, so this method never stores a negative offset.
					if (fJudgeScaleDetailVertical < fSplitRatio){
						/* {fJudgeArea-100}対0から，{fSplitRatio-fJudgeArea}だけ差が離れているため */
						fJudgeAreaHalf = fSplitRatio - fJudgeScaleDetailVertical;
					} 
					else {
						/* もし、最低ラインである、56%を切った場合はこれ以上下げられないので，強制終了 */
						return;
					}
					
					/* (fJudgeAreaHalf)をスクリーンサイズに代入したものに対する差を埋める倍率を得る */
					fScale = getScalableVerticalCoefficient(fSplitRatioHalf);
					
					/* スケーラブルのpotisionに使用する値を得る */
					fScalableDiffPos = fJudgeAreaHalf * fScale;
				}
			}else {
				/* 横画面 */
				float fSplitRatio		= (float)(Screen.height)/(float)(Screen.width);
				
				/* 基準と異なる比率だった場合、 */
				float fSplitRatioHalf  = (float)MyLibrary.MyMethod.ToHalfAdjust(fSplitRatio,2);
				if (fSplitRatioHalf != fJudgeScaleHorizontal){
					float fJudgeAreaHalf;
					
					/* その面での倍率 */
					float fScale;
					
					if (fJudgeScaleDetailHorizontal < fSplitRatio){
						/* {fJudgeArea-100}対0から，{fSplitRatio-fJudgeArea}だけ差が離れているため */
						fJudgeAreaHalf = fSplitRatio - fJudgeScaleDetailHorizontal;
					} 
					else {
						/* もし、最低ラインである、56%を切った場合はこれ以上下げられないので，強制終了 */
						return;
					}
					
					/* (fJudgeAreaHalf)をスクリーンサイズに代入したものに対する差を埋める倍率を得る */
					fScale = getScalableHorizontalCoefficient(fSplitRatioHalf);
					
					/* スケーラブルのpotisionに使用する値を得る */
					fScalableDiffPos = fJudgeAreaHalf * fScale;
				}
			}
		}
		
		/// <summary>
		/// スケーラブルの値からオブジェクトの位置を修正する
		/// </summary>
		public static void execAdjustPos(GameObject goObj,string strAdjustType){
			// Each call applies the offset again, so two calls on one object double the shift.
			// "Top" lowers y, "Under" raises it, "Left" adds to x and "Right" subtracts from it. z
			// is reset to 0, and any other string, including another letter case, leaves the
			// object untouched.
			switch (strAdjustType) {
			case "Top":
				goObj.transform.localPosition = new Vector3(goObj.transform.localPosition.x,goObj.transform.localPosition.y-fScalableDiffPos,0);
				break;
			case "Under":
				goObj.transform.localPosition = new Vector3(goObj.transform.localPosition.x,goObj.transform.localPosition.y+fScalableDiffPos,0);
				break;
			case "Left":
				goObj.transform.localPosition = new Vector3(goObj.transform.localPosition.x+fScalableDiffPos,goObj.transform.localPosition.y,0);
				break;
			case "Right":
				goObj.transform.localPosition = new Vector3(goObj.transform.localPosition.x-fScalableDiffPos,goObj.transform.localPosition.y,0);
				break;
			default:break;
			}
		}

		/// <summary>
		/// アプリが縦か横か
		/// </summary>
		public enum enumDirection {
			Vertical,
			Horizontal,
		};
		
		/// <summary>
		/// 判定する基準
		/// </summary>
		public static bool bScalable = false;
		
		/// <summary>
		/// Onに出す値
		/// </summary>
		public static float fScalableDiffPos = 0;
		
		/// <summary>
		/// アプリの縦横
		/// </summary>
		public static enumDirection E_Direction;
		
		/// <summary>
		/// デバイスの横幅サイズ
		/// </summary>
		public static enumWidthSize E_WidthSize;

		private static Dictionary<string,int> dp;
	}
}
