using System.Collections.Generic;

namespace Tables
{
    /// <summary>
    /// One row of a table file: its cells, and the file's columns by header name.
    /// </summary>
    public class TableFileRow
    {
        public Dictionary<string, HeaderInfo> HeaderInfos { get; private set; }
        public string[] Values { get; set; }

        public TableFileRow(int rowNumber, Dictionary<string, HeaderInfo> headerInfos)
        {
            HeaderInfos = headerInfos;
        }

        /// <summary>
        /// The first cell is the row's key.
        /// </summary>
        public virtual object GetPrimaryKey()
        {
            return Values[0];
        }
    }
}
