/*
 * Collects statistics about one source field: its distinct values with occurrence counts and its
 * total and string-length figures. It uses them to pick or build a matching Property.
 * DetectPropertyType and CreateProperty both pass this object to the new property's InitFromData,
 * so the statistics should be filled before either is called. UpdateStatistics derives averages,
 * maxima and percentage rates from the raw counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Core.Common;
using BelneVo.Importer.PropertyTypes;
using log4net;

namespace BelneVo.Importer
{
    public sealed class PropertyData
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(PropertyData));

        public bool Enabled { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Set through the PropertyType setter, which replaces it with a newly created property.
        /// </summary>
        public Property Template;

        /// <summary>
        /// Reading gives the template's short class name, or "" when there is none. Writing creates
        /// a new property through CreateProperty, which can leave Template null.
        /// </summary>
        public string PropertyType
        {
            get
            {
                return Template != null
                           ? Template.GetType().Name
                           : "";
            }
            set
            {
                Template = CreateProperty(value);
            }
        }

        public string ConverterType { get; set; }
        public int TotalFieldCount { get; set; }
        public long TotalStringLength { get; set; }
        public List<PropertyValue> Values { get; set; }
        public int DistinctValueCount { get { return Values.Count; } }

        public string DistinctValueText
        {
            get
            {
                // The percentage uses integer division. For example, 3 distinct values over 12
                // fields gives "3/12 (25%)", and zero fields gives 0%.
                return Values.Count + "/" + TotalFieldCount + " (" + (TotalFieldCount == 0 ? 0 : (Values.Count * 100 / TotalFieldCount)).ToString("F0") + "%)";
            }
        }

        public int MaxStringLength { get; set; }
        public int AvgStringLength { get; set; }

        public double DistinctRate { get; set; }
        public double MaxRate { get; set; }
        public int MaxCount { get; set; }

        /// <summary>
        /// Values is created before PropertyType is set, because the setter calls CreateProperty,
        /// which hands this object to InitFromData. Name is set first so that the new template gets
        /// a name.
        /// </summary>
        public PropertyData()
        {
            Values = new List<PropertyValue>();
            Name = typeof(TextProperty).Name;
            PropertyType = typeof(TextProperty).Name;
        }

        /// <summary>
        /// Checks the types in a fixed order and keeps the first one that accepts the values, with
        /// text as the fallback. Image is tested before number, unit, date, bool and location.
        /// LocationProperty.SupportsValues always returns false.
        /// </summary>
        public Property DetectPropertyType()
        {
            Property property = new TextProperty();
            if (ImageProperty.SupportsValues(this)) property = new ImageProperty();
            else if (NumberProperty.SupportsValues(this)) property = new NumberProperty();
            else if (UnitProperty.SupportsValues(this)) property = new UnitProperty();
            else if (DateProperty.SupportsValues(this)) property = new DateProperty();
            else if (BoolProperty.SupportsValues(this)) property = new BoolProperty();
            else if (LocationProperty.SupportsValues(this)) property = new LocationProperty();
            property.Name = Name;
            property.InitFromData(this);
            return property;
        }

        /// <param name="propertyType">
        /// Example:
        ///   BelneVo.Importer.PropertyTypes.TextProperty
        /// or
        ///   Text
        /// </param>
        public Property CreateProperty(string propertyType)
        {
            // A bare name such as "Text" or "TextProperty" is resolved inside the PropertyTypes
            // namespace; a dotted name is taken as a full type name.
            if (!propertyType.Contains(".")) propertyType = "BelneVo.Importer.PropertyTypes." + propertyType + (propertyType.EndsWith("Property") ? "" : "Property");
            // Loads the type from the BelneVo.Importer assembly only, so property types from
            // other assemblies cannot be created here.
            var handle = Activator.CreateInstance("BelneVo.Importer", propertyType);
            // A null handle is logged and null is returned, so callers such as the PropertyType
            // setter can get a null template.
            if (handle == null)
            {
                Log.Error("Cannot create property instance: " + propertyType);
                return null;
            }
            var property = (Property)handle.Unwrap();
            property.Name = Name;
            property.DbFieldName = Utils.CleanPropertyName(Name);
            property.InitFromData(this);
            return property;
        }

        /// <summary>
        /// Values must hold at least one entry with a non-null Value, because Max over an empty
        /// sequence throws.
        /// </summary>
        public void UpdateStatistics()
        {
            AvgStringLength = TotalFieldCount == 0 ? 0 : (int)(TotalStringLength / TotalFieldCount);
            MaxStringLength = Values.Max(value => value.Value.Length);

            MaxRate = 0;
            MaxCount = 0;
            foreach (var value in Values)
            {
                // Rates are whole percentages. A value seen 5 times in 20 fields gets 25 and the
                // text "25%".
                var rate = TotalFieldCount == 0 ? 0 : value.Count * 100 / TotalFieldCount;
                if (rate > MaxRate) MaxRate = rate;
                if (value.Count > MaxCount) MaxCount = value.Count;
                value.Rate = rate.ToString("F0") + "%";
            }

            DistinctRate = TotalFieldCount == 0 ? 0 : (Values.Count * 100 / TotalFieldCount);
        }
    }
}
