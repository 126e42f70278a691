/*
 * Wraps a one-dimensional member exchange object with Rhino geometry: an ordered list of elements,
 * a cross-section, a member type, an insertion point and begin and end eccentricities. The
 * centreline, local coordinate system and volume breps are built lazily on first read and then
 * cached. Building the volume places the cross-section outlines at the start of the member, shifts
 * them by the insertion-point offset and the eccentricity, and then extrudes or lofts them along
 * the straight vector from centreline start to end. The LCS comes from the first element, so every
 * geometric query needs at least one element. SetIomObject copies the current state back into the
 * exchange object, except for imported members.
 */
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;
using PrideZa.IOM2Rhino.OpenModelRS;
using IdeaRS.OpenModel.Geometry3D;
using PrideZa.IOM2Rhino.Interfaces;
using IdeaRS.OpenModel.Connection;
using System.Drawing;
namespace PrideZa.IOM2Rhino.RhinoObjects
{
	public class RhinoMember : OpenModelObject<IdeaRS.OpenModel.Model.Member1D>
	{
		/// <summary>
		/// Cache of volume breps, filled by SetMemberVolume and read through Volumes;
		/// SetMemberVolume only appends, so each direct call adds another set of breps.
		/// </summary>
		private List<Rhino.Geometry.Brep> _volumes = new List<Rhino.Geometry.Brep>();
		internal List<RhinoElement> _elements;
		private IdeaRS.OpenModel.Model.Member1DType _type;
		private PolyCurve _centreLine;
		/// <summary>
		/// A default Plane has zero axes and is not valid, so the LCS getter fills this on first
		/// read.
		/// </summary>
		private Plane _LCS;
		private RhinoCrossSection _crossSection;
		private IdeaRS.OpenModel.Model.InsertionPoints _insertionPoint;
		private Vector3d _eccentricityBegin = Vector3d.Zero;
		private Vector3d _eccentricityEnd = Vector3d.Zero;
		private IdeaRS.OpenModel.Model.EccentricityReference _eccentricityReference;

		public override string DefaultPrefix() {
			return "Member";
		}

		public RhinoCrossSection CrossSection {
			get {
				return _crossSection;
			}
			set {
				_crossSection = value;
			}
		}

		public IdeaRS.OpenModel.Model.Member1DType Member1DType {
			get {
				return _type;
			}
		}

		public IdeaRS.OpenModel.Model.InsertionPoints InsertionPoint {
			get {
				return _insertionPoint;
			}
			set {
				_insertionPoint = value;
			}
		}

		public Vector3d EccentricityBegin
		{
			get
			{
				return _eccentricityBegin;
			}
			set
			{
				_eccentricityBegin = value;
			}
		}

		public Vector3d EccentricityEnd
		{
			get
			{
				return _eccentricityEnd;
			}
			set
			{
				_eccentricityEnd = value;
			}
		}

		public IdeaRS.OpenModel.Model.EccentricityReference EccentricityReference
		{
			get
			{
				return _eccentricityReference;
			}
			set
			{
				_eccentricityReference = value;
			}
		}

		/// <summary>
		/// The "::" separator makes this a sublayer of the base layer.
		/// </summary>
		public override string GetLayerName() {
			return base.GetLayerName() + "::Member1D";
		}

		public override Color GetLayerColor() {
			return Color.DarkGray;
		}

		/// <summary>
		/// Used for imported members; eccentricities are copied from the exchange vectors.
		/// </summary>
		internal RhinoMember(IdeaRS.OpenModel.Model.Member1D iomMember, List<RhinoElement> elements, RhinoCrossSection css) : base(iomMember, iomMember.Name) {
			_crossSection = css;
			_elements = elements;
			_type = iomMember.Member1DType;
			_insertionPoint = iomMember.InsertionPoint;
			_eccentricityBegin = new Vector3d(iomMember.EccentricityBegin.X, iomMember.EccentricityBegin.Y, iomMember.EccentricityBegin.Z);
			_eccentricityEnd = new Vector3d(iomMember.EccentricityEnd.X, iomMember.EccentricityEnd.Y, iomMember.EccentricityEnd.Z);
			_eccentricityReference = iomMember.EccentricityReference;
		}

		/// <summary>
		/// Builds one RhinoElement per line, all with the same vector and an empty name; insertion
		/// point and eccentricities keep their defaults (zero vectors). elementIds is either empty
		/// or has an entry for every line.
		/// </summary>
		public RhinoMember(List<LineCurve> lines, RhinoCrossSection css, Vector3d vector, IdeaRS.OpenModel.Model.Member1DType type, List<int> elementIds, string name) : base(name, 0) {
			_iomObject = new IdeaRS.OpenModel.Model.Member1D();
			_crossSection = css;
			_type = type;
			List<RhinoElement> elements = new List<RhinoElement>();
			for (int i = 0; i < lines.Count; i++) {
				int elementId = 0;
				// With three lines and no ids, every element gets Id 0; with ids [5, 6, 7], the
				// elements get 5, 6 and 7 in line order.
				if (elementIds.Count > 0) {
					elementId = elementIds[i];
				}
				elements.Add(new RhinoElement(lines[i], vector, "") {  Id = elementId });
			}
			_elements = elements;
		}

		/// <summary>
		/// Same element construction as the constructor above, but it also sets the insertion point
		/// and the eccentricities.
		/// </summary>
		public RhinoMember(List<LineCurve> lines, RhinoCrossSection css, Vector3d vector, IdeaRS.OpenModel.Model.Member1DType type, List<int> elementIds, string name, IdeaRS.OpenModel.Model.InsertionPoints insertionPoint, Vector3d eccentricityBegin, Vector3d eccentricityEnd, IdeaRS.OpenModel.Model.EccentricityReference eccentricityReference) : base(name, 0) {
			_iomObject = new IdeaRS.OpenModel.Model.Member1D();
			_crossSection = css;
			_type = type;
			_insertionPoint = insertionPoint;
			_eccentricityBegin = eccentricityBegin;
			_eccentricityEnd = eccentricityEnd;
			_eccentricityReference = eccentricityReference;
			List<RhinoElement> elements = new List<RhinoElement>();
			for (int i = 0; i < lines.Count; i++) {
				int elementId = 0;
				if (elementIds.Count > 0) {
					elementId = elementIds[i];
				}
				elements.Add(new RhinoElement(lines[i], vector, "") {  Id = elementId });
			}
			_elements = elements;
		}

		/// <summary>
		/// Keeps the given element list itself rather than a copy; Duplicate relies on this, so the
		/// copies share their elements.
		/// </summary>
		public RhinoMember(List<RhinoElement> elements, RhinoCrossSection css, IdeaRS.OpenModel.Model.Member1DType type, string name, int id) : base(name, id) {
			_iomObject = new IdeaRS.OpenModel.Model.Member1D();
			_crossSection = css;
			_type = type;
			_elements = elements;
		}

		public RhinoMember(List<RhinoElement> elements, RhinoCrossSection css, IdeaRS.OpenModel.Model.Member1DType type, string name, int id, IdeaRS.OpenModel.Model.InsertionPoints insertionPoint, Vector3d eccentricityBegin, Vector3d eccentricityEnd, IdeaRS.OpenModel.Model.EccentricityReference eccentricityReference) : base(name, id) {
			_iomObject = new IdeaRS.OpenModel.Model.Member1D();
			_crossSection = css;
			_type = type;
			_elements = elements;
			_insertionPoint = insertionPoint;
			_eccentricityBegin = eccentricityBegin;
			_eccentricityEnd = eccentricityEnd;
			_eccentricityReference = eccentricityReference;
		}

		public PolyCurve Centreline {
			get {
				// Rebuilt when missing or invalid, so a centreline that went invalid is rebuilt
				// from the current elements.
				if (_centreLine == null || !_centreLine.IsValid) {
					SetMemberCentreline();
				}

				return _centreLine;
			}
		}

		public Plane LCS 
		{
			get 
			{
				if (!_LCS.IsValid)
				{
					SetMemberLCSPlane();
				}

				return _LCS;
			}
		}

		public List<Brep> Volumes 
		{
			get
			{
				if (_volumes.Count == 0)
				{
					SetMemberVolume();
				}

				return _volumes;
			}
		}

        /// <summary>
        /// Uses only the first element's segment coordinate system; throws when _elements is empty.
        /// </summary>
        private void SetMemberLCSPlane()
        {
			_LCS = _elements[0]._segment.CoordinateSystem;
        }

		private List<PolyCurve> GetCrossSectionOnPlane()
		{
			// Builds the target plane at the LCS origin, with LCS Y as its X axis and LCS Z as its
			// Y axis. The section's own X and Y therefore map onto the member's local Y and Z, and
			// the section's normal lies along LCS X.
			Plane csPlane = new Plane(_crossSection.Plane);
			Plane lcsPlane = LCS;
			Plane startPlane = new Plane(lcsPlane.Origin, lcsPlane.YAxis, lcsPlane.ZAxis);
			Transform transform = Rhino.Geometry.Transform.PlaneToPlane(csPlane, startPlane);

			if (_crossSection.Outlines == null) {
				return null;
			}
			List<PolyCurve> transformedCurves = new List<PolyCurve>();
			// Outlines are duplicated before being transformed, so the cross-section's stored
			// curves stay untouched.
			foreach (PolyCurve outline in _crossSection.Outlines) {
				PolyCurve transformedCurve = outline.DuplicatePolyCurve();
				transformedCurve.Transform(transform);
				transformedCurves.Add(transformedCurve);
			}

			return transformedCurves;
		}

		private Vector3d GetEccentricityOffset(double t)
		{
			// Linear interpolation between the two ends: with begin (0,0,10), end (0,0,30) and t =
			// 0.5, the offset is (0,0,20).
			Vector3d eccentricityOffset = _eccentricityBegin + t * (_eccentricityEnd - _eccentricityBegin);

            // For ELEMENT_LCS the components are local coordinates along the LCS axes; for any
            // other reference they are used as a global vector.
            if (_eccentricityReference == IdeaRS.OpenModel.Model.EccentricityReference.ELEMENT_LCS)
            {
				Plane elPlane = LCS;
				return eccentricityOffset.X * elPlane.XAxis
					+ eccentricityOffset.Y * elPlane.YAxis
					+ eccentricityOffset.Z * elPlane.ZAxis;
            }
            else
            {
				return eccentricityOffset;
            }
		}

		public void SetMemberCentreline()
		{
			PolyCurve compositeCurve = new PolyCurve();
			// Element order sets the order and direction of the composite curve.
			foreach (RhinoElement element in _elements) {
				compositeCurve.AppendSegment(element.Centreline);
			}

			_centreLine = compositeCurve;
		}

		public void SetMemberVolume()
		{
			PolyCurve centreline = Centreline;
			// Returns early when the cross-section has no outlines, leaving Volumes empty.
			List<PolyCurve> csOutlines = GetCrossSectionOnPlane();

            if (csOutlines == null)
            {
				return;
            }

			// Computed once from the outlines already placed on the start plane, and added at both
			// ends.
			Vector3d offset = GetInsertionPointOffset(csOutlines);

			Vector3d startEccentricity = GetEccentricityOffset(0) + offset;
			Vector3d endEccentricity = GetEccentricityOffset(1) + offset;
			// Only the end points count, so for a bent centreline the volume is a straight solid
			// between them, e.g. start (0,0,0) and end (6,0,0) give a path (6,0,0).
			Vector3d pathVector = new Vector3d(centreline.PointAtEnd - centreline.PointAtStart);

			foreach (PolyCurve outline in csOutlines) {
				PolyCurve startCurve = outline.DuplicatePolyCurve();
				startCurve.Translate(startEccentricity);

                // Exact vector equality; when the two ends match, a plain extrusion is enough.
                if (startEccentricity == endEccentricity)
                {
					_volumes.Add(Surface.CreateExtrusion(startCurve, pathVector).ToBrep());
                    continue;
                }
				
				PolyCurve endCurve = outline.DuplicatePolyCurve();
				endCurve.Translate(endEccentricity);
				endCurve.Translate(pathVector);

				// A straight loft between the start outline and the end outline, which has been
				// shifted by the end eccentricity and the path.
				Brep[] loftedBreps = Brep.CreateFromLoft(new Curve[] { startCurve, endCurve }, Point3d.Unset, Point3d.Unset, LoftType.Straight, false);

				if (loftedBreps != null && loftedBreps.Length > 0) { 
					_volumes.AddRange(loftedBreps);
				}
                else
                {
					// When the loft gives nothing, it falls back to an extrusion that ignores the
					// end eccentricity.
					_volumes.Add(Surface.CreateExtrusion(startCurve, pathVector).ToBrep());
                }
			}
		}

		public void ExtendMemberToPlane() {
		}

		public Plane GetMemberCutPlanes() {
			return Plane.WorldXY;
		}

		/// <summary>
		/// Bakes every element and then only the first volume brep, so Volumes must be non-empty
		/// here.
		/// </summary>
		public override void BakeToRhino(RhinoDoc doc, RhinoImportOptions options) {
			foreach(RhinoElement element in _elements) {
				element.BakeToRhino(doc, options);
			}

			doc.Objects.AddBrep(Volumes[0], GetObjectAttributes(doc));
		}

		internal override void SetIomObject() {
			// Imported members keep the exchange object exactly as it was read.
			if (!_isImported) {
				_iomObject.Id = Id;
				_iomObject.Name = Name;
				// Cleared first, so repeated calls do not add the element references twice.
				_iomObject.Elements1D.Clear();
				foreach (RhinoElement element in _elements) {
					_iomObject.Elements1D.Add(new IdeaRS.OpenModel.ReferenceElement(element.IomObject));
				}
				// Needs a non-null cross-section.
				_iomObject.CrossSection = new IdeaRS.OpenModel.ReferenceElement(_crossSection.IomObject);
				_iomObject.Member1DType = _type;
				_iomObject.InsertionPoint = _insertionPoint;
				_iomObject.EccentricityBegin = new Vector3D(_eccentricityBegin.X, _eccentricityBegin.Y, _eccentricityBegin.Z);
				_iomObject.EccentricityEnd = new Vector3D(_eccentricityEnd.X, _eccentricityEnd.Y, _eccentricityEnd.Z);
				_iomObject.EccentricityReference  = _eccentricityReference;
			}
		}

		/// <summary>
		/// The copy gets a new exchange object but shares the element list and the cross-section,
		/// and keeps the same Id.
		/// </summary>
		public override object Duplicate() {
			return new RhinoMember(_elements, _crossSection, _type, Name, Id, _insertionPoint, _eccentricityBegin, _eccentricityEnd, _eccentricityReference);
		}

		/// <summary>
		/// Returns the shift that puts the chosen reference point of the placed section onto the
		/// LCS origin; for CENTER, or when there are no outlines, it returns zero.
		/// </summary>
		private Vector3d GetInsertionPointOffset(List<PolyCurve> outlines)
		{
			if (_insertionPoint == IdeaRS.OpenModel.Model.InsertionPoints.CENTER || 
				outlines == null || outlines.Count == 0)
			{
				return Vector3d.Zero;
			}

			// we need the cross-section bounding box
			BoundingBox boundingBox = BoundingBox.Empty;
			foreach (var cs in outlines)
			{
				boundingBox.Union(cs.GetBoundingBox(false));
			}

			Plane elementLCS = LCS;

			Point3d originPoint = elementLCS.Origin;

			// The corners of the world-aligned bounding box are measured from the LCS origin and
			// projected onto local Y and Z.
			Vector3d vecMin = boundingBox.Min - originPoint;
			Vector3d vecMax = boundingBox.Max - originPoint;

			double minLocalY = vecMin * elementLCS.YAxis;
			double maxLocalY = vecMax * elementLCS.YAxis;

			double minLocalZ = vecMin * elementLCS.ZAxis;
			double maxLocalZ = vecMax * elementLCS.ZAxis;

			double localYCenter = (minLocalY + maxLocalY) * 0.5;
			double localZCenter = (minLocalZ + maxLocalZ) * 0.5;

			double yOffset = 0.0;
			double zOffset = 0.0;

			// Each case cancels a box edge or the box centre along local Y and/or Z. For example,
			// TOP with local Z from -100 to 200 gives zOffset -200, and CENTER_OF_BOUNDING_BOX
			// with Y from -50 to 150 gives yOffset -50. Values not listed leave both offsets at
			// zero.
			switch (_insertionPoint)
			{
				case IdeaRS.OpenModel.Model.InsertionPoints.TOP:
					zOffset = -maxLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.BOTTOM:
					zOffset = -minLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.LEFT:
					yOffset = -minLocalY;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.RIGHT:
					yOffset = -maxLocalY;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.TOP_LEFT:
					yOffset = -minLocalY;
					zOffset = -maxLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.TOP_RIGHT:
					yOffset = -maxLocalY;
					zOffset = -maxLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.BOTTOM_LEFT:
					yOffset = -minLocalY;
					zOffset = -minLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.BOTTOM_RIGHT:
					yOffset = -maxLocalY;
					zOffset = -minLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.CENTER_OF_BOUNDING_BOX:
					yOffset = -localYCenter;
					zOffset = -localZCenter;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.LEFT_CENTERED:
					yOffset = -localYCenter;
					zOffset = -minLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.RIGHT_CENTERED:
					yOffset = -localYCenter;
					zOffset = -maxLocalZ;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.TOP_CENTERED:
					yOffset = -minLocalY;
					zOffset = -localZCenter;
					break;
				case IdeaRS.OpenModel.Model.InsertionPoints.BOTTOM_CENTERED:
					yOffset = -maxLocalY;
					zOffset = -localZCenter;
					break;
			}

			Vector3d offset = yOffset * elementLCS.YAxis + zOffset * elementLCS.ZAxis;
			return offset;
		}
    }
}
