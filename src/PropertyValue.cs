/*
 * Holds one distinct value of a source field, how often it occurred, and its share as text set by
 * PropertyData.UpdateStatistics.
 */
namespace BelneVo.Importer
{
    public sealed class PropertyValue
    {
        public string Value { get; set; }
        public int Count { get; set; }
        public string Rate { get; set; }
    }
}
