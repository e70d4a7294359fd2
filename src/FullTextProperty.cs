/*
 * Base for properties in full-text mode that must supply their own full-text string.
 */
namespace BelneVo.Importer {
    public abstract class FullTextProperty : Property {
        public FullTextProperty() {
            Mode = PropertyMode.FullText;
        }

        public abstract string GetFullTextValue();
    }
}
