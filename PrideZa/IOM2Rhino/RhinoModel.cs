/*
 * Keeps a structural OpenModel as a set of typed stores of Rhino-side objects (materials,
 * sections, points, elements, members, loading, connection points) and converts between the two
 * forms. Importing walks the OpenModel's lists in dependency order, and each new object is
 * resolved against stores that are already filled. CreateOpenModel writes every store back into a
 * fresh OpenModel, which the Model property caches until an Update method marks it stale. The Get
 * and Update methods take objects from callers and merge the materials, points, members and other
 * items they reference into the shared stores. BakeToRhino draws chosen kinds of objects into a
 * Rhino document.
 */
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Annotation;
using IdeaRS.OpenModel.Concrete;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Geometry3D;
using IdeaRS.OpenModel.Loading;
using IdeaRS.OpenModel.Material;
using IdeaRS.OpenModel.Model;
using Newtonsoft.Json;
using PrideZa.ConnectionApi;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.Libraries;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using PrideZa.IOM2Rhino.RhinoObjects.RCS;
using Rhino;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Class holding all Rhino data. 
    /// Create from Open model with possibility for appending and updating.
    /// </summary>
    public class RhinoModel : IIomSerializable, IIomSaveFile, IBakeToRhino
    {
        /// <summary>
        /// Cached result of the last BuildModel, or the model passed to the constructor, until the
        /// Model getter replaces it.
        /// </summary>
        private OpenModel _model = null;
        
        private OriginSettings _originSettings;
        /// <summary>
        /// One store per material kind, so GetMaterial and the Update methods can look up a
        /// material by id only within its own kind.
        /// </summary>
        readonly SimpleStorage<RhinoMaterial> _materialSteelStorage = null;
        readonly SimpleStorage<RhinoMaterial> _materialWeldingStorage = null;
        readonly SimpleStorage<RhinoMaterial> _materialConcreteStorage = null;
        readonly SimpleStorage<RhinoMaterial> _materialBoltGradeStorage = null;
        readonly SimpleStorage<RhinoMaterial> _materialReinforcementStorage = null;

        /// <summary>
        /// Filled only through UpdateReinforcedCrossSection; importing an OpenModel never adds to
        /// it.
        /// </summary>
        readonly SimpleStorage<RhinoReinforcedCrossSection> _reinforcedCrossSectionStorage = null;

        /// <summary>
        /// Several of these stores are built on other stores (members on sections and elements,
        /// elements on points, load cases on groups), so they all depend on the same instances held
        /// here.
        /// </summary>
        readonly CrossSectionStorage _crossSectionStorage = null;
        readonly PinStorage _pinStorage = null;
        readonly ElementStorage _elementStorage = null;
        readonly MemberStorage _memberStorage = null;
        readonly PointStorage _pointStorage = null;
        readonly SimpleStorage<RhinoConnectionPoint> _connectionPointStorage = null;
        readonly SimpleStorage<RhinoLoadGroup> _loadGroupStorage = null;
        readonly LoadCaseStorage _loadCaseStorage = null;
        readonly LoadCombinationStorage _loadCombinationStorage = null;
        readonly SimpleStorage<RhinoBoltAssembly> _boltAssemblyStorage = null;
        readonly SimpleStorage<RhinoCheckMember> _checkMemberStorage = null;
        public OpenModel Model
        {
            get
            {
                // The model is rebuilt lazily: _modelModified starts true, so even a model passed
                // in to the constructor is replaced by one rebuilt from the stores on first
                // access. BuildModel clears the flag; the update methods set it again.
                if (_model is null || _modelModified)
                {
                    BuildModel();
                }
                return _model;
            }
        }

        public CountryCode CountryCode => _originSettings.CountryCode;

        /// <summary>
        /// Starts true, so the first read of Model always builds from the stores.
        /// </summary>
        private bool _modelModified = true;

        /// <summary>
        /// Stores that are passed into other stores are created before those stores; if the order
        /// changed, a dependent store would receive a null field.
        /// </summary>
        public RhinoModel(OriginSettings originSettings)
        {
            _originSettings = originSettings;
            _materialSteelStorage = new(this);
            _materialWeldingStorage = new(this);
            _materialConcreteStorage = new(this);
            _materialBoltGradeStorage = new(this);
            _materialReinforcementStorage = new(this);
            _crossSectionStorage = new CrossSectionStorage(this, _materialSteelStorage);
            _pinStorage = new(this, _materialSteelStorage);
            _pointStorage = new PointStorage(this);
            _elementStorage = new ElementStorage(this, _pointStorage);
            _memberStorage = new MemberStorage(this, _crossSectionStorage, _elementStorage);
            _connectionPointStorage = new(this);
            _loadGroupStorage = new(this);
            _loadCaseStorage = new LoadCaseStorage(this, _loadGroupStorage);
            _loadCombinationStorage = new LoadCombinationStorage(this, _loadCaseStorage);
            _boltAssemblyStorage = new(this);
            _reinforcedCrossSectionStorage = new(this);
            _checkMemberStorage = new(this);
        }

        /// <summary>
        /// Builds the same set of empty stores as the settings constructor and then fills them from
        /// the model. The stored _model is replaced on the first read of Model, because
        /// _modelModified is still true.
        /// </summary>
        public RhinoModel(OpenModel model)
        {
            _model = model;
            _originSettings = model.OriginSettings;
            _materialSteelStorage = new(this);
            _materialWeldingStorage = new(this);
            _materialConcreteStorage = new(this);
            _materialBoltGradeStorage = new(this);
            _materialReinforcementStorage = new(this);
            _crossSectionStorage = new CrossSectionStorage(this, _materialSteelStorage);
            _pinStorage = new(this, _materialSteelStorage);
            _pointStorage = new PointStorage(this);
            _elementStorage = new ElementStorage(this, _pointStorage);
            _memberStorage = new MemberStorage(this, _crossSectionStorage, _elementStorage);
            _connectionPointStorage = new(this);
            _loadGroupStorage = new(this);
            _loadCaseStorage = new LoadCaseStorage(this, _loadGroupStorage);
            _loadCombinationStorage = new LoadCombinationStorage(this, _loadCaseStorage);
            _boltAssemblyStorage = new(this);
            _reinforcedCrossSectionStorage = new(this);
            _checkMemberStorage = new(this);
            ImportOpenModel(_model);
        }

        /// <summary>
        /// Loads the XML file into an OpenModel and then imports it through the OpenModel
        /// constructor.
        /// </summary>
        public RhinoModel(string filepath) : this(OpenModel.LoadFromXmlFile(filepath))
        {
        }

        /// <summary>
        /// Copies the stores of another model into new stores owned by this one. Reading
        /// model.Model may rebuild the source model first.
        /// </summary>
        public RhinoModel(RhinoModel model)
        {
            _model = model.Model;
            _originSettings = model._originSettings;
            _materialSteelStorage = new(this, model._materialSteelStorage);
            _materialWeldingStorage = new(this, model._materialWeldingStorage);
            _materialConcreteStorage = new(this, model._materialConcreteStorage);
            _materialBoltGradeStorage = new(this, model._materialBoltGradeStorage);
            _materialReinforcementStorage = new(this, model._materialReinforcementStorage);
            // Each dependent store is given the copies already made for this model, not the
            // source's stores, so the new stores refer to this model's material, section, element,
            // point and load stores.
            _crossSectionStorage = new CrossSectionStorage(this, model._crossSectionStorage, _materialSteelStorage);
            _pinStorage = new(this, model._pinStorage, _materialSteelStorage);
            _pointStorage = new PointStorage(this, model._pointStorage);
            _elementStorage = new ElementStorage(this, model._elementStorage, _pointStorage);
            _memberStorage = new MemberStorage(this, model._memberStorage, _crossSectionStorage, _elementStorage);
            _connectionPointStorage = new(this, model._connectionPointStorage);
            _loadGroupStorage = new(this, model._loadGroupStorage);
            _loadCaseStorage = new LoadCaseStorage(this, model._loadCaseStorage, _loadGroupStorage);
            _loadCombinationStorage = new LoadCombinationStorage(this, model._loadCombinationStorage, _loadCaseStorage);
            _boltAssemblyStorage = new(this, model._boltAssemblyStorage);
            _reinforcedCrossSectionStorage = new(this, model._reinforcedCrossSectionStorage);
            _checkMemberStorage = new(this, model._checkMemberStorage);
        }

        /// <summary>
        /// The order follows the references between objects: materials come before bolt assemblies,
        /// sections and pins, points before members, and load groups and members before connection
        /// points, which look up points, members, materials, bolts and pins.
        /// </summary>
        private void ImportOpenModel(OpenModel openModel)
        {
            _originSettings = openModel.OriginSettings;
            ImportMaterials(openModel);
            ImportBoltAssemblies(openModel);
            ImportCrossSections(openModel);
            ImportPins(openModel);
            ImportPoints(openModel);
            ImportMembers(openModel);
            ImportLoading(openModel);
            ImportConnectionPoints(openModel);
        }

        /// <summary>
        /// Each bolt assembly resolves its grade from the bolt-grade store, so ImportMaterials must
        /// already have run.
        /// </summary>
        private void ImportBoltAssemblies(OpenModel openModel)
        {
            foreach(IdeaRS.OpenModel.Material.BoltAssembly boltAssembly in openModel.BoltAssembly)
            {
                _boltAssemblyStorage.Add(new RhinoBoltAssembly(boltAssembly, _materialBoltGradeStorage));
            }
        }

        /// <summary>
        /// The pin's material is looked up by id in the steel store only.
        /// </summary>
        private void ImportPins(OpenModel openModel)
        {
            foreach(IdeaRS.OpenModel.Material.Pin pin in openModel.Pin)
            {
                RhinoMaterial material = _materialSteelStorage.GetById(pin.Material.Id);
                _pinStorage.Add(new RhinoPin(pin, material));
            }
        }

        /// <summary>
        /// Each OpenModel material list goes into its own store, tagged with the matching
        /// MaterialType.
        /// </summary>
        private void ImportMaterials(OpenModel openModel)
        {
            foreach (MatSteel matSteel in openModel.MatSteel)
            {
                _materialSteelStorage.Add(new RhinoMaterial(matSteel, MaterialType.Steel));
            }
            foreach (MatConcrete matConcrete in openModel.MatConcrete)
            {
                _materialConcreteStorage.Add(new RhinoMaterial(matConcrete, MaterialType.Concrete));
            }
            foreach (MatReinforcement matReinforcement in openModel.MatReinforcement)
            {
                _materialReinforcementStorage.Add(new RhinoMaterial(matReinforcement, MaterialType.Reinforcement));
            }
            foreach (MatWelding matWelding in openModel.MatWelding)
            {

                _materialWeldingStorage.Add(new RhinoMaterial(matWelding, MaterialType.Welding));
            }
            foreach (MaterialBoltGrade matBoltGrade in openModel.MatBoltGrade)
            {
                _materialBoltGradeStorage.Add(new RhinoMaterial(matBoltGrade, MaterialType.BoltGrade));
            }
        }
        /// <summary>
        /// The factory chooses the cross-section type and resolves its material from the steel
        /// store.
        /// </summary>
        private void ImportCrossSections(OpenModel openModel)
        {
            foreach (IdeaRS.OpenModel.CrossSection.CrossSection cs in openModel.CrossSection)
            {
                _crossSectionStorage.Add(RhinoCrossSectionFactory.Create(cs, _materialSteelStorage));
            }
        }

        private void ImportPoints(OpenModel openModel)
        {
            foreach (IdeaRS.OpenModel.Geometry3D.Point3D point in openModel.Point3D)
            {
                _pointStorage.Add(new RhinoPoint(point));
            }
        }

        /// <summary>
        /// Elements are stored first because members look up their elements by id. Each element
        /// gets its line segment from the OpenModel together with the point store.
        /// </summary>
        private void ImportMembers(OpenModel openModel)
        {
            foreach (Element1D element1D in openModel.Element1D)
            {

                var segment = openModel.GetObject(element1D.Segment) as LineSegment3D;
                _elementStorage.Add(new RhinoElement(element1D, segment, openModel, _pointStorage));

            }

            foreach (Member1D member1D in openModel.Member1D)
            {
                // Each member's element references are swapped for the stored RhinoElement with
                // the same id.
                var elements = member1D.Elements1D.Select(x => { return _elementStorage.GetById(x.Id); }).ToList();

                RhinoCrossSection cs = null;
                // When the member has no cross-section of its own, the one at the beginning of its
                // first element is used, so such a member needs at least one element.
                if(member1D.CrossSection is not null)
                {
                    cs = _crossSectionStorage.GetById(member1D.CrossSection.Id);

                }
                else
                {
                    cs = _crossSectionStorage.GetById((member1D.Elements1D[0].Element as Element1D).CrossSectionBegin.Id);
                }

                _memberStorage.Add(new RhinoMember(member1D, elements, cs));
            }
        }

        /// <summary>
        /// Each connection point's origin is taken from the point store by the id of its node, and
        /// the connection is built against the shared member, material, bolt and pin stores.
        /// </summary>
        private void ImportConnectionPoints(OpenModel openModel)
        {
            foreach (ConnectionPoint connectionPoint in openModel.ConnectionPoint)
            {
                RhinoPoint rhinoOriginPoint = _pointStorage.GetById(connectionPoint.Node.Id);

                RhinoConnectionPoint rhinoConnectionPoint = new RhinoConnectionPoint(
                    connectionPoint,
                    rhinoOriginPoint,
                    _memberStorage,
                    _materialSteelStorage,
                    _materialWeldingStorage,
                    _boltAssemblyStorage,
                    _pinStorage,
                    openModel,
                    connectionPoint.Name
                    );

                _connectionPointStorage.Add(rhinoConnectionPoint);
            }
        }

        /// <summary>
        /// Load groups are stored before load cases, and load cases before combinations, because
        /// each level looks up the one before it by id.
        /// </summary>
        private void ImportLoading(OpenModel openModel)
        {
            foreach (LoadGroup loadGroup in openModel.LoadGroup)
            {
                _loadGroupStorage.Add(new RhinoLoadGroup(loadGroup));
            }
            foreach (LoadCase loadCase in openModel.LoadCase)
            {
                RhinoLoadGroup rhinoLoadGroup = _loadGroupStorage.GetById(loadCase.LoadGroup.Id);
                _loadCaseStorage.Add(new RhinoLoadCase(loadCase, rhinoLoadGroup));
            }
            // An item in a combination points either to a load case or to another combination. An
            // item with neither throws.
            foreach (CombiInput combi in openModel.CombiInput)
            {
                List<RhinoLoadCombinationItem> rhinoLoadCombinationItems = new List<RhinoLoadCombinationItem>();
                foreach (CombiItem item in combi.Items)
                {
                    ILoading loading = null;
                    if (item.LoadCase != null)
                    {
                        loading = _loadCaseStorage.GetById(item.LoadCase.Id);
                    }
                    else if (item.Combination != null)
                    {
                        // Finds the referenced combination in the OpenModel by id. First throws if
                        // no combination has that id.
                        var combination = openModel.CombiInput.Where(x => x.Id == item.Combination.Id).First();

                        // The referenced combination is put into the store with no items, because
                        // it may not have been reached yet. When the outer loop reaches it,
                        // UpdateOrAdd passes the same combination again with its items.
                        loading = _loadCombinationStorage.GetOrAdd(new RhinoLoadCombination(combination, null));
                    }
                    else
                    {
                        throw new Exception("Could not find load case or combination");
                    }
                    var rhinoLoadCombinationItem = new RhinoLoadCombinationItem(loading, item.Coeff)
                    {
                        Id = item.Id,
                    };
                    rhinoLoadCombinationItems.Add(rhinoLoadCombinationItem);
                }
                // UpdateOrAdd is used here, not Add, because the combination may already be stored
                // with no items after being referenced by an earlier one.
                _loadCombinationStorage.UpdateOrAdd(new RhinoLoadCombination(combi, rhinoLoadCombinationItems));
            }
        }

        /// <summary>
        /// Sections, points and members are each drawn only when their option is set. Connection
        /// points are drawn whenever any are stored, whatever the options say.
        /// </summary>
        public void BakeToRhino(RhinoDoc rhinoDoc, RhinoImportOptions options)
        {
            if (options.ImportSections)
            {
                foreach(var item in _crossSectionStorage)
                {
                    item.Value.BakeToRhino(rhinoDoc, options);
                }
            }
            if (options.ImportPoints)
            {
                foreach (var item in _pointStorage)
                {
                    item.Value.BakeToRhino(rhinoDoc, options);
                }
            }
            if (options.ImportMembers)
            {
                foreach (var item in _memberStorage)
                {
                    item.Value.BakeToRhino(rhinoDoc, options);
                }
            }

            if (_connectionPointStorage.Count > 0)
            {
                foreach (var connectionPoint in _connectionPointStorage)
                {
                    connectionPoint.Value.BakeToRhino(rhinoDoc, options);
                }
            }
        }

        /// <summary>
        /// The id is used as the key of the store for the given material kind. A MaterialType with
        /// no store throws NotImplementedException.
        /// </summary>
        public RhinoMaterial GetMaterial(MaterialType materialType, string id)
        {
            switch (materialType)
            {
                case MaterialType.Steel:
                    return _materialSteelStorage[id];
                case MaterialType.Concrete:
                    return _materialConcreteStorage[id];
                case MaterialType.Reinforcement:
                    return _materialReinforcementStorage[id];
                case MaterialType.Welding:
                    return _materialWeldingStorage[id];
                case MaterialType.BoltGrade:
                    return _materialBoltGradeStorage[id];
                default:
                    throw new NotImplementedException($"Storage of material type: {materialType} not implemented");
            }
        }
        /// <summary>
        /// Load cases can be read by name (the indexer), by Guid or by integer id, and each
        /// overload goes to its own lookup on the store.
        /// </summary>
        public RhinoLoadCase GetLoadCase(string name)
        {
            return _loadCaseStorage[name];
        }
        public RhinoLoadCase GetLoadCase(Guid guid)
        {
            return _loadCaseStorage.GetByGuid(guid);
        }

        public RhinoLoadCase GetLoadCase(int Id)
        {
            return _loadCaseStorage.GetById(Id);
        }
        public RhinoCrossSection GetCrossSection(string name)
        {
            return _crossSectionStorage[name];
        }
        /// <summary>
        /// The section is handed to the store's GetOrAdd, and the result comes back to the caller;
        /// the model is not marked as modified.
        /// </summary>
        public RhinoCrossSection GetCrossSection(RhinoCrossSection css)
        {
            return _crossSectionStorage.GetOrAdd(css);
        }

        public RhinoPoint GetPoint(string name)
        {
            return _pointStorage[name];
        }

        /// <summary>
        /// Uses GetOrAdd in the same way as GetCrossSection.
        /// </summary>
        public RhinoPoint GetPoint(RhinoPoint point)
        {
            return _pointStorage.GetOrAdd(point);
        }

        public RhinoMember GetMember(string name)
        {
            return _memberStorage[name];
        }
        public RhinoMember GetMember(int Id)
        {
            return _memberStorage.GetById(Id);
        }
        public RhinoMember GetMember(Guid guid)
        {
            return _memberStorage.GetByGuid(guid);
        }
        public RhinoMember GetMember(RhinoMember member)
        {
            return _memberStorage.GetOrAdd(member);
        }

        /// <summary>
        /// An empty name returns the first stored connection point, which throws when the store is
        /// empty.
        /// </summary>
        public RhinoConnectionPoint GetConnectionPoint(string name="")
        {
            if (name != "")
            {
                return _connectionPointStorage[name];
            }
            return _connectionPointStorage.First().Value;

        }
        /// <summary>
        /// The origin point goes into the point store before the connection point itself is stored.
        /// ValidateConnectionPoint then swaps the connection's references for the stored ones.
        /// </summary>
        public RhinoConnectionPoint GetConnectionPoint(RhinoConnectionPoint connectionPoint)
        {
            GetPoint(connectionPoint.OriginPoint);

            var connPt = _connectionPointStorage.GetOrAdd(connectionPoint);
            ValidateConnectionPoint(connPt);
            return connPt;
        }

        /// <summary>
        /// Stores the connection point, swaps its references for the stored instances, and marks
        /// the cached Model as out of date.
        /// </summary>
        public void UpdateConnectionPoint(RhinoConnectionPoint updatePt)
        {
            var connPt = _connectionPointStorage.UpdateOrAdd(updatePt);
            ValidateConnectionPoint(connPt);
            _modelModified = true;
        }

        public void UpdatePoint(RhinoPoint rhinoPoint)
        {
            _pointStorage.UpdateOrAdd(rhinoPoint);
            _modelModified = true;
        }

        public void UpdateMember(RhinoMember rhinoMember)
        {
            _memberStorage.UpdateOrAdd(rhinoMember);
            _modelModified = true;
        }

        public void UpdateLoadCase(RhinoLoadCase loadCase)
        {
            _loadCaseStorage.UpdateOrAdd(loadCase);
            _modelModified = true;
        }

        public void UpdateLoadCombination(RhinoLoadCombination loadCombination)
        {
            _loadCombinationStorage.UpdateOrAdd(loadCombination);
            _modelModified = true;
        }

        /// <summary>
        /// The material stores are filled before the section and reinforced section are stored, so
        /// the stored objects already refer to the materials these stores return. A null argument
        /// does nothing.
        /// </summary>
        public void UpdateReinforcedCrossSection(RhinoReinforcedCrossSection rcs)
        {
            if (rcs is null)
            {
                return;
            }
            // The concrete material is placed on the section before the section itself goes
            // through the cross-section store.
            if(rcs.CrossSection?.Value.Material != null)
            {
                rcs.CrossSection.Value.Material = _materialConcreteStorage.GetOrAdd(rcs.CrossSection.Value.Material);
            }
            if (rcs.Reinforcement2D?.Longitudinal != null)
            {
                foreach(RhinoReinforcedBar reinfBar in rcs.Reinforcement2D.Longitudinal)
                {
                    if (reinfBar.Material != null)
                    {
                        reinfBar.Material = _materialReinforcementStorage.GetOrAdd(reinfBar.Material);
                    }
                }
            }
            if (rcs.Reinforcement2D?.Stirrups != null)
            {
                foreach (RhinoStirrup stirrup in rcs.Reinforcement2D.Stirrups)
                {
                    if (stirrup.Material != null)
                    {
                        stirrup.Material = _materialReinforcementStorage.GetOrAdd(stirrup.Material);
                    }
                }
            }

            // The section held by the reinforced section is replaced by what the cross-section
            // store returns.
            if (rcs.CrossSection is not null)
            {
              rcs.CrossSection.Value = _crossSectionStorage.GetOrAdd(rcs.CrossSection.Value);
            }

            _reinforcedCrossSectionStorage.UpdateOrAdd(rcs);
            _modelModified = true;
        }

        /// <summary>
        /// The reinforced section is resolved through its own store before the check member is
        /// stored. A null argument does nothing.
        /// </summary>
        public void UpdateCheckMember(RhinoCheckMember checkMember)
        {
            if (checkMember is null)
            {
                return;
            }
            if (checkMember.ReinforcedCrossSection is not null)
            {
                checkMember.ReinforcedCrossSection = _reinforcedCrossSectionStorage.GetOrAdd(checkMember.ReinforcedCrossSection);
            }
            _checkMemberStorage.UpdateOrAdd(checkMember);
            _modelModified = true;
        }

        /// <summary>
        /// Replaces each object that the connection point refers to with what the matching store
        /// returns from GetOrAdd, so that the connection and the rest of the model share instances.
        /// </summary>
        private void ValidateConnectionPoint(RhinoConnectionPoint connectionPoint)
        {
            connectionPoint.OriginPoint = _pointStorage.GetOrAdd(connectionPoint.OriginPoint);
            // The connected member's Id is copied from the stored member, so it can differ from
            // the Id the caller set.
            foreach (RhinoConnectedMember cm in connectionPoint._connectedMembers.Values)
            {
                var storedMember = _memberStorage.GetOrAdd(cm.Member);
                cm.Member = storedMember;
                cm.Id = storedMember.Id;
            }
            foreach (RhinoPinGrid pinGrid in connectionPoint._pinGridStorage.Values)
            {
                pinGrid.Pin = _pinStorage.GetOrAdd(pinGrid.Pin);
            }
            foreach (RhinoBoltGrid boltGrid in connectionPoint._boltGridStorage.Values)
            {
                boltGrid.BoltAssembly = _boltAssemblyStorage.GetOrAdd(boltGrid.BoltAssembly);
            }
            foreach (RhinoAnchorGrid anchorGrid in connectionPoint._anchorGridStorage.Values)
            {
                anchorGrid.BoltAssembly = _boltAssemblyStorage.GetOrAdd(anchorGrid.BoltAssembly);
            }
            foreach (RhinoPlate plate in connectionPoint._plateStorage.Values)
            {
                plate.Material = _materialSteelStorage.GetOrAdd(plate.Material);
            }
            foreach (RhinoWeld weld in connectionPoint._weldStorage.Values)
            {
                weld.WeldProperty.Material = _materialWeldingStorage.GetOrAdd(weld.WeldProperty.Material);
            }
            // Runs after the member references have been swapped, so the cut and connected-part
            // references are remapped against the stored members.
            connectionPoint.RemapCutandConnectedPartElementReferences();
        }

        /// <summary>
        /// Order of the returned list: steel, concrete, reinforcement, bolt grade, then welding.
        /// </summary>
        public List<RhinoMaterial> GetMaterials()
        {
            List<RhinoMaterial> allMaterials = new List<RhinoMaterial>();
            allMaterials.AddRange(_materialSteelStorage.Values.ToList());
            allMaterials.AddRange(_materialConcreteStorage.Values.ToList());
            allMaterials.AddRange(_materialReinforcementStorage.Values.ToList());
            allMaterials.AddRange(_materialBoltGradeStorage.Values.ToList());
            allMaterials.AddRange(_materialWeldingStorage.Values.ToList());
            return allMaterials;
        }

        public List<RhinoPoint> GetPoints()
        {
            return _pointStorage.Values.ToList();
        }

        public List<RhinoCrossSection> GetCrossSections()
        {
            return _crossSectionStorage.Values.ToList();
        }

        public List<RhinoMember> GetMembers()
        {
            return _memberStorage.Values.ToList();
        }

        public List<RhinoConnectionPoint> GetConnectionPoints()
        {
            return _connectionPointStorage.Values.ToList();
        }

        public List<RhinoReinforcedCrossSection> GetReinforcedCrossSections()
        {
            return _reinforcedCrossSectionStorage.Values.ToList();
        }

        public List<RhinoCheckMember> GetCheckMembers()
        {
            return _checkMemberStorage.Values.ToList();
        }    

        public bool DoesConnectionPointExist(string connectionPointName)
        {
            return _connectionPointStorage.ContainsKey(connectionPointName);
        }

        /// <summary>
        /// Reading Model first rebuilds the OpenModel from the stores if it is out of date.
        /// </summary>
        public string SerializeXML()
        {
            return Model.ToXmlString();
        }

        public void DeserializeXML(string XMLstring)
        {
            throw new NotImplementedException();
        }

        public void DeserializeJson(string JSONstring)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Serializes the same Model that SerializeXML uses, as indented JSON through
        /// Newtonsoft.Json.
        /// </summary>
        public string SerializeJson()
        {
            return JsonConvert.SerializeObject(Model, Formatting.Indented);
        }

        /// <summary>
        /// Returns the path when the save works, and an error message containing the path when it
        /// does not. Callers must compare the result with the path they passed in.
        /// </summary>
        public string SaveFile(string path)
        {
            if (Model.SaveToXmlFile(path))
            {
                return path;
            }
            return "Error saving to" + path;
        }

        /// <summary>
        /// Writes the stores in reference order: materials, pins, bolt assemblies, sections,
        /// reinforced sections, points, elements, members, load groups, cases, combinations, check
        /// members, and connection points last. An id of 0 or less writes all connection points; a
        /// positive id writes only the connection point with that id.
        /// </summary>
        private OpenModel CreateOpenModel(int specificConnectionPtId = 0)
        {

            var openModel = new OpenModel();
            // The origin settings object is shared with the new model, not copied here.
            openModel.OriginSettings = _originSettings;

            foreach (var steel in _materialSteelStorage.Values)
            {
                steel.AddToOpenModel(openModel);
            }

            foreach (var concrete in _materialConcreteStorage.Values)
            {
                concrete.AddToOpenModel(openModel);
            }

            foreach (var reinf in _materialReinforcementStorage.Values)
            {
                reinf.AddToOpenModel(openModel);
            }

            foreach (var boltGrade in _materialBoltGradeStorage.Values)
            {
                boltGrade.AddToOpenModel(openModel);
            }

            foreach (var welding in _materialWeldingStorage.Values)
            {
                welding.AddToOpenModel(openModel);
            }

            foreach (var pin in _pinStorage.Values)
            {
                pin.AddToOpenModel(openModel);
            }

            foreach (var boltAssembly in _boltAssemblyStorage.Values)
            {
                boltAssembly.AddToOpenModel(openModel);
            }

            foreach (var crossSection in _crossSectionStorage.Values)
            {
                crossSection.AddToOpenModel(openModel);
            }


            foreach (var reinforcementSection in _reinforcedCrossSectionStorage.Values)
            {
                reinforcementSection.AddToOpenModel(openModel);
            }

            foreach (var point in _pointStorage.Values)
            {
                point.AddToOpenModel(openModel);
            }

            foreach (var element in _elementStorage.Values)
            {
                element.AddToOpenModel(openModel);
            }
            foreach (var member in _memberStorage.Values)
            {
                member.AddToOpenModel(openModel);
            }
            foreach (var loadGroup in _loadGroupStorage.Values)
            {
                loadGroup.AddToOpenModel(openModel);
            }
            foreach (var loadCase in _loadCaseStorage.Values)
            {
                loadCase.AddToOpenModel(openModel);
            }
            foreach (var loadCombi in _loadCombinationStorage.Values)
            {
                loadCombi.AddToOpenModel(openModel);
            }
            foreach (var checkMember in _checkMemberStorage.Values)
            {
                checkMember.AddToOpenModel(openModel);
            }
            // For example, an id of 3 writes only connection point 3, while the materials, members
            // and loading written above are still all included.
            if (specificConnectionPtId > 0)
            {
                _connectionPointStorage.GetById(specificConnectionPtId).AddToOpenModel(openModel);
            }
            else
            {
                foreach (var conPt in _connectionPointStorage.Values)
                {
                    conPt.AddToOpenModel(openModel);
                }

            }

            //hack for rcs check members to avoid errors when ec2 is missing
            if(_checkMemberStorage.Count > 0)
            {

                // Added only when check members exist: a concrete setup with id 0 and the default
                // national annex, together with project concrete data with a design working life
                // of 50.
                var setup = new ConcreteSetupEc2() { Id = 0, Annex = default(NationalAnnexCode) };
                openModel.AddObject(setup);

                openModel.ProjectDataConcrete = new ProjectDataConcreteEc2()
                {
                    DesignWorkingLife = 50
                };
            }    

            return openModel;
        }

        /// <summary>
        /// Resets the modified flag, so Model returns this result until an Update method runs
        /// again.
        /// </summary>
        public void BuildModel()
        {
            _model = CreateOpenModel();
            _modelModified = false;
        }

        /// <summary>
        /// Always builds a new OpenModel and never updates the cached Model or the modified flag.
        /// </summary>
        public OpenModel ExtractConnectionPointModel(int specificConnectionPtId = 0)
        {
            return CreateOpenModel(specificConnectionPtId);
        }

        /// <summary>
        /// Matches parametric cross-sections against the section database by shape name, falling
        /// back to the section name when the shape name is null or empty. Because addNewShapes is
        /// always true, every parametric section is checked regardless of its type. A name mapped
        /// in the conversion table is looked up under the mapped name.
        /// </summary>
        public LibraryConversion MapNamedCrossSectionsToLibrary(LibraryConversion conversion, bool useFuzzySearch = false)
        {
            bool addNewShapes = true;

            foreach (var shape in _crossSectionStorage.Values)
            {
                if(shape is RhinoCrossSectionParameteric parametric && ((parametric.CrossSectionType == CrossSectionFactory.XsecType.Unknown)|| addNewShapes))
                {
                    CrossSectionDatabase db = CrossSectionDatabase.Instance;

                    // For example, a section with ShapeName "HEA200" uses that as its key, while
                    // one with an empty ShapeName and Name "S1" uses "S1".
                    string key = string.IsNullOrEmpty(parametric.ShapeName) ? parametric.Name : parametric.ShapeName;
                    DatabaseShape dbShape;
                    if (conversion is not null)
                    {
                        string newKey = "";
                        // With a conversion entry from "S1" to "IPE200", the key becomes "IPE200",
                        // and that is the name searched in the database.
                        if(conversion.CrossSections.TryGetValue(key, out newKey))
                        {
                            key = newKey;
                        };
                    }

                    // When a match is found, the database shape is applied to the parametric
                    // section.
                    if (db.TryGetItemByName(key, out dbShape))
                    {
                        parametric.SetShapeByNameFromDB(dbShape);
                    }
                    else
                    {
                        // An unmatched key is added with an empty value so the caller can fill in
                        // a mapping. If the key came from a mapping, it is the mapped name that is
                        // added. With a null conversion nothing is recorded, and null is returned.
                        if (conversion is not null && !conversion.CrossSections.ContainsKey(key))
                        {
                            conversion.CrossSections.Add(key, "");
                        }
                    }
                }
            }
            return conversion;
        }

        public Rhino.DocObjects.ObjectAttributes GetObjectAttributes(RhinoDoc doc)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every model is baked under the fixed layer name "Model".
        /// </summary>
        public string GetLayerName()
        {
            return "Model";
        }

        public System.Drawing.Color GetLayerColor()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the type name "OpenModel", not any content of the model.
        /// </summary>
        public override string ToString()
        {
            return typeof(OpenModel).Name;
        }
    }
}
