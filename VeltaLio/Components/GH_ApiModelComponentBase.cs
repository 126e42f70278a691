/*
 * Builds Grasshopper parameters from a model type's public properties that carry
 * GHPropertyAttribute, and uses reflection to move values between those parameters and model
 * objects. A derived component picks a type and calls SetInputAndOutputParameters. That call
 * registers one input for each editable attributed property and one output for each attributed
 * property, starting at the indices in the settings. While solving, AssignInputValues fills an
 * object's editable properties in that same order, and AssignOutputValue or AssignOutputValues
 * sends property values to the outputs. The chosen type and the parametersSet flag are saved and
 * loaded through Write and Read.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace VeltaLio.Components
{
    public abstract class GH_ApiModelComponentBase : GH_Component, IGH_VariableParameterComponent
    {
        /// <summary>
        /// The type whose properties define the dynamic parameters. It is saved by
        /// assembly-qualified name, and stays null when no name was stored.
        /// </summary>
        protected Type dataType;
        /// <summary>
        /// When a saved file has no stored value, Read sets this to true.
        /// </summary>
        protected bool parametersSet;

        protected abstract ParamCreationSettings InputSettings { get; }
        protected abstract ParamCreationSettings OutputSettings { get; }

        public GH_ApiModelComponentBase(string name, string nickname, string description)
           : base(name, nickname, description, "IDEA StatiCa", " App Common") { }

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <summary>
        /// The fixed generic input is registered first; reflected inputs are inserted at
        /// InputSettings.StartIndex.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Object", "O", "Input object to be deconstructed", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers nothing here, because every output comes from SetInputAndOutputParameters.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{4072c00d-f9b4-40a1-9b5e-c769ca859034}"); }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IDEALogo_24;

        /// <summary>
        /// Users cannot add or remove parameters from the canvas, so the parameter list changes
        /// only through the registration code below.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index) => false;
        public bool CanRemoveParameter(GH_ParameterSide side, int index) => false;
        public IGH_Param CreateParameter(GH_ParameterSide side, int index) => new Param_GenericObject();
        public bool DestroyParameter(GH_ParameterSide side, int index) => true;
        public void VariableParameterMaintenance() { }

        /// <summary>
        /// Only adds parameters and removes none. After registering them, it notifies Grasshopper
        /// of the layout change, then expires the solution; recompute decides whether a new solve
        /// is triggered.
        /// </summary>
        protected void SetInputAndOutputParameters(Type itemType, ParamCreationSettings inputSettings, ParamCreationSettings outputSettings, bool recompute)
        {
            var properties = itemType.GetProperties();

            if (inputSettings.Create)
            {
                RegisterInputParameters(properties, inputSettings.StartIndex);
            }
            if (outputSettings.Create)
            {
                RegisterOutputParameters(properties, outputSettings.StartIndex);
            }

            Params.OnParametersChanged();
            VariableParameterMaintenance();
            ExpireSolution(recompute);
        }

        /// <summary>
        /// The index advances only when a parameter is registered, so inputs sit next to each
        /// other. For example, with StartIndex 1 and properties A (editable), B (not editable) and
        /// C (editable), A goes to 1 and C goes to 2.
        /// </summary>
        private void RegisterInputParameters(PropertyInfo[] propertyInfos, int startIndex)
        {
            int index = startIndex;

            foreach (PropertyInfo prop in propertyInfos)
            {
                GHPropertyAttribute propAttribut = prop.GetCustomAttribute<GHPropertyAttribute>();
                if (propAttribut != null)
                {
                    if (propAttribut.IsEditable)
                    {
                        IGH_Param param = CreateGHParameter(prop);
                        if (param != null)
                        {
                            Params.RegisterInputParam(param, index);
                            index++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike inputs, outputs include every attributed property, whether or not it is editable.
        /// </summary>
        private void RegisterOutputParameters(PropertyInfo[] propertyInfos, int startIndex)
        {
            int index = startIndex;

            foreach (PropertyInfo prop in propertyInfos)
            {
                GHPropertyAttribute propAttribut = prop.GetCustomAttribute<GHPropertyAttribute>();
                if (propAttribut != null)
                {
                    IGH_Param param = CreateGHParameter(prop);
                    Params.RegisterOutputParam(param, index);
                    index++;
                }
            }
        }

        /// <summary>
        /// Only List&lt;T&gt; and IEnumerable&lt;T&gt; get list access. Arrays and other
        /// collections get item access. For example, a List&lt;double&gt; property becomes a
        /// generic parameter with list access, named after the property.
        /// </summary>
        private IGH_Param CreateGHParameter(PropertyInfo propertyInfo)
        {
            Type type = propertyInfo.PropertyType;

            bool isList = type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(IEnumerable<>));

            IGH_Param param = GetGHTypeParam(type);
            if (param != null)
            {
                param.Name = propertyInfo.Name;
                param.NickName = propertyInfo.Name;
                param.Description = propertyInfo.Name;
                param.Access = isList ? GH_ParamAccess.list : GH_ParamAccess.item;
                // Optional, so the component can still solve when these inputs are left empty.
                param.Optional = true;
            }
            return param;
        }

        /// <summary>
        /// int maps to Integer, double or float maps to Number, and string maps to String. Anything
        /// else maps to a generic object. String is tested before IEnumerable because string
        /// implements IEnumerable. This method never returns null.
        /// </summary>
        private IGH_Param GetGHTypeParam(Type type)
        {
            if (type == typeof(int))
            {
                return new Param_Integer();
            }
            if (type == typeof(double) || type == typeof(float))
            {
                return new Param_Number();
            }
            if (type == typeof(string))
            {
                return new Param_String();
            }
            if (typeof(IEnumerable).IsAssignableFrom(type))
            {
                return new Param_GenericObject();
            }
            if (type.IsGenericType)
            {
                return new Param_GenericObject();
            }

            return new Param_GenericObject();
        }


        /// <summary>
        /// Walks the editable properties in the same order RegisterInputParameters used, so each
        /// property meets its own input index. It stops once the inputs run out. The index advances
        /// even when an input has no data, which keeps later properties aligned.
        /// </summary>
        protected void AssignInputValues(IGH_DataAccess DA, dynamic dynamicItem)
        {
            var index = InputSettings.StartIndex;
            foreach (PropertyInfo prop in GetEditableProperties(dynamicItem.GetType()))
            {
                if (Params.Input.Count <= index)
                {
                    break;
                }

                Type propType = prop.PropertyType;
                if (propType.IsGenericType && (propType.GetGenericTypeDefinition() == typeof(IEnumerable<>) || propType.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    List<IGH_Goo> inputData = new();
                    if (DA.GetDataList(index, inputData))
                    {
                        Type inputType = propType.GetGenericArguments()[0];
                        // Creates a List<T> of the property's element type through reflection, so
                        // the assigned value fits both List<T> and IEnumerable<T> properties.
                        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(inputType));
                        foreach (var item in inputData)
                        {
                            // GH_ConLoadEffectMemberLoad items are kept wrapped. Other items are
                            // unwrapped to their script value, and a null goo adds null.
                            list.Add(item is GH_ConLoadEffectMemberLoad ? item : item?.ScriptVariable());
                        }
                        prop.SetValue(dynamicItem, list);
                    }
                }
                else
                {
                    IGH_Goo inputData = null;
                    // A missing or null input leaves the property's current value unchanged.
                    if (DA.GetData(index, ref inputData) && inputData != null)
                    {
                        object val = inputData is GH_ConLoadEffectMemberLoad ? inputData : inputData?.ScriptVariable();
                        // An unwrapped ConLoadEffectData is wrapped again in GH_ConLoadEffectData
                        // before it is assigned.
                        if (val is ConLoadEffectData data)
                        {
                            val = new GH_ConLoadEffectData(data);
                        }
                        prop.SetValue(dynamicItem, val);
                    }
                }
                index++;
            }
        }
        /// <summary>
        /// Accepts either a single object or an IList of objects. For a list, the property set
        /// comes from the first element's type, and each port receives that property's values
        /// collected from all elements.
        /// </summary>
        protected void AssignOutputValue(IGH_DataAccess DA, dynamic dynamicItem)
        {
            var index = OutputSettings.StartIndex;
            // get defined properties
            var outputProps = dynamicItem is IList ? GetAllProperties(dynamicItem[0].GetType()) : GetAllProperties(dynamicItem.GetType());
            foreach (PropertyInfo prop in outputProps)
            {
                if (Params.Output.Count <= index)
                {
                    break;
                }
                // get values
                try
                {
                    // For a list of items each port gets the property's values of all items.
                    object val = dynamicItem is IList items ? CollectOutputData(items.Cast<dynamic>().ToList())[prop.Name] : prop.GetValue(dynamicItem);
                    // A list value becomes several items on the port. For example, a List<int> {1,
                    // 2} puts out 1 and 2.
                    if (val is IList list)
                    {
                        DA.SetDataList(index, list);
                    }
                    else
                    {
                        DA.SetData(index, val);
                    }
                }
                catch (Exception)
                {
                    // Any failure while reading or setting a value gives the port null rather than
                    // stopping the other outputs.
                    DA.SetData(index, null);
                }
                index++;
            }
        }
        /// <summary>
        /// Matches outputs by parameter Name, which CreateGHParameter set to the property name, not
        /// by position. Property names with no matching output are skipped.
        /// </summary>
        protected void AssignOutputValues(IGH_DataAccess DA, List<dynamic> items)
        {
            foreach (var pair in CollectOutputData(items))
            {
                string propertyName = pair.Key;
                List<object> values = pair.Value;

                IGH_Param param = Params.Output.FirstOrDefault(p => p.Name == propertyName);
                if (param != null)
                {
                    int index = Params.Output.IndexOf(param);
                    DA.SetDataList(index, values);
                }
            }
        }

        /// <summary>
        /// Flattens values per property name across all items. For example, items a (X=1, L=[2,3])
        /// and b (X=4, L=[5]) give X→[1,4] and L→[2,3,5]. Keys come from each item's own type, so
        /// items of different types contribute the union of their properties.
        /// </summary>
        private Dictionary<string, List<object>> CollectOutputData(List<dynamic> items)
        {
            var outputData = new Dictionary<string, List<object>>();

            foreach (var item in items)
            {
                foreach (PropertyInfo prop in GetAllProperties(item.GetType()))
                {
                    string name = prop.Name;
                    if (!outputData.ContainsKey(name))
                    {
                        outputData[name] = new List<object>();
                    }

                    object val = prop.GetValue(item);
                    if (val is IList list)
                    {
                        outputData[name].AddRange(list.Cast<object>());
                    }
                    else
                    {
                        outputData[name].Add(val);
                    }
                }
            }

            return outputData;
        }

        /// <summary>
        /// Takes only properties whose attribute marks them editable, matching how inputs are
        /// registered.
        /// </summary>
        private List<PropertyInfo> GetEditableProperties(Type type)
        {
            // get custom attributes
            return type.GetProperties()
                       .Where(p => p.GetCustomAttribute<GHPropertyAttribute>()?.IsEditable == true)
                       .ToList();
        }

        /// <summary>
        /// Takes every attributed property, matching how outputs are registered.
        /// </summary>
        private List<PropertyInfo> GetAllProperties(Type type)
        {
            return type.GetProperties()
                       .Where(p => p.GetCustomAttribute<GHPropertyAttribute>() != null)
                       .ToList();
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Save the selected type to the writer
            writer.SetString("dataType", dataType?.AssemblyQualifiedName);
            // Stores the flag together with the type, so that on reload the component can restore
            // its parameter state.
            writer.SetBoolean("parametersSet", parametersSet);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Read the selected type from the reader
            string typeName = reader.GetString("dataType");
            if (!string.IsNullOrEmpty(typeName))
            {
                // Type.GetType returns null when the saved type cannot be resolved, which leaves
                // dataType null.
                dataType = Type.GetType(typeName);
            }

            if (!reader.TryGetBoolean("parametersSet", ref parametersSet))
            {
                parametersSet = true;
            }

            return base.Read(reader);
        }
    }
}
