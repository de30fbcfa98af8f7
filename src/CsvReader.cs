using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads CSV rows from a stream. A cell in double quotes may hold commas, line breaks and doubled
/// quotes ("") that stand for one quote.
/// </summary>
public class CsvReader : IDisposable
{
    private readonly TextReader reader;

    public CsvReader(Stream stream, Encoding encoding)
    {
        reader = new StreamReader(stream, encoding);
    }

    /// <summary>
    /// One string[] a row, in file order.
    /// </summary>
    public IEnumerable<string[]> RowEnumerator
    {
        get
        {
            string[] row;
            while ((row = ReadRow()) != null)
            {
                yield return row;
            }
        }
    }

    private string[] ReadRow()
    {
        int c = reader.Read();
        if (c == -1)
        {
            return null;
        }
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (; c != -1; c = reader.Read())
        {
            if (quoted)
            {
                if (c != '"')
                    cell.Append((char)c);
                else if (reader.Peek() == '"')
                    cell.Append((char)reader.Read());
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Clear();
            }
            else if (c == '\n')
                break;
            else if (c != '\r')
                cell.Append((char)c);
        }
        cells.Add(cell.ToString());
        return cells.ToArray();
    }

    public void Dispose()
    {
        reader.Dispose();
    }
}
