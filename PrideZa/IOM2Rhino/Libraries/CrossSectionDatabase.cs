/*
 * Loads the cross-section catalogue once, from an embedded comma separated resource, on first use
 * of Instance, and looks sections up by type, group and name. The Type column is matched against
 * the enum member's name; for example, CrossSectionDBTypes.RHS matches the text RHS.
 * TryGetItemByName turns a row into a DatabaseShape whose parameters are the row's filled numeric
 * columns.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Parameters;
using PrideZa.IOM2Rhino.Properties;

namespace PrideZa.IOM2Rhino.Libraries
{
    /// <summary>
    /// The cross-section catalogue shipped with the plug-in (resource cross_sections): sections by
    /// type and group with their dimensions D (height), B (width), tw, tf and t in metres.
    /// </summary>
    public class CrossSectionDatabase
    {
        private static CrossSectionDatabase _instance;

        public static CrossSectionDatabase Instance => _instance ??= new CrossSectionDatabase();

        private readonly DataTable _table;

        private CrossSectionDatabase()
        {
            _table = DatabaseTable.Read(Resources.cross_sections, 3);
        }

        public List<string> GetListOfGroups(CrossSectionDBTypes type)
        {
            return RowsOfType(_table.Select(), type).Select(x => (string)x["Group"]).Distinct().ToList();
        }

        public List<string> GetGroupItems(CrossSectionDBTypes type, string group, string query)
        {
            // An empty or null query keeps every row before the type and group filters are
            // applied.
            return RowsOfType(DatabaseTable.Select(_table, query), type).Where(x => (string)x["Group"] == group).Select(x => (string)x["Name"]).ToList();
        }

        /// <summary>
        /// Names match without regard to case and spaces, so "IPE 300" finds IPE300.
        /// </summary>
        public bool TryGetItemByName(string name, out DatabaseShape shape)
        {
            // Only the requested name loses its spaces; the stored names are compared as they are.
            string key = (name ?? "").Replace(" ", "");
            DataRow row = _table.Select().FirstOrDefault(x => string.Equals((string)x["Name"], key, System.StringComparison.OrdinalIgnoreCase));
            // Columns after the first three text columns become parameters named after the column,
            // and empty cells are left out. A row with only D, B, tw and tf filled therefore gives
            // four parameters.
            shape = row == null ? null : new DatabaseShape((string)row["Name"], GetCrossSectionType((string)row["Type"]),
                _table.Columns.Cast<DataColumn>().Skip(3).Where(x => row[x] != System.DBNull.Value)
                    .Select(x => new ParameterDouble() { Name = x.ColumnName, Value = (double)row[x] }).ToList());
            return row != null;
        }

        private static IEnumerable<DataRow> RowsOfType(IEnumerable<DataRow> rows, CrossSectionDBTypes type)
        {
            return rows.Where(x => (string)x["Type"] == type.ToString());
        }

        private static CrossSectionType GetCrossSectionType(string type)
        {
            switch (type)
            {
                case nameof(CrossSectionDBTypes.I):
                    return CrossSectionType.RolledI;
                case nameof(CrossSectionDBTypes.RHS):
                    return CrossSectionType.RolledRectangularHollow;
                // CHS, and any other type text, maps to a rolled tube.
                default:
                    return CrossSectionType.RolledTube;
            }
        }
    }
}
