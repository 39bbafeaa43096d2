/*
 * Converts and reshapes ADO.NET DataTables: it shifts DateTime cells to local time in place,
 * builds a table of string columns from XML KEY/VALUE pairs, and joins two tables on a key column
 * into a new table. The XML loader reads its input twice. The first pass collects every distinct
 * KEY as a column, so every key the second pass writes already has a column.
 */
using System;
using System.Data;
using System.Xml;
using System.Threading;
using System.IO;
using System.Web;
using System.Web.Security;

namespace Ralrotix.Utility
{
    public sealed class DataTableOperation
    {
        /// <summary>
        /// Rewrites each non-empty DateTime cell of SourceTable in place and returns the same
        /// instance, so the caller's table changes too. Empty cells hold DBNull, whose ToString is
        /// empty, so they are skipped. A cell that fails conversion keeps its old value.
        /// </summary>
        public static DataTable SwitchToLocalTime(DataTable SourceTable)
        {
            foreach (DataRow row in SourceTable.Rows)
            {
                foreach (DataColumn column in SourceTable.Columns)
                {
                    if (column.DataType == typeof(DateTime) && row[column] != null && !string.IsNullOrEmpty(row[column].ToString()))
                    {
                        try
                        {
                            IConvertible convert = row[column] as IConvertible;
                            // ToLocalTime treats a value of Unspecified kind as UTC, so an
                            // unmarked 08:00 becomes 16:00 on a UTC+8 machine.
                            row[column] = convert.ToDateTime(Thread.CurrentThread.CurrentCulture).ToLocalTime();
                        }
                        catch { }
                    }
                }
            }
            return SourceTable;
        }

        /// <summary>
        /// 将XML格式的字符串转换为DataTable
        /// </summary>
        /// <param name="strContent">XML格式的字符串</param>
        /// <returns>DataTable</returns>
        public static DataTable getDatable(string strContent)
        {
            DataTable dataSource = new DataTable();
            #region Create Columns
            // First pass: only ADD elements at depth 2 that carry a KEY attribute add columns,
            // where the root is depth 0 and each record element is depth 1. Contains keeps the
            // names distinct, and each column defaults to type string.
            using (StringReader sr = new StringReader(strContent))
            {
                using (XmlReader reader = XmlReader.Create(sr))
                {
                    while (reader.Read())
                    {
                        if (reader.Depth == 2)
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    if (reader.Name == "ADD" && reader.HasAttributes)
                                    {
                                        if (reader.MoveToAttribute("KEY"))
                                        {
                                            string key = reader.ReadContentAsString();
                                            if (!dataSource.Columns.Contains(key))
                                            {
                                                dataSource.Columns.Add(key);
                                            }
                                        }
                                    }
                                    break;
                                case XmlNodeType.Text:
                                    break;
                                case XmlNodeType.EndElement:
                                    break;
                            }
                        }
                    }
                }
            }
            #endregion
            #region Add Data to DataRows
            using (StringReader sr = new StringReader(strContent))
            {
                using (XmlReader reader = XmlReader.Create(sr))
                {
                    try
                    {
                        DataRow dr = null;
                        while (reader.Read())
                        {
                            // every XMLAttribute node
                            if (reader.Depth == 1)
                            {
                                // Every node at depth 1 closes the current row and opens a new
                                // one, and that includes end tags. For <ITEM><ADD KEY='a'
                                // VALUE='1'/></ITEM>, the start tag opens the row, the ADD fills
                                // it and </ITEM> adds it. A row is kept only if its first column
                                // holds text, because unset cells are DBNull and print empty. The
                                // row opened by the last depth-1 node is never added.
                                if (dr != null && dr[0] != null && !string.IsNullOrEmpty(dr[0].ToString()))
                                {
                                    dataSource.Rows.Add(dr);
                                }
                                dr = dataSource.NewRow();
                            }
                            // every Key & Value Pair
                            if (reader.Depth == 2)
                            {
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        if (reader.Name == "ADD" && reader.HasAttributes)
                                        {
                                            string key = string.Empty;
                                            string value = string.Empty;
                                            if (reader.MoveToAttribute("KEY"))
                                            {
                                                key = reader.ReadContentAsString();
                                            }
                                            if (reader.MoveToAttribute("VALUE"))
                                            {
                                                value = reader.ReadContentAsString();
                                            }
                                            // An ADD without VALUE stores an empty string, and a
                                            // repeated KEY within one record overwrites the
                                            // earlier value.
                                            dr[key] = value;
                                        }
                                        break;
                                    case XmlNodeType.Text:
                                        break;
                                    case XmlNodeType.EndElement:
                                        break;
                                }
                            }
                        }
                    }
                    finally { if (reader != null) reader.Close(); }
                }
            }
            #endregion
            return dataSource;
        }

        /// <summary>
        /// dt1,dt2作为源表，key作为dt1，dt2的关联列合并dt1，dt2
        /// </summary>
        /// <param name="dt1">源表1</param>
        /// <param name="dt2">源表2</param>
        /// <param name="KeyColName">表关联列ColumnName</param>
        /// <returns>最终表</returns>
        public static DataTable MergeDataTable(DataTable dt1, DataTable dt2, string KeyColName)
        {
            // Builds a left join of dt1 with dt2 on KeyColName, which must exist in both tables.
            // The result has one row per dt1 row, in order, and dt2 rows with no match are
            // dropped. Keys and column names are compared case-insensitively, and values are
            // stored as strings, so DBNull becomes an empty string.
            DataTable dtNew = new DataTable();
            int i = 0;//循环列计数参数
            int j = 0;//用于表dt2循环计数参数
            int k = 0;//用于表dt1循环计数参数
            int h = 0;//用于表dt2列循环计数参数

            dtNew.TableName = dt1.TableName;

            //dt1列名作为dtNew的列名
            for (i = 0; i < dt1.Columns.Count; i++)
            {
                dtNew.Columns.Add(dt1.Columns[i].ColumnName);
            }
            //dt2列名作为dtNew的列名,不包括重复的列
            for (j = 0; j < dt2.Columns.Count; j++)
            {
                bool bCol2Wants = true;
                for (i = 0; i < dt1.Columns.Count; i++)
                {
                    // A dt2 column is skipped when dt1 has one differing only in case, e.g. dt2
                    // 'Name' when dt1 has 'name'.
                    if (dt2.Columns[j].ColumnName.ToLower().Equals(dt1.Columns[i].ColumnName.ToLower()))
                        bCol2Wants = false;
                }
                if (bCol2Wants)
                {
                    dtNew.Columns.Add(dt2.Columns[j].ColumnName);
                }
            }

            //dt1行数据作为dtNew的在相应列的数据
            for (k = 0; k < dt1.Rows.Count; k++)//dt1的所有行
            {
                //dtNew加一行
                DataRow drNew = dtNew.NewRow();
                // All rows are created first so the loop below can address them by index k in
                // dt1's row order.
                dtNew.Rows.Add(drNew);
            }
            for (k = 0; k < dt1.Rows.Count; k++)//dt1的所有行
            {
                //dt1行数据作为dtNew的在相应列的数据
                for (j = 0; j < dt1.Columns.Count; j++)
                {
                    // Index j is valid because dt1's columns were added first, so column j of
                    // dtNew is column j of dt1.
                    dtNew.Rows[k][j] = dt1.Rows[k][j].ToString();
                }
                //dt2列中只存在的数据作为dtNew的在相应列的数据
                for (i = 0; i < dt2.Rows.Count; i++)//dt2的所有行
                {
                    if (dt1.Rows[k][KeyColName].ToString().ToLower().Equals(dt2.Rows[i][KeyColName].ToString().ToLower()))
                    {
                        for (h = 0; h < dt2.Columns.Count;h++ )////dt2的所有列
                        {
                            // Writes every dt2 column by name, shared ones included. Name lookup
                            // falls back to a case-insensitive match, so a dt2 value overwrites
                            // dt1's value in a same-named column. If several dt2 rows match, the
                            // last one wins.
                            dtNew.Rows[k][dt2.Columns[h].ColumnName] = dt2.Rows[i][h].ToString();
                        }
                    }
                }
            }
            return dtNew;
        }
    }
}
