/*
 * Splits CSV text into a two-dimensional string grid indexed [column, row], using one shared regex
 * that understands quoted fields and doubled quotes.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;
using DG.Tweening;

public class CSVReader : MonoBehaviour {

    /// <summary>
    /// Each match is one field: an empty field just before a comma or line break, a quoted field
    /// whose content may hold "" pairs, or an unquoted run without commas or line breaks.
    /// </summary>
    private static Regex CsvParser = new Regex("(((?<x>(?=[,\\r\\n]+))|\"(?<x>([^\"]|\"\")+)\"|(?<x>[^,\\r\\n]+)),?)", RegexOptions.ExplicitCapture);

	// 그리드에 있는 값들을 | 와 줄바꿈으로 구분된 문자열로 만드는 디버깅용 함수
	public static void DebugOutputGrid (string[,] grid) {
		string textOutput = string.Empty;
		for (int y = 0; y < grid.GetUpperBound(1); y++) {
			for (int x = 0; x < grid.GetUpperBound(0); x++) {
				textOutput += grid[x,y];
				textOutput += "|";
			}
			textOutput += "\n";
		}
	}

    public static string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Split("\n"[0]);

		// find the max number of columns
		int count = 0;
		foreach (string line in lines)
		{
			string[] row = SplitCsvLine(line);
			count = Mathf.Max(count, row.Length);
		}

		// Create new array and populate
		string[,] outputGrid = new string[count + 1, lines.Length + 1];
		for (int y = 0; y < lines.Length; y++)
		{
			string[] row = SplitCsvLine(lines[y]);
			for (int x = 0; x < row.Length; x++)
			{
				outputGrid[x, y] = row[x];

				// Doubled quotes left inside quoted fields are collapsed back to single quote
				// characters.
				outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
			}
		}

		return outputGrid;
	}
	public static string[] SplitCsvLine(string line)
	{
		return (from Match m in CsvParser.Matches(line)
				select m.Groups[1].Value).ToArray();
	}


}
