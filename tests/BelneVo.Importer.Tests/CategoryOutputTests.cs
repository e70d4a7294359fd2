/*
 * Tests the output methods of one car category built by CreateCar: the table DDL, the full-text
 * search config, the saved XML definition, and the rendering of input forms and values. The DDL
 * and full-text tests read their templates from the Schema folder under the program's folder. The
 * category mixes number, text, bool, date, location and list properties, a private text, and
 * properties in full-text attribute mode, so each test meets several kinds at once.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Common;
using BelneVo.Importer.PropertyTypes;
using log4net.Core;
using Xunit;

namespace BelneVo.Importer.Tests
{
    public class CategoryOutputTests
    {
        private static Category CreateCar()
        {
            var car = new Category {Id = "car", Name = "Car", TableName = "Car"};
            // Price has a database field name that differs from its name, plus 16 bits and an
            // index. The DDL should therefore use Price, while the full-text config uses
            // Car.Price.
            car.Properties.Add(new NumberProperty {Name = "Car.Price", DbFieldName = "Price", Bits = 16, Indexed = true, Mode = PropertyMode.FullTextAttribute});
            // It has no DbFieldName, so its column is expected under the cleaned name Engine_type.
            car.Properties.Add(new TextProperty {Name = "Engine type", MaxLength = 300});
            car.Properties.Add(new BoolProperty {Name = "Sold"});
            car.Properties.Add(new DateProperty {Name = "Car.Registered", DbFieldName = "Registered", Mode = PropertyMode.FullTextAttribute});
            car.Properties.Add(new LocationProperty {Name = "Place", Mode = PropertyMode.FullTextAttribute});
            var fuel = new ListProperty {Name = "Fuel"};
            fuel.Options.Add(new Option {Value = "0", Text = "petrol"});
            fuel.Options.Add(new Option {Value = "1", Text = "diesel"});
            car.Properties.Add(fuel);
            // Private, so the input form test expects it to render as empty.
            car.Properties.Add(new TextProperty {Name = "Secret", Private = true});
            return car;
        }

        [Fact]
        public void GenerateDdlGivesColumnsOfTheCustomFieldsOnly()
        {
            var car = CreateCar();
            // A fixed property placed in another table must be left out of the DDL and reported as
            // a warning.
            car.Properties.Add(new TextProperty {Name = "Misplaced", DbTableName = "other", IsFixed = true});
            // Log capture starts before GenerateDdl so that its warnings are recorded.
            var log = TestSupport.CaptureLog();

            var ddl = car.GenerateDdl(Utils.GetFolder() + "Schema/category.sql");

            Assert.StartsWith("CREATE TABLE IF NOT EXISTS `Car` (", ddl);
            // The expected column types follow the properties: 16 bits give SMALLINT UNSIGNED, and
            // the two-option list gives TINYINT UNSIGNED.
            Assert.Contains("`Price` SMALLINT UNSIGNED DEFAULT NULL,", ddl);
            Assert.Contains("`Engine_type` TEXT DEFAULT NULL,", ddl);
            Assert.Contains("`Sold` BIT DEFAULT NULL,", ddl);
            Assert.Contains("`Registered` DATETIME DEFAULT NULL,", ddl);
            Assert.Contains("`Fuel` TINYINT UNSIGNED DEFAULT NULL,", ddl);
            Assert.Contains(", KEY `idx_Price` (`Price`)", ddl);
            // No fixed record column may appear in the category's table.
            Assert.DoesNotContain("rec_title", ddl);
            Assert.DoesNotContain("Misplaced", ddl);
            Assert.Contains(log.GetEvents(), e => e.Level == Level.Warn && e.RenderedMessage.Contains("Misplaced"));
        }

        [Fact]
        public void GenerateFulltextConfigGivesAttributesOfSphinxTypesInAttributeMode()
        {
            var config = CreateCar().GenerateFulltextConfig(Utils.GetFolder() + "Schema/sphinx.conf");

            // Only attribute lines are compared, in order. Besides the first, they come from Price
            // and Registered, the attribute-mode properties; Place, though in attribute mode, gets
            // none.
            var attributes = config.Split('\n').Where(line => line.StartsWith("sql_attr_")).ToArray();
            Assert.Equal(new[] {"sql_attr_timestamp=rec_original_time_ts", "sql_attr_uint=Car.Price:16", "sql_attr_timestamp = Car.Registered_ts"}, attributes);
            // A date gets a UNIX_TIMESTAMP alias named after the property with _ts appended.
            Assert.Contains("c.* ,UNIX_TIMESTAMP(`Registered`) AS `Car.Registered_ts` ", config);
            Assert.Contains("source Car", config);
            // No unfilled brace may remain, except those opening a line, which belong to the
            // config's own blocks.
            Assert.DoesNotContain("{", config.Replace("\n{", ""));
        }

        [Fact]
        public void SaveDefinitionReadsBackWithConcreteDbTypesAndNoConverters()
        {
            var car = CreateCar();
            var file = Path.Combine(TestSupport.NewFolder(), "car.xml");

            // SaveDefinition reports success by returning true.
            Assert.True(car.SaveDefinition(file));

            // Converters are left out of the saved file.
            Assert.DoesNotContain("<Converters", File.ReadAllText(file));
            Category loaded;
            using (var stream = File.OpenRead(file))
            {
                // Read back with every concrete extension type as an extra type, as ConfigManager
                // does when given null.
                loaded = (Category) new XmlSerializer(typeof (Category), Extension.GetTypes().ToArray()).Deserialize(stream);
            }
            // Each property must come back as the same concrete type and in the same order.
            Assert.Equal(car.Properties.Select(p => p.GetType()), loaded.Properties.Select(p => p.GetType()));
            // The saved file must carry the column type worked out from Bits.
            Assert.Equal("SMALLINT UNSIGNED", loaded.Properties.FindByName("Car.Price").DbType);
            Assert.Equal("diesel", ((ListProperty) loaded.Properties.FindByName("Fuel")).Options[1].Text);
        }

        [Fact]
        public void InputFormAndOutputRenderThroughTheTemplates()
        {
            var car = CreateCar();

            // Braces mark placeholders. Known names become inputs, including Title, which is not
            // in the category's property list. The private Secret renders as empty, and an unknown
            // name stays as written.
            var html = car.RenderInputTemplate("<p>{Title}</p><p>{Price}</p><p>{Fuel}</p><p>{Sold}</p><p>{Secret}</p><p>{Unknown}</p>", "Web");

            // Attribute-mode Price takes the fta_ prefix and a number input, while the others take
            // ft_; the list renders its options in order.
            Assert.Equal("<p><input type=\"text\" name=\"ft_Title\" id=\"ft_Title\" /></p>" +
                         "<p><input type=\"number\" name=\"fta_Car.Price\" id=\"fta_Car.Price\" /></p>" +
                         "<p><select name=\"ft_Fuel\" id=\"ft_Fuel\"><option value=\"0\">petrol</option><option value=\"1\">diesel</option></select></p>" +
                         "<p><input type=\"checkbox\" name=\"ft_Sold\" id=\"ft_Sold\" value=\"1\" /></p>" +
                         "<p></p><p>{Unknown}</p>", html);
            var price = car.Properties.FindByName("Car.Price");
            price.Value = 185000;
            Assert.Equal("185000", price.RenderOutput());
            // A second call must give the same text as the first.
            Assert.Equal("185000", price.RenderOutput());
        }
    }
}
