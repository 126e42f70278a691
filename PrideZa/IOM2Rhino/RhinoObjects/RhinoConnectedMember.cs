using System;
using System.Collections.Generic;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// A member as it takes part in a connection point: the member itself and its beam data, with
	/// the plates and plane cuts that belong to the beam.
	/// </summary>
	public class RhinoConnectedMember : OpenModelObject<ConnectedMember>, ICuttingObject, IConnectedPart
	{
		protected RhinoBeamData _beamData;

		private bool _isContinuous;

		private bool _isBearing;

		private List<RhinoCutByPlane> _cuts = new List<RhinoCutByPlane>();

		public RhinoMember Member { get; set; }

		public List<RhinoPlate> Plates { get; } = new List<RhinoPlate>();

		/// <summary>
		/// Imported connected members take their plates and plane cuts from the beam data.
		/// </summary>
		internal RhinoConnectedMember(ConnectedMember iomConnectedMember, BeamData beamData, MemberStorage memberStorage, SimpleStorage<RhinoMaterial> materialStorage) : base(iomConnectedMember, beamData.Name)
		{
			Member = memberStorage.GetById(iomConnectedMember.MemberId.Id);
			_beamData = new RhinoBeamData(beamData);
			_isContinuous = iomConnectedMember.IsContinuous;
			_isBearing = beamData.IsBearingMember;
			Plates = beamData.Plates.ConvertAll(x => new RhinoPlate(x, materialStorage));
			_cuts = beamData.Cuts.ConvertAll(x => new RhinoCutByPlane(x));
		}

		public RhinoConnectedMember(RhinoMember member, bool isContinuous) : this(member, new RhinoBeamData(member.Name, ""), "", isContinuous, false)
		{
		}

		public RhinoConnectedMember(RhinoMember member, RhinoBeamData beamData, string originalModelId, bool isContinuous, bool isBearing) : base(beamData.Name, 0)
		{
			_iomObject = new ConnectedMember();
			Member = member;
			_beamData = new RhinoBeamData(beamData.Name, originalModelId);
			_isContinuous = isContinuous;
			_isBearing = isBearing;
		}

		public List<Brep> Volume => Member.Volumes;

		public Curve Centreline => Member.Centreline;

		public List<Plane> CutPlanes => _cuts.ConvertAll(x => x.Plane);

		public string OriginalModelId => _beamData.OriginalModelId;

		public virtual Type GetIOMType()
		{
			return typeof(BeamData);
		}

		public int ObjectId()
		{
			return Id;
		}

		public int ElementId()
		{
			return Id;
		}

		internal override void SetIomObject()
		{
			_iomObject.Id = Id;
			_iomObject.MemberId = new ReferenceElement(Member.IomObject);
			_iomObject.IsContinuous = _isContinuous;
		}

		/// <summary>
		/// Beam data of the connection, with the same id as the connected member. A beam with no
		/// source model id refers to its member's id.
		/// </summary>
		internal BeamData GetBeamData()
		{
			Plates.ForEach(x => x.SetIomObject());
			_cuts.ForEach(x => x.SetIomObject());
			return new BeamData()
			{
				Id = Id,
				Name = _beamData.Name,
				OriginalModelId = string.IsNullOrEmpty(_beamData.OriginalModelId) ? Member.Id.ToString() : _beamData.OriginalModelId,
				IsAdded = this is IAddedMember,
				IsNegativeObject = this is INegativeVolume,
				IsBearingMember = _isBearing,
				Plates = Plates.ConvertAll(x => x.IomObject),
				Cuts = _cuts.ConvertAll(x => x.IomObject.CutData)
			};
		}

		public override string DefaultPrefix()
		{
			return "ConnectedMember";
		}

		public override string ToString()
		{
			return $"{typeof(ConnectedMember).Name} [{DefaultPrefix()}] (Id={Id}, Name={_beamData.Name})";
		}

		/// <summary>
		/// The copy keeps the same member and beam data but not the beam's plates and plane cuts.
		/// </summary>
		public override object Duplicate()
		{
			return new RhinoConnectedMember(Member, _beamData, _beamData.OriginalModelId, _isContinuous, _isBearing);
		}
	}
}
