/*
 * Turns one category's list of property definitions into several outputs. These are HTML input
 * forms filled from a template, a MySQL table definition, a full-text index configuration, and an
 * XML definition file. Each output comes from a template or serializer pass over Properties, with
 * placeholders replaced in the text. Fixed properties map to columns of the shared "record" table.
 * They are left out of the per-category table and the attribute list. Non-fixed properties produce
 * their own columns, indexes and attributes. A new category gets the built-in fixed properties,
 * except when the XmlSerializer builds it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Common;
using BelneVo.Importer.PropertyTypes;
using log4net;

namespace BelneVo.Importer
{
    [Serializable]
    public sealed class Category: AbstractNode
    {
        #region XML serializable properties

        private static readonly ILog Log = LogManager.GetLogger(typeof (Category));

        [XmlAttribute]
        public string TableName { get; set; }

        /// <summary>
        /// The property list is created with this category as its parent before the defaults are
        /// added, so that each added property belongs to this node.
        /// </summary>
        public Category()
        {
            Properties = new PropertyList(this);

            // Under the XmlSerializer the built-in properties are skipped, leaving the property
            // list to be filled from the serialized data.
            if (!Utils.IsXmlSerializerCall())
            {
                CreateDefaultProperties();
            }
        }

        public PropertyList Properties { get; set; }
        public string Title { get; set; }

        #endregion

        /// <summary>
        /// Replaces each {name} placeholder with the input HTML that the matching property renders
        /// for templateName. Placeholders with no matching property stay in the result unchanged.
        /// </summary>
        public string RenderInputTemplate(string templateHtml, string templateName)
        {
            var result = templateHtml;
            foreach (var property in Properties)
            {
                var name = property.Name;
                // A category prefix is dropped from the placeholder name. For example, in category
                // "Car" a property "Car.Color" fills "{Color}", while a property "Color" fills
                // "{Color}" directly.
                if (name.StartsWith(Name + ".")) name = name.Substring(Name.Length + 1);

                result = result.Replace("{" + name + "}", property.RenderInput(templateName));
            }

            return result;
        }

        public string RenderInputTemplateFromFile(string templateFn, string templateName)
        {
            var html = File.ReadAllText(templateFn);
            return RenderInputTemplate(html, templateName);
        }

        /// <summary>
        /// Builds the category table script from a template. Only non-fixed properties get a column
        /// and, if Indexed, a key. Fixed properties live in the record table, so they only trigger
        /// a warning when they name another table.
        /// </summary>
        public string GenerateDdl(string templateFn)
        {
            var result = File.ReadAllText(templateFn);
            var dbFields = "";
            var dbIndexes = "";
            foreach (var property in Properties)
            {
                if (property.IsFixed)
                {
                    if (!string.IsNullOrEmpty(property.DbTableName) && property.DbTableName != "record")
                    {
                        Log.Warn("Invalid DBTableName \" " + property.DbTableName + "\"set in property name " + property.Name + ". It must be null or empty or \"record\".");
                    }
                }
                else
                {
                    var dbFieldName = property.DbFieldName;
                    // An empty DbFieldName falls back to the cleaned property name, the same rule
                    // GenerateFulltextConfig uses, so both outputs refer to the same column.
                    if (string.IsNullOrEmpty(dbFieldName)) dbFieldName = Utils.CleanPropertyName(property.Name);

                    // Every field line ends in a comma and every index line starts with one, so
                    // the template must place {Field.Definitions} before a further column and
                    // {Index.Definitions} after one. A non-fixed NumberProperty "Price" with
                    // default settings gives "`<cleaned name>` INTEGER(11) UNSIGNED DEFAULT
                    // NULL,".
                    dbFields += "`" + dbFieldName + "` " + property.GetDbType() + " DEFAULT NULL," + Environment.NewLine;
                    if (property.Indexed) dbIndexes += ", KEY `idx_" + dbFieldName + "` (`" + dbFieldName + "`)" + Environment.NewLine;
                }
            }
            
            result = result.Replace("{Index.Definitions}", dbIndexes);
            result = result.Replace("{Field.Definitions}", dbFields);
            result = result.Replace("{Category.Name}", Name);

            return result;
        }

        /// <summary>
        /// Builds the full-text index configuration for the category. Attributes always start with
        /// the record table's original-time timestamp. Each non-fixed property in FullTextAttribute
        /// mode that implements ISphinxAttribute adds one "sql_attr_" line.
        /// </summary>
        public string GenerateFulltextConfig(string templateFn)
        {
            var result = File.ReadAllText(templateFn);

            var attrDef = "sql_attr_timestamp=rec_original_time_ts" + Environment.NewLine;

            var tsFields = "";

            foreach (var property in Properties)
            {
                if (property.IsFixed) continue;

                if (property.Mode == PropertyMode.FullTextAttribute &&
                    property is ISphinxAttribute)
                {
                    var def = (property as ISphinxAttribute).GetSphinxDefinition();

                    if (!string.IsNullOrEmpty(def))
                    {
                        // For example, a BoolProperty named "InStock" yields "sql_attr_bool =
                        // InStock".
                        attrDef += "sql_attr_" + def + Environment.NewLine;
                    }
                    else
                    {
                        Log.Error("Cannot map DbType: " + property.DbType);
                    }
                }

                // Every non-fixed date property adds a UNIX_TIMESTAMP select column named after
                // the property plus "_ts", whatever its Mode. That alias is the name
                // DateProperty's attribute definition refers to.
                if (property is DateProperty)
                {
                    var dbFieldName = property.DbFieldName;
                    if (string.IsNullOrEmpty(dbFieldName)) dbFieldName = Utils.CleanPropertyName(property.Name);
                    tsFields += "," + "UNIX_TIMESTAMP(`" + dbFieldName + "`) AS `" + property.Name + "_ts` ";
                }
            }

            result = result.Replace("{Attribute.Definitions}", attrDef);
            result = result.Replace("{Category.Name}", Name);
            result = result.Replace("{Timestamp.Fields}", tsFields);

            return result;
        }

        /// <summary>
        /// Writes the category as indented, tab-indented UTF-8 XML. Any exception is logged and
        /// turned into a false result.
        /// </summary>
        public bool SaveDefinition(string fn)
        {
            try
            {
                // fills default dbtypes defined in importer, so we don't need to export the assembly
                foreach (var property in Properties)
                {
                    // Every DbType is overwritten with the resolved type first, so the saved file
                    // carries concrete column types, such as "BIT" for a BoolProperty with no
                    // DbType.
                    property.DbType = property.GetDbType();
                }

                var attributes = new XmlAttributeOverrides();
                var ignoreAttributes = new XmlAttributes {XmlIgnore = true};
                // Converters are excluded from the XML.
                attributes.Add(typeof (Property), "Converters", ignoreAttributes);
                // The types from Extension.GetTypes() are passed as extra types, so that property
                // subclasses can be serialized through the base Property type.
                var serializer = new XmlSerializer(typeof (Category), attributes, Extension.GetTypes().ToArray(), null, "");
                using (var writer = new XmlTextWriter(fn, Encoding.UTF8)
                                        {
                                            Formatting = Formatting.Indented,
                                            Indentation = 1,
                                            IndentChar = '\t',
                                            Namespaces = true
                                        })
                {
                    serializer.Serialize(writer, this);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
            return false;
        }

        /// <summary>
        /// Adds five fixed text and date properties: Title, Body, Url, ForeignKey and OriginalTime.
        /// They map to rec_ columns of the record table. Because they are fixed, GenerateDdl and
        /// GenerateFulltextConfig give them no column or attribute of their own.
        /// </summary>
        public void CreateDefaultProperties()
        {
            var titleProperty = new TextProperty
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        Name = "Title",
                                        Title = "Title",
                                        MaxLength = 250,
                                        DbTableName = "record",
                                        DbFieldName = "rec_title",
                                        DbType = "VARCHAR(250)",
                                        IsFixed = true
                                    };
            if (!Properties.ContainsId(titleProperty.Id)) Properties.Add(titleProperty);

            var bodyProperty = new TextProperty
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        Name = "Body",
                                        Title = "Body",
                                        DbTableName = "record",
                                        DbFieldName = "rec_body",
                                        DbType = "TEXT",
                                        IsFixed = true
                                    };
            if (!Properties.ContainsId(bodyProperty.Id)) Properties.Add(bodyProperty);

            var urlProperty = new TextProperty
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        Name = "Url",
                                        Title = "Url",
                                        MaxLength = 2000,
                                        DbTableName = "record",
                                        DbFieldName = "rec_url",
                                        DbType = "VARCHAR(2000)",
                                        IsFixed = true
                                    };
            if (!Properties.ContainsId(urlProperty.Id)) Properties.Add(urlProperty);

            var foreignKeyProperty = new TextProperty
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        Name = "ForeignKey",
                                        Title = "Foreign key",
                                        MaxLength = 64,
                                        DbTableName = "record",
                                        DbFieldName = "rec_foreign_key",
                                        DbType = "TEXT",
                                        IsFixed = true
                                    };
            if (!Properties.ContainsId(foreignKeyProperty.Id)) Properties.Add(foreignKeyProperty);

            var originalTimeProperty = new DateProperty
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        Name = "OriginalTime",
                                        Title = "Original Time",
                                        DbTableName = "record",
                                        DbFieldName = "rec_original_time",
                                        DbType = "DATETIME",
                                        IsFixed = true
                                    };
            if (!Properties.ContainsId(originalTimeProperty.Id)) Properties.Add(originalTimeProperty);
        }
    }

    /// <summary>
    /// Collection of categories. The parent constructor attaches the list to an owning node.
    /// </summary>
    public sealed class CategoryList : AbstractCollectionNode<Category>
    {
        public CategoryList()
        {
        }

        public CategoryList(AbstractNode parent) : base(parent)
        {
        }
    }
}
