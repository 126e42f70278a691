/*
 * A connected member marked as a negative volume. It implements the cutting, added-member and
 * negative-volume interfaces, reports BeamData as its exchange type and always reports itself as
 * an added member. Its constructors forward to RhinoConnectedMember with fixed false flags.
 */
using Rhino.Geometry;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Interfaces;
using System;
using PrideZa.IOM2Rhino.Factories;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    public class RhinoNegativeVolumeMember : RhinoConnectedMember, ICuttingObject, IAddedMember, INegativeVolume
    {
		internal RhinoNegativeVolumeMember(ConnectedMember iomConnectedMember, BeamData beamData, MemberStorage memberStorage, SimpleStorage<RhinoMaterial> materialStorage)
			: base(iomConnectedMember, beamData, memberStorage, materialStorage)
		{
		}
		public RhinoNegativeVolumeMember(RhinoMember member) : base(member, false)
		{
		}

		public RhinoNegativeVolumeMember(RhinoMember member, RhinoBeamData beamData, string originalModelId) : base(member, beamData, originalModelId, false, false)
		{
		}
		public bool IsAddedMember { get => true; }
		public override Type GetIOMType() {
			return typeof(BeamData);
		}

		public override string DefaultPrefix() {
			return "NegVolumeMember";
		}

		public override string ToString()
		{
			// The label uses the ConnectedMember type name and the beam data's name, not Name.
			return $"{typeof(ConnectedMember).Name} [{DefaultPrefix()}] (Id={Id}, Name={_beamData.Name})";
		}

		public override object Duplicate() {
			// The copy wraps the same Member and beam data and passes on the beam data's
			// OriginalModelId.
			return new RhinoNegativeVolumeMember(Member, _beamData, _beamData.OriginalModelId);
		}
	}
}
