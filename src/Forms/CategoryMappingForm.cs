/*
 * Builds a dialog with a two-column grid over a transformer's category mapping, plus OK and Cancel
 * buttons. The constructor only lays out the controls. Init must be called next to bind the grid
 * to the mapping and the target column's choices to the config's categories. Edits made in the
 * grid reach the bound mapping, and the buttons set the dialog result.
 */
using System.Linq;
using System.Windows.Forms;
using BelneVo.Importer.Transformers;

namespace BelneVo.Importer.Forms
{
    /// <summary>
    /// Lets the user map scraped category ids (Source) to categories of the config (Target).
    /// </summary>
    public sealed class CategoryMappingForm : Form
    {
        private readonly DataGridView _grid;
        private readonly DataGridViewComboBoxColumn _targetColumn;

        public CategoryMappingForm()
        {
            Text = "Category mapping";
            Width = 500;
            Height = 300;

            // Columns are declared by hand and bound through DataPropertyName, so the grid shows
            // only Source and Target.
            _grid = new DataGridView {Dock = DockStyle.Fill, AutoGenerateColumns = false};
            _grid.Columns.Add(new DataGridViewTextBoxColumn {DataPropertyName = "Source", HeaderText = "Source"});
            // The drop-down lists each category by its Title, while the cell and the mapping hold
            // its Id.
            _targetColumn = new DataGridViewComboBoxColumn
                                {
                                    DataPropertyName = "Target",
                                    HeaderText = "Target",
                                    DisplayMember = "Title",
                                    ValueMember = "Id",
                                    Width = 200
                                };
            _grid.Columns.Add(_targetColumn);

            var okButton = new Button {Text = "OK", DialogResult = DialogResult.OK};
            var cancelButton = new Button {Text = "Cancel", DialogResult = DialogResult.Cancel};
            // Right-to-left flow puts Cancel, the first control added, at the right edge, with OK
            // to its left.
            var buttons = new FlowLayoutPanel {Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35};
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            Controls.Add(_grid);
            Controls.Add(buttons);
            // Enter and Escape press OK and Cancel, and each button closes the dialog through its
            // DialogResult.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public void Init(ServerConfig config, CategoryMappingTransformer transformer)
        {
            // The categories are copied into one list, so the combo column and the formatting
            // handler look up the same items.
            var categories = config.Categories.ToList();
            _targetColumn.DataSource = categories;
            _grid.DataSource = transformer.Mapping;
            // Shows a target cell by the category's Title where the grid would show its Id (Mono).
            _grid.CellFormatting += (sender, e) =>
            {
                // Only the Target column at index 1 is matched. Other columns, and ids with no
                // matching category, keep their value and the grid's own formatting.
                var category = categories.FirstOrDefault(c => e.ColumnIndex == 1 && c.Id == e.Value as string);
                if (category == null) return;
                e.Value = category.Title;
                e.FormattingApplied = true;
            };
        }
    }
}
