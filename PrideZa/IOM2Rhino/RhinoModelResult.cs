/*
 * Collects member internal forces for a model and turns them into an open-model result. Loading
 * results are added one at a time, replacing any earlier one for the same member and load case.
 * They are grouped by member whenever the OpenModelResult property is read, and that property
 * rebuilds the whole result on each read, resolving member and load case references against the
 * model. Results read from a file are carried over as they are, ahead of the added ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Result;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Internal forces that belong to a model: results read from a model result file and member
    /// loading results added here, whose references are resolved against the model.
    /// </summary>
    public class RhinoModelResult : IIomSaveFile
    {
        private readonly RhinoModel _model;
        private readonly bool _byElement;
        /// <summary>
        /// Written as the local system of the single group that holds all added member results.
        /// </summary>
        private readonly ResultLocalSystemType _localSystem;
        /// <summary>
        /// Given to every section the added results create, so it decides how their positions are
        /// read.
        /// </summary>
        private readonly AbsoluteRelative _absoluteRelative;
        /// <summary>
        /// Set only by the copy constructor and the constructor that takes a read result.
        /// </summary>
        private readonly OpenModelResult _importedResult;
        private readonly List<RhinoMemberLoadingResult> _loadingResults = new List<RhinoMemberLoadingResult>();

        public RhinoModelResult(RhinoModel model, bool byElement, ResultLocalSystemType localSystem, AbsoluteRelative absoluteRelative)
        {
            _model = model;
            _byElement = byElement;
            _localSystem = localSystem;
            _absoluteRelative = absoluteRelative;
        }

        /// <summary>
        /// The copy holds its own list of the same loading results.
        /// </summary>
        public RhinoModelResult(RhinoModelResult other)
        {
            _model = other._model;
            _byElement = other._byElement;
            _localSystem = other._localSystem;
            _absoluteRelative = other._absoluteRelative;
            _importedResult = other._importedResult;
            _loadingResults = new List<RhinoMemberLoadingResult>(other._loadingResults);
        }

        /// <summary>
        /// Only the read result is set here; the model, element mode, local system and position
        /// mode keep their default values.
        /// </summary>
        public RhinoModelResult(OpenModelResult openModelResult)
        {
            _importedResult = openModelResult;
        }

        /// <summary>
        /// A loading result for the same member and load case replaces the one held before.
        /// </summary>
        public void AddOrUpdateMemberLoadingResult(RhinoMemberLoadingResult loadingResult)
        {
            // Matching uses the text form of the references; a null load case matches only another
            // null load case, since both sides then compare as null.
            _loadingResults.RemoveAll(x => x.Member.ToString() == loadingResult.Member.ToString() && x.LoadCase?.ToString() == loadingResult.LoadCase?.ToString());
            _loadingResults.Add(loadingResult);
        }

        public List<RhinoMemberResult> GetMemberResults()
        {
            // Groups keep the order in which each member first appears, and the first result's
            // reference stands for the whole group.
            return _loadingResults.GroupBy(x => x.Member.ToString())
                .Select(x => new RhinoMemberResult(x.First().Member, x.ToList()))
                .ToList();
        }

        /// <summary>
        /// The read results followed by the added loading results, one section per position; a
        /// position or force not given counts as evenly spaced from 0 to 1, or as 0.
        /// </summary>
        public OpenModelResult OpenModelResult
        {
            get
            {
                // A new result is built on every read, and the imported member groups are added by
                // reference rather than copied.
                OpenModelResult result = new OpenModelResult();
                if (_importedResult != null)
                {
                    result.ResultOnMembers.AddRange(_importedResult.ResultOnMembers);
                }
                // With nothing added, only the read results are returned, with no empty group.
                if (_loadingResults.Count == 0)
                {
                    return result;
                }
                ResultOnMembers onMembers = new ResultOnMembers() { LocalSystemType = _localSystem };
                foreach (RhinoMemberResult memberResult in GetMemberResults())
                {
                    ResultOnMember onMember = new ResultOnMember() { Member = GetMemberReference(memberResult.Member) };
                    foreach (RhinoMemberLoadingResult loading in memberResult.LoadingResults)
                    {
                        ReferenceElement loadCase = new ReferenceElement() { TypeName = "LoadCase", Id = GetLoadCase(loading.LoadCase).Id };
                        // The longest of the seven lists sets the section count; for example,
                        // three positions and five N values give five sections.
                        int count = new[] { loading.Positions, loading.N, loading.Qy, loading.Qz, loading.Mx, loading.My, loading.Mz }.Max(x => x.Count);
                        for (int i = 0; i < count; i++)
                        {
                            // Missing positions are spread evenly: with count 5 and no positions,
                            // i = 0 to 4 give 0, 0.25, 0.5, 0.75 and 1; a lone section sits at 0,
                            // which avoids dividing by zero.
                            double position = loading.Positions.Count > i ? loading.Positions[i] : count == 1 ? 0 : (double)i / (count - 1);
                            // Load cases of one member that share a position go into one section,
                            // matched by exact equality of the double.
                            ResultOnSection section = onMember.Results.FirstOrDefault(x => x.Position == position);
                            if (section == null)
                            {
                                section = new ResultOnSection() { AbsoluteRelative = _absoluteRelative, Position = position };
                                onMember.Results.Add(section);
                            }
                            section.Results.Add(new ResultOfLoading()
                            {
                                Loading = loadCase,
                                InternalForces = new ResultOfInternalForces()
                                {
                                    N = ValueAt(loading.N, i),
                                    Qy = ValueAt(loading.Qy, i),
                                    Qz = ValueAt(loading.Qz, i),
                                    Mx = ValueAt(loading.Mx, i),
                                    My = ValueAt(loading.My, i),
                                    Mz = ValueAt(loading.Mz, i)
                                }
                            });
                        }
                    }
                    onMembers.Members.Add(onMember);
                }
                result.ResultOnMembers.Add(onMembers);
                return result;
            }
        }

        /// <summary>
        /// A force list shorter than the section count gives 0 for every section past its end.
        /// </summary>
        private static double ValueAt(List<double> values, int i)
        {
            return values.Count > i ? values[i] : 0;
        }

        /// <summary>
        /// By element, results go to the member's first element, or to the element of the given id.
        /// </summary>
        private ReferenceElement GetMemberReference(RhinoReferenceElement member)
        {
            // An id reference is parsed and used without a model lookup; int.Parse throws if the
            // identifier is not an integer.
            if (member.ReferenceType == ReferenceType.Id)
            {
                return new ReferenceElement() { TypeName = _byElement ? "Element1D" : member.TypeName, Id = int.Parse(member.Identifier) };
            }
            // Uid references look the member up by Guid, and any other kind looks it up by name.
            RhinoMember rhinoMember = member.ReferenceType == ReferenceType.Uid ? _model.GetMember(Guid.Parse(member.Identifier)) : _model.GetMember(member.Identifier);
            if (_byElement)
            {
                return new ReferenceElement() { TypeName = "Element1D", Id = rhinoMember._elements[0].Id };
            }
            return new ReferenceElement() { TypeName = member.TypeName, Id = rhinoMember.Id };
        }

        private RhinoLoadCase GetLoadCase(RhinoReferenceElement loadCase)
        {
            // Id and uid identifiers are parsed before the lookup; Name and Top both fall through
            // to the lookup by name.
            switch (loadCase.ReferenceType)
            {
                case ReferenceType.Id:
                    return _model.GetLoadCase(int.Parse(loadCase.Identifier));
                case ReferenceType.Uid:
                    return _model.GetLoadCase(Guid.Parse(loadCase.Identifier));
                default:
                    return _model.GetLoadCase(loadCase.Identifier);
            }
        }

        /// <summary>
        /// Returns the path on success and an error message otherwise, like RhinoModel.SaveFile.
        /// </summary>
        public string SaveFile(string path)
        {
            // Reading the property rebuilds the result, so the file holds the loading results
            // present at the time of saving.
            if (OpenModelResult.SaveToXmlFile(path))
            {
                return path;
            }
            return "Error saving to" + path;
        }

        public override string ToString()
        {
            return typeof(OpenModelResult).Name;
        }
    }
}
