/*
 * Reads CSV text stored as a Resources TextAsset into a string grid indexed [row, column].
 * BM_CSVFileReader loads the asset and passes its text to BM_CSVSplitCsvGrid, which splits on
 * newlines, sizes the grid from the widest row and parses each line with BM_CSVSplitCsvLine.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class BM_cFileManager {
    static void BM_CSVDebugOutputGrid(string[,] grid) {
        string textOutput = "BM_cFileManager\n";

        for (int y = 0; y <= grid.GetUpperBound(0); y++) {
            for (int x = 0; x <= grid.GetUpperBound(1); x++) {
                textOutput += grid[y, x];
                textOutput += "|";
            }
            textOutput += "\n";
        }
    }

    static string[,] BM_CSVSplitCsvGrid(string csvText) {
        string[] lines = csvText.Split("\n"[0]);

        int width = 0;
        for (int i = 0; i < lines.Length; i++) {
            string[] row = BM_CSVSplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }

        string[,] outputGrid = new string[lines.Length - 1, width - 1];
        for (int y = 0; y < lines.Length - 1; y++) {
            string[] row = BM_CSVSplitCsvLine(lines[y]);
            for (int x = 0; x < width - 1; x++) {
                outputGrid[y, x] = ((x < row.Length - 1) ? row[x] : string.Empty + 0);

                // This line was to replace "" with " in my output. 
                // Include or edit it as you wish.
                outputGrid[y, x] = outputGrid[y, x].Replace("\"\"", "\"");
            }
        }
        return outputGrid;
    }

    // splits a CSV row 
    static string[] BM_CSVSplitCsvLine(string line) {
        // Each match is one field: an empty field before a comma or line end, a double-quoted
        // field with doubled inner quotes, or a run without commas or line breaks; outer quotes
        // are not captured.
        return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line,
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }

    public static void BM_CSVFileReader(out string[,] csvArray, string strPath) {
        TextAsset txtFile = Resources.Load<TextAsset>(strPath);
        // A missing asset yields null rather than an exception, so callers must check csvArray.
        if (txtFile == null) {
            csvArray = null;
            return;
        }

        //progress loading file
        csvArray = BM_CSVSplitCsvGrid(txtFile.text);
    }
}
