using UnityEngine;

namespace MyLibrary_CSVLoad {
	public class MyCSVLoad {
		/// <summary>
		/// A table from a CSV text: one row a line, column 0 the key and column 1 the text (which may
		/// hold further commas).
		/// </summary>
		public static string[,] _CSVLoad(TextAsset taCSV) {
			string[] strArrLine = taCSV.text.Replace("\r", "").Trim('\n').Split('\n');
			string[,] sTable = new string[strArrLine.Length, 2];
			for (int i = 0; i < strArrLine.Length; i++) {
				string[] strArrCell = strArrLine[i].Split(new char[] { ',' }, 2);
				sTable[i, 0] = strArrCell[0];
				sTable[i, 1] = strArrCell.Length > 1 ? strArrCell[1] : "";
			}
			return sTable;
		}

		/// <summary>
		/// Each mark becomes a line break.
		/// </summary>
		public static string _TextReplacement(string strText, char cMark) {
			return strText.Replace(cMark, '\n');
		}
	}
}
