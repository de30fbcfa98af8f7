/*
 * A table row whose cells read back as numbers when they parse as double, and as the raw text
 * otherwise. A cell can be reached by column index or by header name; a name is resolved through
 * the row's header map to a column index, which then goes through the same numeric conversion.
 */
using System;
using System.Collections.Generic;

namespace Tables
{
    public class TableObjectRow : TableFileRow
    {
        public TableObjectRow(int rowNumber, Dictionary<string, HeaderInfo> headerInfos): base(rowNumber, headerInfos)
        {
        }

        /// <summary>
        /// A string key such as "42" becomes the double 42, so numeric keys compare as numbers; any
        /// other key passes through unchanged.
        /// </summary>
        public override object GetPrimaryKey()
        {
            var primaryKey = base.GetPrimaryKey();
            if (primaryKey is string && double.TryParse(primaryKey.ToString(), out var number))
            {
                return number;
            }

            return primaryKey;
        }
        
        public object Get(int index)
        {
            return this[index];
        }
        
        public object Get(string headerName)
        {
            return this[headerName];
        }
        
        public object this[int index]
        {
            get
            {
                // An out-of-range index throws here with the index in the message, before the
                // array is touched.
                if (index >= this.Values.Length || index < 0)
                {
                    throw new Exception($"Overflow index `{index}`");
                }
                var value = this.Values[index];
                if (!double.TryParse(value, out var number))
                {
                    return value;
                }
                return number;
            }
            set
            {
                // Stored as text, with no range check in the setter; a later get turns numeric
                // text back into a double.
                this.Values[index] = value.ToString();
            }
        }

        public object this[string headerName]
        {
            get
            {
                if (!this.HeaderInfos.TryGetValue(headerName, out var headerInfo))
                {
                    throw new Exception("not found header: " + headerName);
                }

                return this[headerInfo.ColumnIndex];
            }
            set
            {
                if (!this.HeaderInfos.TryGetValue(headerName, out var headerInfo))
                {
                    throw new Exception("not found header: " + headerName);
                }

                this[headerInfo.ColumnIndex] = value;
            }
        }
    }
}
