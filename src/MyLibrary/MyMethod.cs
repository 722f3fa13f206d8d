using UnityEngine;

namespace MyLibrary {
	public class MyMethod {
		/// <summary>
		/// A copy, in the scene, of the asset under path in Resources.
		/// </summary>
		public static GameObject setInstantiate(string strPath) {
			return (GameObject)Object.Instantiate(Resources.Load(strPath));
		}

		/// <summary>
		/// Puts the child under the parent with the scale and local position given; the sort name goes
		/// to the child's renderer where it has one.
		/// </summary>
		public static void setParrent(ref GameObject goChild, ref GameObject goParent, Vector3 v3Scale, Vector3 v3Pos, string strSortName) {
			goChild.transform.parent = goParent.transform;
			goChild.transform.localScale = v3Scale;
			goChild.transform.localPosition = v3Pos;
			Renderer rdChild = goChild.GetComponent<Renderer>();
			if (rdChild != null) {
				rdChild.sortingLayerName = strSortName;
			}
		}

		/// <summary>
		/// Rounds to iDigits decimals, halves away from zero.
		/// </summary>
		public static double ToHalfAdjust(double dValue, int iDigits) {
			return System.Math.Round(dValue, iDigits, System.MidpointRounding.AwayFromZero);
		}
	}
}
