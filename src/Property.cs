/*
 * Describes one importable value with its database column settings, a mode that sets its HTML id
 * prefix, and a converter list, and renders it through StringTemplate templates named after the
 * runtime type. Input templates are looked up on every call under a caller-given folder, while the
 * output template is looked up once and reused. Rendering failures are logged and yield an empty
 * string.
 */
namespace BelneVo.Importer {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Antlr.StringTemplate;
    using log4net;
    using BelneVo.Core.Classes;
    using BelneVo.Core.Common;

    [Serializable]
    public class Property : Extension {
        private StringTemplate _inputTemplate;
        private StringTemplate _outputTemplate;

        private readonly StringTemplateGroup _templateGroup;

        public Property() {
            // Field by default; FullTextProperty switches its own instances to FullText.
            Mode = PropertyMode.Field;
            Converters = new ConverterList(this);
            _templateGroup = new StringTemplateGroup("RenderTemplateGroup", null);
        }

        [XmlIgnore]
        public object Value { get; set; }

        [XmlAttribute]
        public string DbType { get; set; }

        [XmlAttribute]
        public string DbFieldName { get; set; }

        [XmlAttribute]
        public string DbTableName { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool Indexed { get; set; }

        [XmlAttribute]
        public PropertyMode Mode { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool Private { get; set; }

        public ConverterList Converters { get; set; }

        /// <summary>
        /// Name "Title" in FullTextAttribute mode gives "fta_Title", in Field mode plain "Title";
        /// any other mode gives an empty id.
        /// </summary>
        public string HtmlId {
            get {
                switch (Mode) {
                    case PropertyMode.FullText:
                        return "ft_" + Name;
                    case PropertyMode.FullTextAttribute:
                        return "fta_" + Name;
                    case PropertyMode.Field:
                        return Name;
                    default:
                        return "";
                }
            }
        }

        public bool IsFixed { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Returns an empty string when the property is private, the template is not defined or
        /// rendering fails.
        /// </summary>
        public virtual string RenderInput(string templateName) {
            try {
                if (Private) {
                    return "";
                }

                // For a plain Property and template name "Search" this is
                // "Templates/Search/Property_Input".
                string templatePath = "Templates/" + templateName + "/" + GetType().Name + "_Input";

                if (_templateGroup.IsDefinedInThisGroup(templatePath)) {
                    _inputTemplate = _templateGroup.GetInstanceOf(templatePath);
                    if (_inputTemplate == null) {
                        return "";
                    }

                    _inputTemplate.SetAttribute("Property", this);
                    return _inputTemplate.ToString();
                }
            } catch (Exception ex) {
                Log.Error("", ex);
            }

            return "";
        }

        public virtual string RenderOutput() {
            try {
                // The output template is cached after the first lookup, so later calls replace
                // "Property" on the same instance.
                if (_outputTemplate == null) {
                    string templatePath = "Templates/" + GetType().Name + "_Output";

                    if (_templateGroup.IsDefinedInThisGroup(templatePath)) {
                        _outputTemplate = _templateGroup.GetInstanceOf(templatePath);
                    }
                    else {
                        return "";
                    }
                }

                // StringTemplate's SetAttribute adds to a value already set rather than replacing
                // it, so the old Property is removed first.
                _outputTemplate.RemoveAttribute("Property");
                _outputTemplate.SetAttribute("Property", this);
                return _outputTemplate.ToString();
            } catch (Exception ex) {
                Log.Error("", ex);
            }

            return "";
        }

        public virtual ConverterList CreateConverters() {
            return new ConverterList();
        }

        public virtual string GetDbType() {
            return DbType;
        }

        public virtual object GetDbValue() {
            // A null value is stored as an empty string.
            return Value ?? "";
        }

        public static Type[] GetTypes() {
            return Utils.GetTypesOf(typeof (Property), true).ToArray();
        }

        /// <summary>
        /// Static, so subclasses cannot override it; the base always answers false.
        /// </summary>
        public static bool SupportsValues(PropertyData propertyData) {
            return false;
        }

        public virtual void InitFromData(PropertyData propertyData) { }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares Converters, the template
        /// group and any cached templates with the original.
        /// </summary>
        public virtual Property ShallowClone() {
            return (Property) MemberwiseClone();
        }

        #region Logging

        private static readonly ILog Log = LogManager.GetLogger(typeof (Property));

        #endregion
    }
}
