/*
 * Describes one table column: its position in a row, its header name and its metadata.
 */
namespace Tables
{
    public class HeaderInfo
    {
        public int ColumnIndex;
        public string HeaderName;
        public string HeaderMeta;
    }
}
