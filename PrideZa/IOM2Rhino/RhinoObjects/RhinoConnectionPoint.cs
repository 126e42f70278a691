using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// One joint of the model: its origin point and connected members, with the plates, bolt,
	/// anchor and pin grids, welds and cuts of its connection data.
	/// </summary>
	public class RhinoConnectionPoint : OpenModelObject<ConnectionPoint>
	{
		internal SimpleStorage<RhinoConnectedMember> _connectedMembers = new(null);
		internal SimpleStorage<RhinoPlate> _plateStorage = new(null);
		internal SimpleStorage<RhinoBoltGrid> _boltGridStorage = new(null);
		internal SimpleStorage<RhinoAnchorGrid> _anchorGridStorage = new(null);
		internal SimpleStorage<RhinoPinGrid> _pinGridStorage = new(null);
		internal SimpleStorage<RhinoWeld> _weldStorage = new(null);
		internal SimpleStorage<RhinoCut> _cutStorage = new(null);

		public RhinoPoint OriginPoint { get; set; }

		public Point3d Location => OriginPoint.Location;

		/// <summary>
		/// The model node the connection point refers to.
		/// </summary>
		public RhinoPoint ReferencePoint => OriginPoint;

		/// <summary>
		/// Imports the connection point and its connection data. Members and plates are read first,
		/// since grids, welds and cuts refer to them by id.
		/// </summary>
		public RhinoConnectionPoint(ConnectionPoint connectionPoint, RhinoPoint originPoint, MemberStorage memberStorage,
			SimpleStorage<RhinoMaterial> steelStorage, SimpleStorage<RhinoMaterial> weldingStorage,
			SimpleStorage<RhinoBoltAssembly> boltAssemblyStorage, PinStorage pinStorage, OpenModel model, string name) : base(connectionPoint, name)
		{
			OriginPoint = originPoint;
			ConnectionData data = model.Connections.FirstOrDefault(x => x.ConnectionPoint?.Id == connectionPoint.Id) ?? new ConnectionData();
			foreach (ConnectedMember connectedMember in connectionPoint.ConnectedMembers)
			{
				BeamData beamData = data.Beams.FirstOrDefault(x => x.Id == connectedMember.Id) ?? new BeamData() { Id = connectedMember.Id };
				_connectedMembers.Add(beamData.IsNegativeObject
					? new RhinoNegativeVolumeMember(connectedMember, beamData, memberStorage, steelStorage)
					: new RhinoConnectedMember(connectedMember, beamData, memberStorage, steelStorage));
			}
			data.Plates.ForEach(x => _plateStorage.Add(new RhinoPlate(x, steelStorage)));
			data.BoltGrids.ForEach(x => _boltGridStorage.Add(new RhinoBoltGrid(x, boltAssemblyStorage, this)));
			data.AnchorGrids.ForEach(x => _anchorGridStorage.Add(new RhinoAnchorGrid(x, boltAssemblyStorage, this)));
			data.PinGrids.ForEach(x => _pinGridStorage.Add(new RhinoPinGrid(x, pinStorage.GetById(x.Pin.Id), this)));
			data.Welds.ForEach(x => _weldStorage.Add(new RhinoWeld(x, weldingStorage, this)));
			data.CutBeamByBeams.ForEach(x => _cutStorage.Add(new RhinoCut(x, this)));
		}

		/// <summary>
		/// A member whose centreline runs through the point, rather than ending at it, is
		/// continuous in the connection.
		/// </summary>
		public RhinoConnectionPoint(RhinoPoint point, List<RhinoMember> members, string name) : base(name, 0)
		{
			_iomObject = new ConnectionPoint();
			OriginPoint = point;
			foreach (RhinoMember member in members)
			{
				bool endsAtPoint = member.Centreline.PointAtStart.DistanceTo(point.Location) < 0.001
					|| member.Centreline.PointAtEnd.DistanceTo(point.Location) < 0.001;
				_connectedMembers.Add(new RhinoConnectedMember(member, !endsAtPoint));
			}
		}

		public List<RhinoConnectedMember> GetConnectedMembers()
		{
			return _connectedMembers.Values.ToList();
		}

		public List<RhinoPlate> GetPlates()
		{
			return _plateStorage.Values.ToList();
		}

		public List<RhinoBoltGrid> GetBoltsGrids()
		{
			return _boltGridStorage.Values.ToList();
		}

		public List<RhinoWeld> GetWelds()
		{
			return _weldStorage.Values.ToList();
		}

		public List<RhinoCut> GetCuts()
		{
			return _cutStorage.Values.ToList();
		}

		public RhinoPlate GetPlate(int id)
		{
			return _plateStorage.GetById(id);
		}

		/// <summary>
		/// Beam data and connected members share their ids.
		/// </summary>
		public RhinoConnectedMember GetConnectedMemberByBeamDataId(int id)
		{
			return _connectedMembers.GetById(id);
		}

		/// <summary>
		/// Called after the connected members took the ids of the model's members: the references
		/// the cuts hold to the parts they join are written anew with those ids. Grids and welds
		/// hold the parts themselves and write their references when the model is written.
		/// </summary>
		public void RemapCutandConnectedPartElementReferences()
		{
			foreach (RhinoCut cut in _cutStorage.Values)
			{
				cut.SetIomObject();
			}
		}

		internal override void SetIomObject()
		{
			_iomObject.Id = Id;
			_iomObject.Name = Name;
			_iomObject.Node = new ReferenceElement(OriginPoint.IomObject);
			_iomObject.ConnectedMembers = _connectedMembers.Values.Select(x =>
			{
				x.SetIomObject();
				return x.IomObject;
			}).ToList();
		}

		/// <summary>
		/// Writes the connection point and, beside it, its connection data.
		/// </summary>
		public override void AddToOpenModel(OpenModel model)
		{
			base.AddToOpenModel(model);
			ConnectionData data = new ConnectionData()
			{
				ConnectionPoint = new ReferenceElement(_iomObject),
				Beams = _connectedMembers.Values.Select(x => x.GetBeamData()).ToList(),
				Plates = _plateStorage.Values.Select(x => { x.SetIomObject(); return x.IomObject; }).ToList(),
				BoltGrids = _boltGridStorage.Values.Select(x => { x.SetIomObject(); return x.IomObject; }).ToList(),
				AnchorGrids = _anchorGridStorage.Values.Select(x => { x.SetIomObject(); return x.IomObject; }).ToList(),
				PinGrids = _pinGridStorage.Values.Select(x => { x.SetIomObject(); return x.IomObject; }).ToList(),
				Welds = _weldStorage.Values.Select(x => { x.SetIomObject(); return x.IomObject; }).ToList(),
				CutBeamByBeams = _cutStorage.Values.Select(x => { x.SetIomObject(); return x.IomObject.Cut; }).ToList()
			};
			model.Connections.Add(data);
		}

		/// <summary>
		/// Bakes the volumes of the connected members and plates.
		/// </summary>
		public override void BakeToRhino(RhinoDoc doc, RhinoImportOptions options)
		{
			foreach (RhinoConnectedMember connectedMember in _connectedMembers.Values)
			{
				connectedMember.Volume.ForEach(x => doc.Objects.AddBrep(x, GetObjectAttributes(doc)));
			}
			foreach (RhinoPlate plate in _plateStorage.Values)
			{
				doc.Objects.AddBrep(plate.Volume, GetObjectAttributes(doc));
			}
		}

		public override string DefaultPrefix()
		{
			return "ConnectionPoint";
		}
	}
}
