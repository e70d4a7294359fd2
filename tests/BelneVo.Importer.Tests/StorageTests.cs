/*
 * Stores two records through MySqlTransformer into a freshly created Values table and reads them
 * back. This checks how each property type writes its value. Store builds the context the pipeline
 * would produce: it sets the record's category and full text, adds a title, then adds a clone of
 * each non-fixed property carrying the next given value.
 */
using System;
using System.Linq;
using BelneVo.Core.Classes;
using BelneVo.Importer.PropertyTypes;
using BelneVo.Importer.Transformers;
using Xunit;

namespace BelneVo.Importer.Tests
{
    public class StorageTests
    {
        [Fact]
        public void ValuesAreStoredAsThePropertyTypesGiveThem()
        {
            var category = new Category {Id = "values", Name = "Values", TableName = "Values"};
            // The list maps the text diesel to the stored value 3; petrol has no option.
            var fuel = new ListProperty {Name = "Fuel", DbTableName = "Values"};
            fuel.Options.Add(new Option {Value = "3", Text = "diesel"});
            category.Properties.Add(new BoolProperty {Name = "Sold"});
            category.Properties.Add(fuel);
            category.Properties.Add(new ImageProperty {Name = "Photo"});
            category.Properties.Add(new TextProperty {Name = "Note"});
            TestSupport.CreateTables(category);
            var storage = new MySqlTransformer {ConnectionString = TestSupport.ConnectionString};

            Store(storage, category, "Record one", "yes", "diesel", new byte[] {1, 0, 2}, null);
            Store(storage, category, "Record two", "no", "petrol", null, "text");

            // Values is quoted with backticks, and Sold is cast so it reads back as an unsigned
            // number.
            var rows = TestSupport.Query("SELECT r.rec_title, r.rec_fulltext, CAST(v.Sold AS UNSIGNED), v.Fuel, v.Photo, v.Note FROM record r JOIN `Values` v ON v.rec_id = r.rec_id ORDER BY r.rec_id");
            // Record one stores yes as 1, diesel as the byte 3, the photo bytes as given and a
            // null note as an empty string.
            Assert.Equal(new object[] {"Record one", "full text", 1U, (byte) 3, new byte[] {1, 0, 2}, ""}, rows[0]);
            // Record two stores no as 0 and petrol, which has no option, as NULL (DBNull from
            // GetValues). The null photo is stored as an empty byte array.
            Assert.Equal(new object[] {"Record two", "full text", 0U, DBNull.Value, new byte[0], "text"}, rows[1]);
        }

        private static void Store(MySqlTransformer storage, Category category, string title, params object[] values)
        {
            var context = new ServerProcessContext();
            context.InitRecord(new ResultRecord());
            context.RecordCategory = category;
            context.FullText = "full text";
            // Title is looked up in the category even though the test never adds it, and the test
            // relies on that lookup finding it.
            var fixedTitle = category.Properties.FindByName("Title").ShallowClone();
            fixedTitle.Value = title;
            context.RecordProperties.Add(fixedTitle);
            foreach (var property in category.Properties.Where(p => !p.IsFixed))
            {
                var clone = property.ShallowClone();
                // The title already sits at index 0, so the first non-fixed property gets
                // values[0], which is Sold. The values must follow the order of the category's
                // properties.
                clone.Value = values[context.RecordProperties.Count - 1];
                // Each clone is pointed at the category's table.
                clone.DbTableName = category.TableName;
                context.RecordProperties.Add(clone);
            }

            Assert.True(storage.Transform(context));
        }
    }
}
