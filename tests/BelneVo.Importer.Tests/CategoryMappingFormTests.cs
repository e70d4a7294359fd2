/*
 * Drives the category mapping dialog end to end. A config with two categories and a mapping of
 * "auta" to "car" are bound to the form. The form's Shown handler then reads what the grid shows,
 * edits the first row's target to "boat" and clicks OK. The asserts check the dialog result, the
 * shown source rows, the offered titles, the Title shown in place of the id, and that the edit
 * reached the mapping.
 */
using System.Linq;
using System.Windows.Forms;
using BelneVo.Importer.Forms;
using BelneVo.Importer.Transformers;
using Xunit;

namespace BelneVo.Importer.Tests
{
    public class CategoryMappingFormTests
    {
        [Fact]
        public void TheGridEditsTheMappingAndOkClosesTheDialog()
        {
            var config = new ServerConfig();
            config.Categories.Add(new Category {Id = "car", Name = "Car", Title = "Cars"});
            config.Categories.Add(new Category {Id = "boat", Name = "Boat", Title = "Boats"});
            var transformer = new CategoryMappingTransformer();
            transformer.Mapping.Add("auta", "car");

            using (var form = new CategoryMappingForm())
            {
                form.Init(config, transformer);
                var grid = form.Controls.OfType<DataGridView>().Single();
                var ok = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "OK");
                string[] shownSources = null;
                string[] offeredTitles = null;
                object shownTarget = null;
                // ShowDialog blocks until the dialog closes, so the grid is read and edited from
                // Shown, and PerformClick ends the dialog.
                form.Shown += (sender, e) =>
                {
                    shownSources = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string) r.Cells[0].Value).ToArray();
                    var target = (DataGridViewComboBoxColumn) grid.Columns[1];
                    offeredTitles = ((System.Collections.IList) target.DataSource).Cast<Category>().Select(c => c.Title).ToArray();
                    // FormattedValue runs through the form's CellFormatting handler, so the id
                    // "car" is expected to read as "Cars".
                    shownTarget = grid.Rows[0].Cells[1].FormattedValue;
                    grid.Rows[0].Cells[1].Value = "boat";
                    ok.PerformClick();
                };

                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal(new[] {"auta"}, shownSources);
                Assert.Equal(new[] {"Cars", "Boats"}, offeredTitles);
                Assert.Equal("Cars", shownTarget);
                Assert.Equal("boat", transformer.Mapping.GetTarget("auta"));
            }
        }
    }
}
