/*
 * Entity describing an item template: its name, type, icon, editor and URL settings, save and
 * delete script strings, default layout names, and flags for menu, search, caching, preview and
 * approval. A template can point to a parent template through ParentTemplate.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriveRen.Shared.Models
{
    public class Template
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int TemplateId { get; set; }
        public Template? ParentTemplate { get; set; }
        public string? TemplateName { get; set; }
        public string? TemplateType { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Icon is declared non-nullable, but null! lets a new instance start with a null value, so
        /// assign it before use.
        /// </summary>
        public string Icon { get; set; } = null!;
        public string? IconSVG { get; set; }
        public string? ItemUrlTemplate { get; set; }
        public string? OnSaveScript { get; set; }
        public string? OnDeleteScript { get; set; }
        public string? EditorUrl { get; set; }
        public string? ExtendTable { get; set; }
        public string? Layout { get; set; }
        public string? Sublayout { get; set; }
        public string? Container { get; set; }
        public string? Rendering { get; set; }
        /// <summary>
        /// These non-nullable flags default to false, while the nullable flags further down can
        /// also be left unset.
        /// </summary>
        public bool ShowShortcut  { get; set; }
        public bool RequireApproval { get; set; }
        public bool IsMenuItem { get; set; }
        public bool IsFunctionTemplate { get; set; }
        public bool IsSearchable { get; set; }
        public bool IsCacheable { get; set; }
        public bool IsPreviewable { get; set; }
        public string? CategoryTypeName { get; set; }
        public int? UserId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? GUID { get; set; }
        public bool? ExtendTableShareValues { get; set; }
        public int? DefaultCategoryId { get; set; }
        public bool? IsSystemTemplate { get; set; }
        public bool? IsSettingTemplate { get; set; }
        public bool? IsPlugin { get; set; }
        public bool? ShowSEOTab { get; set; }
    }
}
