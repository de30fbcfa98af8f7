/*
 * Settings for reading a table file: the cell separator, the text encoding, the input sources and
 * an error callback.
 */
using System.Text;

namespace Tables
{
    public class TableFileConfig
    {
        public char[] Separators = new[] { ',' };
        public Encoding Encoding = Encoding.UTF8;
        public System.IO.Stream[] ContentStreams;
        public string[] Contents;
        public TableFileExceptionDelegate OnExceptionEvent;
    }
}
