// Stand-in for the connection service client library's data classes (projects, connections, load effects, parameters, templates, library).
using PrideZa.Api.Connection.Enums;
using PrideZa.ConnectionApi.Model;

namespace PrideZa.Api.Connection.Enums
{
    public enum ConIssueSeverity
    {
        Info = 0,
        Warning = 1,
        Error = 2,
    }
}

namespace PrideZa.ConnectionApi.Model
{
    /// <summary>Ids of the weld material, plate material and bolt assembly a template's operations use.</summary>
    public class ConOperationCommonProperties
    {
        public ConOperationCommonProperties() { }

        public ConOperationCommonProperties(int weldMaterialId, int plateMaterialId, int boltAssemblyId)
        {
            WeldMaterialId = weldMaterialId;
            PlateMaterialId = plateMaterialId;
            BoltAssemblyId = boltAssemblyId;
        }

        public int WeldMaterialId { get; set; }
        public int PlateMaterialId { get; set; }
        public int BoltAssemblyId { get; set; }

        public override string ToString() => $"Weld material {WeldMaterialId}, plate material {PlateMaterialId}, bolt assembly {BoltAssemblyId}";
    }
}

namespace PrideZa.Api.Connection.Model.Material
{
    /// <summary>An element of the material/product library, named as in the library.</summary>
    public class ConMprlElement
    {
        public string MprlName { get; set; }
    }

    /// <summary>A library cross-section by name, made of the named material.</summary>
    public class ConMprlCrossSection : ConMprlElement
    {
        public string MaterialName { get; set; }
    }
}

namespace PrideZa.Api.Connection.Model
{
    public enum SearchOption
    {
        Unknown = 0,
        Ignored = 1,
        Yes = 2,
        No = 3,
    }

    public enum ConDesignSetType
    {
        Private = 0,
        Company = 1,
    }

    public enum ConnReportType
    {
        Pdf = 0,
        Word = 1,
    }

    public enum ConLoadEffectPosition
    {
        Begin = 0,
        End = 1,
    }

    public class ConProject
    {
        public Guid ProjectId { get; set; }
        public ConProjectData ProjectInfo { get; set; }
        public List<ConConnection> Connections { get; set; } = new List<ConConnection>();
    }

    public class ConProjectData
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ProjectNumber { get; set; }
        public string Author { get; set; }
        public string DesignCode { get; set; }
        public DateTime? Date { get; set; }
    }

    public class ConConnection
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>Id of the bearing member (the member the others connect to).</summary>
        public int BearingMemberId { get; set; }
    }

    public class ConMember
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CrossSectionId { get; set; }
        public bool IsContinuous { get; set; }
        public bool IsBearing { get; set; }
    }

    public class ConOperation
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string OperationType { get; set; }
    }

    /// <summary>Internal forces at one end of a member (N in N, moments in Nm).</summary>
    public class ConLoadEffectData
    {
        public double N { get; set; }
        public double Vy { get; set; }
        public double Vz { get; set; }
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
    }

    public class ConLoadEffectMemberLoad
    {
        public int MemberId { get; set; }
        public ConLoadEffectPosition Position { get; set; }
        public ConLoadEffectData SectionLoad { get; set; } = new ConLoadEffectData();
    }

    public class ConLoadEffect
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; } = true;
        public List<ConLoadEffectMemberLoad> MemberLoadings { get; set; } = new List<ConLoadEffectMemberLoad>();
    }

    /// <summary>A parameter of a connection: a named expression and its evaluated value.</summary>
    public class IdeaParameter
    {
        public string Id { get; set; }
        public string Key { get; set; }
        public string Expression { get; set; }
        public object Value { get; set; }
        public string Unit { get; set; }
        public string ParameterType { get; set; }
        public string Description { get; set; }
        public bool IsVisible { get; set; } = true;
        public string ValidationExpression { get; set; }
        public string ValidationStatus { get; set; }
    }

    /// <summary>A new expression for the parameter of the given key.</summary>
    public class IdeaParameterUpdate
    {
        public string Key { get; set; }
        public string Expression { get; set; }
    }

    /// <summary>A parameter whose new value failed its validation; the parameter kept its old expression.</summary>
    public class IdeaParameterValidation
    {
        public string Key { get; set; }
        public string Expression { get; set; }
        public string Message { get; set; }
    }

    public class ParameterUpdateResponse
    {
        /// <summary>True when the new values were written into the connection.</summary>
        public bool SetToModel { get; set; }
        public List<IdeaParameter> Parameters { get; set; } = new List<IdeaParameter>();
        public List<IdeaParameterValidation> FailedValidations { get; set; } = new List<IdeaParameterValidation>();
    }

    public class ConConnectionTemplate
    {
        public Guid LibraryTemplateId { get; set; }
        public int TemplateId { get; set; }
        public List<ConMember> Members { get; set; } = new List<ConMember>();
        public List<ConOperation> Operations { get; set; } = new List<ConOperation>();
        public List<string> ParameterKeys { get; set; } = new List<string>();
        public ConOperationCommonProperties CommonProperties { get; set; } = new ConOperationCommonProperties();
    }

    public class ConTemplateMappingGetParam
    {
        public string Template { get; set; }
        public List<int> MemberIds { get; set; } = new List<int>();
    }

    /// <summary>One replacement when a template is applied: a template value (member id, material or cross-section name) and the connection's value.</summary>
    public class BaseTemplateConversion
    {
        public string Description { get; set; }
        public string OriginalValue { get; set; }
        public string NewValue { get; set; }
    }

    public class TemplateConversions
    {
        public List<BaseTemplateConversion> Conversions { get; set; } = new List<BaseTemplateConversion>();
        public string CountryCode { get; set; }
    }

    public class ConTemplateApplyParam
    {
        public string ConnectionTemplate { get; set; }
        public TemplateConversions Mapping { get; set; } = new TemplateConversions();
    }

    public class ConNonConformityIssue
    {
        public int OperationId { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public ConIssueSeverity Severity { get; set; }
    }

    public class ConTemplateApplyResult
    {
        public bool AppliedWithoutIssues { get; set; }
        public ConConnectionTemplate TemplateModel { get; set; }
        public List<ConNonConformityIssue> Issues { get; set; } = new List<ConNonConformityIssue>();
    }

    public class ConTemplateCreateResult
    {
        public Guid TemplateId { get; set; }
        public string Name { get; set; }
        public string DesignCode { get; set; }
        public int Version { get; set; }
        public string ManufacturingType { get; set; }
        public string TypologyCode { get; set; }
        public string TypologyCode_V2 { get; set; }
        public int OperationCount { get; set; }
        public int ParameterCount { get; set; }
        public int ParamModelLinkCount { get; set; }
        public string Template { get; set; }
    }

    public class ConConnectionLibrarySearchParameters
    {
        public List<int> Members { get; set; } = new List<int>();
        public bool InPredefinedSet { get; set; } = true;
        public bool InCompanySet { get; set; } = true;
        public bool InPersonalSet { get; set; } = true;
        public SearchOption HasBolts { get; set; }
        public SearchOption HasWelds { get; set; }
        public SearchOption HasAnchor { get; set; }
        public SearchOption HasClipAngles { get; set; }
        public SearchOption IsMoment { get; set; }
        public SearchOption IsShear { get; set; }
        public SearchOption IsTruss { get; set; }
        public SearchOption IsParametric { get; set; }
    }

    public class ConDesignItem
    {
        public Guid ConDesignSetId { get; set; }
        public Guid ConDesignItemId { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string DesignCode { get; set; }
    }

    public class ConTemplatePublishParam
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public string CompanyName { get; set; }
        public ConDesignSetType DesignSetType { get; set; }
    }
}
