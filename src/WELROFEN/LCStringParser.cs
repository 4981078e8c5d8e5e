// CSV text to and from a list of rows, each row a Hashtable of string cells keyed by the header's column names.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace WELROFEN {
    public static class LCStringParser {
        /// <summary>
        /// With no column name, the first line is the header.
        /// </summary>
        public static bool ParseCSVToTableList(string csv, out List<Hashtable> tableList) {
            return ParseCSVToTableList(csv, out tableList, string.Empty);
        }

        // The header is the first line, or with a firstColumnName the first line whose first cell is that name; lines above it are skipped.
        public static bool ParseCSVToTableList(string csv, out List<Hashtable> tableList, string firstColumnName) {
            // tableList stays null on every false return.
            tableList = null;
            if (string.IsNullOrEmpty(csv)) {
                return false;
            }

            // Every line from SplitCSV has at least one cell, so reading [0] below is always in
            // range.
            List<List<string>> lines = SplitCSV(csv);
            int headerLine = 0;
            if (!string.IsNullOrEmpty(firstColumnName)) {
                while (headerLine < lines.Count && lines[headerLine][0] != firstColumnName) {
                    headerLine++;
                }
            }
            // False when no line matches firstColumnName, or when the text holds only blank lines.
            if (headerLine >= lines.Count) {
                return false;
            }

            List<string> header = lines[headerLine];
            tableList = new List<Hashtable>();
            for (int i = headerLine + 1; i < lines.Count; i++) {
                Hashtable row = new Hashtable();
                for (int j = 0; j < header.Count; j++) {
                    // Short rows are padded with empty strings and cells past the header are
                    // dropped: header id,name and row 7 give id 7 and an empty name. A repeated
                    // column name keeps the later cell.
                    row[header[j]] = j < lines[i].Count ? lines[i][j] : string.Empty;
                }
                tableList.Add(row);
            }
            return true;
        }

        /// <summary>
        /// Writes sortOrderList as the header, then each row's cells in that order. A column
        /// missing from a row becomes an empty cell, and keys not in the list are left out. Every
        /// line, the last included, ends with a line feed, and the quoting matches SplitCSV, so the
        /// text reads back.
        /// </summary>
        public static bool ParseTableListToCSV(List<Hashtable> tableList, out string csv, List<string> sortOrderList) {
            csv = null;
            if (tableList == null) {
                return false;
            }

            StringBuilder builder = new StringBuilder();
            AppendLine(builder, sortOrderList);
            foreach (Hashtable row in tableList) {
                List<string> cells = new List<string>();
                foreach (string column in sortOrderList) {
                    cells.Add(row[column] == null ? string.Empty : row[column].ToString());
                }
                AppendLine(builder, cells);
            }
            csv = builder.ToString();
            return true;
        }

        private static void AppendLine(StringBuilder builder, List<string> cells) {
            for (int i = 0; i < cells.Count; i++) {
                if (i > 0) {
                    builder.Append(',');
                }
                string cell = cells[i];
                // A cell holding a comma, quote or line break is wrapped in quotes with its inner
                // quotes doubled, so He said "hi" becomes "He said ""hi""" and the reader restores
                // it.
                if (cell.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0) {
                    builder.Append('"').Append(cell.Replace("\"", "\"\"")).Append('"');
                } else {
                    builder.Append(cell);
                }
            }
            builder.Append('\n');
        }

        // Quoted cells may hold commas, line breaks and "" for a quote; blank lines are dropped.
        private static List<List<string>> SplitCSV(string csv) {
            List<List<string>> lines = new List<List<string>>();
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            // quoted is true between an opening and a closing quote. lineHasText marks that the
            // line has any cell, even an empty one, so the line is kept.
            bool quoted = false;
            bool lineHasText = false;

            for (int i = 0; i < csv.Length; i++) {
                char c = csv[i];
                if (quoted) {
                    // A doubled quote inside quotes yields one quote, and its second character is
                    // skipped.
                    if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"') {
                        cell.Append('"');
                        i++;
                    } else if (c == '"') {
                        quoted = false;
                    } else {
                        cell.Append(c);
                    }
                } else if (c == '"') {
                    quoted = true;
                    lineHasText = true;
                } else if (c == ',') {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                    lineHasText = true;
                } else if (c == '\r' || c == '\n') {
                    // CR LF is taken as one line break.
                    if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n') {
                        i++;
                    }
                    if (lineHasText) {
                        cells.Add(cell.ToString());
                        lines.Add(cells);
                    }
                    cells = new List<string>();
                    cell.Length = 0;
                    lineHasText = false;
                } else {
                    cell.Append(c);
                    lineHasText = true;
                }
            }
            // The last line is kept even without a final line break; an unclosed quote puts the
            // rest of the text into its cell.
            if (lineHasText) {
                cells.Add(cell.ToString());
                lines.Add(cells);
            }
            return lines;
        }
    }
}
