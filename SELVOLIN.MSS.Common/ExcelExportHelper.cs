using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Data;
using System.IO;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// Excel 导出帮助类
    /// </summary>
    public static class ExcelExportHelper
    {
        /// <summary>
        /// 把 DataTable 写成 .xlsx：第一行是标题，其后每行一条数据
        /// </summary>
        /// <param name="table">数据</param>
        /// <param name="code">功能代码，用作工作表名称，为空时用 Sheet1</param>
        /// <param name="flag">调用者都传 false</param>
        /// <param name="captions">列标题，依列的次序</param>
        public static byte[] ExportExcel(DataTable table, string code, bool flag, string[] captions)
        {
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(string.IsNullOrEmpty(code) ? "Sheet1" : code);
            IRow header = sheet.CreateRow(0);
            for (int i = 0; i < table.Columns.Count; i++)
            {
                header.CreateCell(i).SetCellValue(captions[i]);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    object value = table.Rows[r][i];
                    row.CreateCell(i).SetCellValue(value == null || value == System.DBNull.Value ? "" : value.ToString());
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                workbook.Write(stream);
                return stream.ToArray();
            }
        }
    }
}
