/*
 * Moves DataSet contents into Excel bytes, and reads Excel back into a DataTable, using NPOI.
 * Export either fills a template, expanding each marker row once per row of the matching table, or
 * writes one sheet per table. Both export routes format values through SetCell, which also swaps
 * coded values for display text via enumdic. Import reads the first sheet into string columns
 * through CellText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace GARVIVEX.Web
{
    /// <summary>
    /// Excel 导出与导入(NPOI)。
    /// 有模板时, 模板单元格中的标记 &amp;=表名.列名 所在行按表中的每一行数据填写;
    /// 无模板时, 每张表写为一个工作表, 首行为列名。enumdic: 列名 → (值 → 显示文字)
    /// </summary>
    public class AsposeExcelExporter
    {
        private const string Marker = "&=";

        public byte[] Export(DataSet ds, Stream template, Dictionary<string, Hashtable> enumdic)
        {
            IWorkbook book;
            if (template != null)
            {
                // WorkbookFactory detects the template's format, so the output keeps that format;
                // without a template the result is always the binary .xls format.
                book = WorkbookFactory.Create(template);
                for (int i = 0; i < book.NumberOfSheets; i++)
                    FillTemplateSheet(book.GetSheetAt(i), ds, enumdic);
            }
            else
            {
                book = new HSSFWorkbook();
                foreach (DataTable dt in ds.Tables)
                    WriteTableSheet(book, dt, enumdic);
                // An empty DataSet still produces a workbook with one blank sheet.
                if (book.NumberOfSheets == 0)
                    book.CreateSheet();
            }
            using (var ms = new MemoryStream())
            {
                book.Write(ms, true);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 读取第一个工作表: 首行为列名, 其余各行为数据(空单元格为 DBNull, 其余为文字)
        /// </summary>
        public DataTable Import(Stream stream)
        {
            var book = WorkbookFactory.Create(stream);
            var sheet = book.GetSheetAt(0);
            var dt = new DataTable(sheet.SheetName);
            // The first physical row supplies the column names; a sheet with no rows yields a
            // table with no columns.
            var header = sheet.GetRow(sheet.FirstRowNum);
            if (header == null) return dt;
            // Maps each DataTable column index to the sheet column it came from, because blank and
            // repeated header names are skipped.
            var columns = new List<int>();
            for (int c = header.FirstCellNum; c < header.LastCellNum; c++)
            {
                var name = CellText(header.GetCell(c));
                // Names are trimmed before the duplicate test, so "Name" and " Name " collapse to
                // one column and the later one is ignored.
                if (string.IsNullOrWhiteSpace(name) || dt.Columns.Contains(name.Trim())) continue;
                dt.Columns.Add(name.Trim(), typeof(string));
                columns.Add(c);
            }
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                var row = sheet.GetRow(r);
                if (row == null) continue;
                var dr = dt.NewRow();
                bool empty = true;
                for (int i = 0; i < columns.Count; i++)
                {
                    var text = CellText(row.GetCell(columns[i]));
                    if (string.IsNullOrEmpty(text))
                        dr[i] = DBNull.Value;
                    else
                    {
                        dr[i] = text;
                        empty = false;
                    }
                }
                // Rows whose kept cells are all blank are dropped, so empty trailing rows that
                // only carry formatting do not become records.
                if (!empty) dt.Rows.Add(dr);
            }
            return dt;
        }

        private static void WriteTableSheet(IWorkbook book, DataTable dt, Dictionary<string, Hashtable> enumdic)
        {
            // The header goes in row 0 and data starts at row 1, with columns in DataTable order.
            var sheet = string.IsNullOrEmpty(dt.TableName) ? book.CreateSheet() : book.CreateSheet(dt.TableName);
            var header = sheet.CreateRow(0);
            for (int c = 0; c < dt.Columns.Count; c++)
                header.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < dt.Columns.Count; c++)
                    SetCell(row.CreateCell(c), dt.Rows[r][c], dt.Columns[c].ColumnName, enumdic);
            }
        }

        private static void FillTemplateSheet(ISheet sheet, DataSet ds, Dictionary<string, Hashtable> enumdic)
        {
            // LastRowNum is read on every pass because ShiftRows below changes it.
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                var row = sheet.GetRow(r);
                if (row == null || row.FirstCellNum < 0) continue;
                var markers = new Dictionary<int, string[]>();
                for (int c = row.FirstCellNum; c < row.LastCellNum; c++)
                {
                    var cell = row.GetCell(c);
                    if (cell == null || cell.CellType != CellType.String) continue;
                    var text = cell.StringCellValue;
                    if (text == null || !text.StartsWith(Marker)) continue;
                    // "&=Orders.qty" and "&=$Orders.qty" both give ["Orders", "qty"]; text without
                    // a dot is not treated as a marker. Splitting at the first dot keeps any
                    // further dots in the column part.
                    var parts = text.Substring(Marker.Length).TrimStart('$').Split(new[] { '.' }, 2);
                    if (parts.Length == 2) markers[c] = parts;
                }
                if (markers.Count == 0) continue;

                DataTable dt = null;
                // A row draws from one table: the first one that a marker names and the DataSet
                // contains. Every marker in the row reads its column from that table.
                foreach (var m in markers.Values)
                    if (ds.Tables.Contains(m[0])) { dt = ds.Tables[m[0]]; break; }
                int count = dt == null ? 0 : dt.Rows.Count;
                // Example: a marker row at 5 and 3 data rows move rows 6 onward down by 2, then
                // rows 5, 6 and 7 are filled. A marker on the last row needs no shift.
                if (count > 1 && r < sheet.LastRowNum)
                    sheet.ShiftRows(r + 1, sheet.LastRowNum, count - 1);
                // With no table or no data the loop still runs once, blanking the marker cells so
                // no "&=" text remains.
                for (int i = 0; i < Math.Max(count, 1); i++)
                {
                    var target = i == 0 ? row : (sheet.GetRow(r + i) ?? sheet.CreateRow(r + i));
                    if (i > 0) target.Height = row.Height;
                    foreach (var m in markers)
                    {
                        var cell = target.GetCell(m.Key) ?? target.CreateCell(m.Key);
                        // New rows copy only the marker cells' styles and the row height; other
                        // cells of the template row are not repeated.
                        if (i > 0) cell.CellStyle = row.GetCell(m.Key).CellStyle;
                        if (count == 0 || !dt.Columns.Contains(m.Value[1]))
                            cell.SetCellValue(string.Empty);
                        else
                            SetCell(cell, dt.Rows[i][m.Value[1]], m.Value[1], enumdic);
                    }
                }
                // Skips the rows just filled; in the example r becomes 7, so the loop resumes at
                // 8.
                r += Math.Max(count, 1) - 1;
            }
        }

        private static void SetCell(ICell cell, object value, string column, Dictionary<string, Hashtable> enumdic)
        {
            if (value == null || value is DBNull)
            {
                cell.SetCellValue(string.Empty);
                return;
            }
            if (enumdic != null && enumdic.ContainsKey(column) && enumdic[column].ContainsKey(value.ToString()))
            {
                cell.SetCellValue(Convert.ToString(enumdic[column][value.ToString()]));
                return;
            }
            // Dates are written as formatted text rather than date cells. Enum lookups match on
            // value.ToString(), so 1 and "1" find the same entry.
            if (value is DateTime)
                cell.SetCellValue(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"));
            else if (value is int || value is short || value is long || value is decimal || value is double || value is float || value is byte || value is sbyte)
                cell.SetCellValue(Convert.ToDouble(value));
            else
                cell.SetCellValue(value.ToString());
        }

        private static string CellText(ICell cell)
        {
            if (cell == null) return null;
            // Formula cells are read by their cached result, without recalculation.
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell))
                        return cell.DateCellValue.HasValue ? cell.DateCellValue.Value.ToString("yyyy-MM-dd HH:mm:ss") : null;
                    // Invariant culture keeps a point as the decimal separator, as in "3.5"; whole
                    // numbers print without a fraction, so 12.0 gives "12".
                    return cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                case CellType.Boolean:
                    // Booleans become "1" or "0"; blank and error cells return null, which Import
                    // stores as DBNull.
                    return cell.BooleanCellValue ? "1" : "0";
                case CellType.String:
                    return cell.StringCellValue;
                default:
                    return null;
            }
        }
    }
}
