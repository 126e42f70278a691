using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PrideZa.IOM2Rhino.Libraries
{
    /// <summary>
    /// Reads a database resource: comma separated text, the first line naming the columns. Columns
    /// after the text columns hold numbers; an empty cell has no value.
    /// </summary>
    internal static class DatabaseTable
    {
        internal static DataTable Read(byte[] resource, int textColumns)
        {
            string[] lines = Encoding.UTF8.GetString(resource).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            DataTable table = new DataTable() { Locale = CultureInfo.InvariantCulture };
            string[] header = lines[0].Split(',');
            for (int i = 0; i < header.Length; i++)
            {
                table.Columns.Add(header[i].Trim(), i < textColumns ? typeof(string) : typeof(double));
            }
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                table.Rows.Add(cells.Select((x, i) => x.Trim() == "" ? DBNull.Value : i < textColumns ? x.Trim() : (object)double.Parse(x, CultureInfo.InvariantCulture)).ToArray());
            }
            return table;
        }

        /// <summary>
        /// Rows the query keeps; the query may use the C# operators &amp;&amp;, ||, == and != besides the
        /// table's own AND, OR, = and &lt;&gt;.
        /// </summary>
        internal static DataRow[] Select(DataTable table, string query)
        {
            string filter = (query ?? "").Replace("&&", " AND ").Replace("||", " OR ").Replace("==", "=").Replace("!=", "<>");
            return table.Select(filter);
        }
    }
}
