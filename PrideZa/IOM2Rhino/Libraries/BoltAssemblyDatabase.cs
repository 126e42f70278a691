/*
 * Loads the bolt assembly catalogue once, from an embedded comma separated resource, on first use
 * of Instance, and answers queries on it by country code, grade and name. Every query first keeps
 * the rows whose Country text equals the country code's enum member name, then filters further.
 * GetItemByCountryCodeAndName turns the row it finds into an open model bolt assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Material;
using PrideZa.IOM2Rhino.Properties;

namespace PrideZa.IOM2Rhino.Libraries
{
    /// <summary>
    /// The bolt assembly catalogue shipped with the plug-in (resource bolt_assemblies): assemblies
    /// by country and bolt grade, dimensions in metres and the tensile stress area in m².
    /// </summary>
    public class BoltAssemblyDatabase
    {
        private static BoltAssemblyDatabase _instance;

        public static BoltAssemblyDatabase Instance => _instance ??= new BoltAssemblyDatabase();

        private readonly DataTable _table;

        private BoltAssemblyDatabase()
        {
            // The first three columns are read as text and every later one as a number; an empty
            // cell becomes DBNull.
            _table = DatabaseTable.Read(Resources.bolt_assemblies, 3);
        }

        public List<string> GetCountryBoltGrades(CountryCode countryCode)
        {
            return RowsOfCountry(_table.Select(), countryCode).Select(x => (string)x["Grade"]).Distinct().ToList();
        }

        public List<string> GetGroupItems(CountryCode countryCode, string group, string query)
        {
            // The query passes through DatabaseTable.Select, which turns C# style operators into
            // the table's syntax. An empty or null query keeps all rows, which are then narrowed
            // to the country and to the rows whose Grade equals group.
            return RowsOfCountry(DatabaseTable.Select(_table, query), countryCode).Where(x => (string)x["Grade"] == group).Select(x => (string)x["Name"]).ToList();
        }

        /// <summary>
        /// The assembly refers to its bolt grade, a material named after the grade.
        /// </summary>
        public BoltAssembly GetItemByCountryCodeAndName(string name, CountryCode countryCode)
        {
            // Each numeric column read below must have a value in this row, because the cast to
            // double fails on DBNull.
            DataRow row = RowsOfCountry(_table.Select(), countryCode).FirstOrDefault(x => (string)x["Name"] == name);
            if (row == null)
            {
                throw new KeyNotFoundException($"No bolt assembly {name} for country code {countryCode} in the database.");
            }
            return new BoltAssembly()
            {
                Name = name,
                BoltGrade = new ReferenceElement(new MaterialBoltGrade() { Name = (string)row["Grade"] }),
                Diameter = (double)row["Diameter"],
                HeadDiameter = (double)row["HeadDiameter"],
                DiagonalHeadDiameter = (double)row["DiagonalHeadDiameter"],
                HeadHeight = (double)row["HeadHeight"],
                BoreHole = (double)row["BoreHole"],
                TensileStressArea = (double)row["TensileStressArea"],
                NutThickness = (double)row["NutThickness"]
            };
        }

        private static IEnumerable<DataRow> RowsOfCountry(IEnumerable<DataRow> rows, CountryCode countryCode)
        {
            return rows.Where(x => (string)x["Country"] == countryCode.ToString());
        }
    }
}
