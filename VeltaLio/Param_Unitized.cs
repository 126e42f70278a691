/*
 * A number parameter that carries a unit category and adds a context-menu submenu listing every
 * member of the matching unit enum. Unit fixes the category at construction.
 * AppendAdditionalMenuItems uses it to pick one of seven selection fields and hands
 * AddEnumMenuItems a setter for that field, so a click stores the chosen unit and raises an
 * options change. The chosen units are kept in this instance's fields, and Write and Read defer to
 * Param_Number.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;


namespace VeltaLio
{
    public class Param_Unitized : Param_Number, IDisposable
    {
        /// <summary>
        /// Decides which unit submenu the context menu shows; the constructor sets it.
        /// </summary>
        public UnitType Unit;
        private LengthUnit _selectedUnit;

        /// <summary>
        /// Each selection field starts at its enum's default value and changes only through its
        /// matching submenu.
        /// </summary>
        private LengthUnit selectedLengthUnit;
        private ForceUnit selectedForceUnit;
        private MomentUnit selectedMomentUnit;
        private StressUnit selectedStressUnit;
        private TemperatureUnit selectedTemperatureUnit;
        private TimeUnit selectedTimeUnit;
        private AngleUnit selectedAngleUnit;

        public Param_Unitized(UnitType unit)
        {
            this.Unit = unit;
        }

        /// <summary>
        /// Hidden exposure keeps the parameter off the component toolbar panels.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        private void Menu_ItemAccessClicked(object sender, EventArgs e)
        {
            if (base.Access == GH_ParamAccess.item)
            {
                return;
            }

            base.Access = GH_ParamAccess.item;
            base.OnObjectChanged(GH_ObjectEventType.DataMapping);
            base.ExpireSolution(recompute: true);
        }

        private void Menu_ListAccessClicked(object sender, EventArgs e)
        {
            if (base.Access == GH_ParamAccess.list)
            {
                return;
            }

            base.Access = GH_ParamAccess.list;
            base.OnObjectChanged(GH_ObjectEventType.DataMapping);
            base.ExpireSolution(recompute: true);

        }

        private void Menu_TreeAccessClicked(object sender, EventArgs e)
        {
            if (base.Access == GH_ParamAccess.tree)
            {
                return;
            }

            base.Access = GH_ParamAccess.tree;
            base.OnObjectChanged(GH_ObjectEventType.DataMapping);
            base.ExpireSolution(recompute: true);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The base items are added first, so the unit submenu comes after them.
            base.AppendAdditionalMenuItems(menu);

            // Each case passes the current field value for the checkmark and a lambda that writes
            // the field back; a category with no case adds no submenu.
            switch (this.Unit)
            {
                case UnitType.Length:
                    this.AddEnumMenuItems(menu, "Length Unit", this.selectedLengthUnit, (LengthUnit unit) =>
                    {
                        this.selectedLengthUnit = unit;
                    });
                    break;

                case UnitType.Force:
                    this.AddEnumMenuItems(menu, "Force Unit", this.selectedForceUnit, (ForceUnit unit) =>
                    {
                        this.selectedForceUnit = unit;
                    });
                    break;

                case UnitType.Moment:
                    this.AddEnumMenuItems(menu, "Moment Unit", this.selectedMomentUnit, (MomentUnit unit) =>
                    {
                        this.selectedMomentUnit = unit;
                    });
                    break;

                case UnitType.Stress:
                    this.AddEnumMenuItems(menu, "Stress Unit", this.selectedStressUnit, (StressUnit unit) =>
                    {
                        this.selectedStressUnit = unit;
                    });
                    break;

                case UnitType.Temperature:
                    this.AddEnumMenuItems(menu, "Temperature Unit", this.selectedTemperatureUnit, (TemperatureUnit unit) =>
                    {
                        this.selectedTemperatureUnit = unit;
                    });
                    break;

                case UnitType.Time:
                    this.AddEnumMenuItems(menu, "Time Unit", this.selectedTimeUnit, (TimeUnit unit) =>
                    {
                        this.selectedTimeUnit = unit;
                    });
                    break;
                case UnitType.Angle:
                    this.AddEnumMenuItems(menu, "Angle Unit", this.selectedAngleUnit, (AngleUnit unit) =>
                    {
                        this.selectedAngleUnit = unit;
                    });
                    break;

            }

        }

        private void AddEnumMenuItems<TEnum>(ToolStripDropDown menu, string parentItemName, TEnum selectedUnit, Action<TEnum> setSelectedUnit)
    where TEnum : Enum
        {
            ToolStripMenuItem unitItem = Menu_AppendItem(menu, parentItemName);
            if (unitItem is not null)
            {
                // The items are rebuilt from the names on every call, so the checkmark shows the
                // field value passed in at that moment.
                string[] unitNames = Enum.GetNames(typeof(TEnum));
                foreach (string unitName in unitNames)
                {
                    // A name is checked when it equals selectedUnit.ToString(), which for a named
                    // enum value is its member name.
                    ToolStripMenuItem unitOption = new ToolStripMenuItem(unitName)
                    {
                        Checked = unitName == selectedUnit.ToString()
                    };

                    // Each handler captures its own unitName, because foreach gives a fresh
                    // variable on every iteration.
                    unitOption.Click += (sender, e) =>
                    {
                        // The name came from Enum.GetNames, so parsing it back yields the matching
                        // member.
                        TEnum newUnit = (TEnum)Enum.Parse(typeof(TEnum), unitName);
                        setSelectedUnit(newUnit);
                        // This only signals a change of options; the solution is not expired here.
                        this.OnObjectChanged(GH_ObjectEventType.Options);
                    };

                    unitItem.DropDownItems.Add(unitOption);
                }
            }
        }

        public override Guid ComponentGuid => new Guid("{94cf362d-6e2d-43d7-b0bb-ab730ecd34ab}");

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return base.Read(reader);
        }

        public void Dispose()
        {
            // Disposing empties the parameter's collected data.
            ClearData();
        }
    }
}
