using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace VeltaLio.Properties;

/// <summary>
/// Strongly typed access to the plug-in's icon bitmaps.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode]
internal class Resources
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("VeltaLio.Properties.Resources", typeof(Resources).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get { return resourceCulture; }
        set { resourceCulture = value; }
    }

    private static Bitmap GetBitmap(string name)
    {
        return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
    }

    internal static Bitmap auto_weld_size => GetBitmap("auto-weld-size");
    internal static Bitmap bolt_assemblies_get => GetBitmap("bolt-assemblies-get");
    internal static Bitmap bolt_assemblies_update => GetBitmap("bolt-assemblies-update");
    internal static Bitmap bolt_assembly => GetBitmap("bolt-assembly");
    internal static Bitmap bolt_assembly_database => GetBitmap("bolt-assembly-database");
    internal static Bitmap bolt_assembly_deconstruct => GetBitmap("bolt-assembly-deconstruct");
    internal static Bitmap bolt_grid_add => GetBitmap("bolt-grid-add");
    internal static Bitmap bolt_grid_deconstruct => GetBitmap("bolt-grid-deconstruct");
    internal static Bitmap bolt_grid_eye => GetBitmap("bolt-grid-eye");
    internal static Bitmap braces_edit => GetBitmap("braces-edit");
    internal static Bitmap braces_evaluate => GetBitmap("braces-evaluate");
    internal static Bitmap braces_get => GetBitmap("braces-get");
    internal static Bitmap braces_load_add => GetBitmap("braces-load-add");
    internal static Bitmap braces_update => GetBitmap("braces-update");
    internal static Bitmap braces_wrench => GetBitmap("braces-wrench");
    internal static Bitmap calculate => GetBitmap("calculate");
    internal static Bitmap checkmark_list => GetBitmap("checkmark-list");
    internal static Bitmap checkmark_list_create => GetBitmap("checkmark-list-create");
    internal static Bitmap checkmark_list_get => GetBitmap("checkmark-list-get");
    internal static Bitmap checkmark_list_modify => GetBitmap("checkmark-list-modify");
    internal static Bitmap checkmark_list_wrench => GetBitmap("checkmark-list-wrench");
    internal static Bitmap connection_add => GetBitmap("connection-add");
    internal static Bitmap connection_edit => GetBitmap("connection-edit");
    internal static Bitmap connection_geometry_eye => GetBitmap("connection-geometry-eye");
    internal static Bitmap connection_geometry_get => GetBitmap("connection-geometry-get");
    internal static Bitmap connection_geometry_update => GetBitmap("connection-geometry-update");
    internal static Bitmap connection_library_assign => GetBitmap("connection-library-assign");
    internal static Bitmap connection_library_full_template_search => GetBitmap("connection-library-full-template-search");
    internal static Bitmap connection_library_import => GetBitmap("connection-library-import");
    internal static Bitmap connection_library_partial_template_search => GetBitmap("connection-library-partial-template-search");
    internal static Bitmap connection_library_publish => GetBitmap("connection-library-publish");
    internal static Bitmap connection_library_search => GetBitmap("connection-library-search");
    internal static Bitmap connection_library_settings => GetBitmap("connection-library-settings");
    internal static Bitmap connection_library_wrench => GetBitmap("connection-library-wrench");
    internal static Bitmap connection_link => GetBitmap("connection-link");
    internal static Bitmap connection_wrench => GetBitmap("connection-wrench");
    internal static Bitmap cross_section_add => GetBitmap("cross-section-add");
    internal static Bitmap cross_section_braces => GetBitmap("cross-section-braces");
    internal static Bitmap cross_section_database => GetBitmap("cross-section-database");
    internal static Bitmap cross_section_general__add => GetBitmap("cross-section-general--add");
    internal static Bitmap cross_section_get => GetBitmap("cross-section-get");
    internal static Bitmap cross_section_name => GetBitmap("cross-section-name");
    internal static Bitmap cross_section_outline => GetBitmap("cross-section-outline");
    internal static Bitmap cross_section_update => GetBitmap("cross-section-update");
    internal static Bitmap cross_section_view => GetBitmap("cross-section-view");
    internal static Bitmap cross_section_wrench => GetBitmap("cross-section-wrench");
    internal static Bitmap cut_add => GetBitmap("cut-add");
    internal static Bitmap cut_plane => GetBitmap("cut-plane");
    internal static Bitmap cut_wrench => GetBitmap("cut-wrench");
    internal static Bitmap document_ifc_export => GetBitmap("document-ifc-export");
    internal static Bitmap document_ifc_save => GetBitmap("document-ifc-save");
    internal static Bitmap document_iom_add => GetBitmap("document-iom-add");
    internal static Bitmap document_iom_add_settings => GetBitmap("document-iom-add-settings");
    internal static Bitmap document_iom_create => GetBitmap("document-iom-create");
    internal static Bitmap document_iom_edit => GetBitmap("document-iom-edit");
    internal static Bitmap document_iom_export => GetBitmap("document-iom-export");
    internal static Bitmap document_iom_eye => GetBitmap("document-iom-eye");
    internal static Bitmap document_iom_import => GetBitmap("document-iom-import");
    internal static Bitmap document_iom_import_iom => GetBitmap("document-iom-import-iom");
    internal static Bitmap document_iom_n => GetBitmap("document-iom-n");
    internal static Bitmap document_iom_reference => GetBitmap("document-iom-reference");
    internal static Bitmap document_iom_result => GetBitmap("document-iom-result");
    internal static Bitmap document_iom_sync => GetBitmap("document-iom-sync");
    internal static Bitmap document_iom_wrench => GetBitmap("document-iom-wrench");
    internal static Bitmap document_report_save => GetBitmap("document-report-save");
    internal static Bitmap document_saf_import => GetBitmap("document-saf-import");
    internal static Bitmap document_xml_arrow_down => GetBitmap("document-xml-arrow-down");
    internal static Bitmap document_xml_eye => GetBitmap("document-xml-eye");
    internal static Bitmap generate => GetBitmap("generate");
    internal static Bitmap IDEALogo_24 => GetBitmap("IDEALogo_24");
    internal static Bitmap IDEALogo_24_gray => GetBitmap("IDEALogo_24_gray");
    internal static Bitmap load_add => GetBitmap("load-add");
    internal static Bitmap load_edit => GetBitmap("load-edit");
    internal static Bitmap load_get => GetBitmap("load-get");
    internal static Bitmap load_result => GetBitmap("load-result");
    internal static Bitmap load_update => GetBitmap("load-update");
    internal static Bitmap load_wrench => GetBitmap("load-wrench");
    internal static Bitmap mapping_import => GetBitmap("mapping-import");
    internal static Bitmap material_import => GetBitmap("material-import");
    internal static Bitmap material_list => GetBitmap("material-list");
    internal static Bitmap material_name => GetBitmap("material-name");
    internal static Bitmap material_update => GetBitmap("material-update");
    internal static Bitmap member_add => GetBitmap("member-add");
    internal static Bitmap member_edit => GetBitmap("member-edit");
    internal static Bitmap member_get => GetBitmap("member-get");
    internal static Bitmap member_update => GetBitmap("member-update");
    internal static Bitmap member_wrench => GetBitmap("member-wrench");
    internal static Bitmap money_get => GetBitmap("money-get");
    internal static Bitmap negative_add => GetBitmap("negative-add");
    internal static Bitmap object_create => GetBitmap("object-create");
    internal static Bitmap object_deconstruct => GetBitmap("object-deconstruct");
    internal static Bitmap object_modify => GetBitmap("object-modify");
    internal static Bitmap open => GetBitmap("open");
    internal static Bitmap operation_delete => GetBitmap("operation-delete");
    internal static Bitmap operation_get => GetBitmap("operation-get");
    internal static Bitmap operation_update => GetBitmap("operation-update");
    internal static Bitmap pin_add => GetBitmap("pin-add");
    internal static Bitmap plate_add => GetBitmap("plate-add");
    internal static Bitmap plate_deconstruct => GetBitmap("plate-deconstruct");
    internal static Bitmap plate_eye => GetBitmap("plate-eye");
    internal static Bitmap plug_in => GetBitmap("plug-in");
    internal static Bitmap point_add => GetBitmap("point-add");
    internal static Bitmap point_edit => GetBitmap("point-edit");
    internal static Bitmap point_wrench => GetBitmap("point-wrench");
    internal static Bitmap point_wrench_iom => GetBitmap("point-wrench-iom");
    internal static Bitmap project_update => GetBitmap("project-update");
    internal static Bitmap save => GetBitmap("save");
    internal static Bitmap settings_edit => GetBitmap("settings-edit");
    internal static Bitmap settings_get => GetBitmap("settings-get");
    internal static Bitmap settings_update => GetBitmap("settings-update");
    internal static Bitmap stiffening_member_add => GetBitmap("stiffening-member-add");
    internal static Bitmap suma_add => GetBitmap("suma-add");
    internal static Bitmap suma_n => GetBitmap("suma-n");
    internal static Bitmap template_explode => GetBitmap("template-explode");
    internal static Bitmap weld_add => GetBitmap("weld-add");
    internal static Bitmap weld_braces => GetBitmap("weld-braces");
    internal static Bitmap weld_deconstruct => GetBitmap("weld-deconstruct");
}
