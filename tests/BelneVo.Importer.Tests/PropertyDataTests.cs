/*
 * Unit tests for PropertyData and a few property types. Sample builds data whose values are each
 * counted once. The data then detects a property type, computes statistics or creates a property
 * by type name. Two further tests run a converter through ConverterTransformer and check an
 * IntervalProperty's full text value.
 */
using System.Linq;
using BelneVo.Core.Classes;
using BelneVo.Core.Converters;
using BelneVo.Importer.PropertyTypes;
using BelneVo.Importer.Transformers;
using Xunit;

namespace BelneVo.Importer.Tests
{
    public class PropertyDataTests
    {
        private static PropertyData Sample(params string[] values)
        {
            var data = new PropertyData {Name = "Sampled field"};
            // Each value starts with a count of 1; a test can raise it afterwards.
            data.Values.AddRange(values.Select(value => new PropertyValue {Value = value, Count = 1}));
            return data;
        }

        [Theory]
        [InlineData("ImageProperty", "file:///a.jpg|file:///b.png")]
        [InlineData("NumberProperty", "12|-3.5|1e3")]
        [InlineData("UnitProperty", "12 kg|3.5 l|230V")]
        [InlineData("DateProperty", "2026-11-30|2026-12-01 10:15|")]
        [InlineData("BoolProperty", "true||False")]
        [InlineData("TextProperty", "12 foo|12|")]
        public void DetectPropertyTypeFindsTheTypeOfTheSamples(string type, string samples)
        {
            // Splitting on the pipe gives empty samples for empty segments, as in the middle of
            // true||False, and the expected types show that empty samples do not change the
            // result.
            var property = Sample(samples.Split('|')).DetectPropertyType();

            Assert.Equal(type, property.GetType().Name);
            Assert.Equal("Sampled field", property.Name);
        }

        [Fact]
        public void UpdateStatisticsGivesLengthsAndRates()
        {
            var data = Sample("red", "green");
            data.Values[0].Count = 2;
            data.TotalFieldCount = 3;
            data.TotalStringLength = 11;

            // With counts 2 and 1 over 3 fields: average 11/3 = 3 by integer division, maximum
            // length 5 from green, maximum rate 2/3 = 66, second rate 33%, and distinct rate 2 of
            // 3 = 66.
            data.UpdateStatistics();

            Assert.Equal(3, data.AvgStringLength);
            Assert.Equal(5, data.MaxStringLength);
            Assert.Equal(66, data.MaxRate);
            Assert.Equal(2, data.MaxCount);
            Assert.Equal("33%", data.Values[1].Rate);
            Assert.Equal(66, data.DistinctRate);
        }

        [Fact]
        public void CreatePropertyTakesShortAndFullTypeNames()
        {
            var data = Sample("petrol", "diesel");

            Assert.IsType<TextProperty>(data.CreateProperty("Text"));
            // The full type name resolves to the same class that a short name does.
            var list = Assert.IsType<ListProperty>(data.CreateProperty("BelneVo.Importer.PropertyTypes.ListProperty"));
            // The space in the data name becomes an underscore in the database field name.
            Assert.Equal("Sampled_field", list.DbFieldName);
            // The options are taken from the sampled values, in sample order.
            Assert.Equal(new[] {"petrol", "diesel"}, list.Options.Select(o => o.Text));
        }

        [Fact]
        public void ConverterTransformerRunsTheRecordPropertysConverters()
        {
            var sold = new BoolProperty {Name = "Sold"};
            // Maps either ano or yes to true; any other text is left for the property as it is.
            sold.Converters.Add(new RegexConverter {Pattern = "^(ano|yes)$", Replacement = "true"});
            var context = new ServerProcessContext();
            context.InitRecord(new ResultRecord());
            context.RecordProperties.Add(sold);
            sold.Value = "ano";

            new ConverterTransformer().Transform(context);

            Assert.Equal("true", sold.Value);
        }

        [Fact]
        public void IntervalFullTextValueIsTheIntervalOfTheNumber()
        {
            var price = new IntervalProperty();
            price.Intervals.Add(new Interval {From = 0, To = 100000});
            price.Intervals.Add(new Interval {From = 100000, To = 200000});

            price.Value = "185000";
            // 185000 falls in the second interval, so that interval's text is returned; 250000 is
            // outside both intervals, so the result is null.
            Assert.Equal("100000 - 200000", price.GetFullTextValue());
            price.Value = "250000";
            Assert.Null(price.GetFullTextValue());
        }
    }
}
