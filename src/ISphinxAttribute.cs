/*
 * Declares how a property reports its attribute definition and attribute type name.
 */
namespace BelneVo.Importer
{
  public interface ISphinxAttribute
  {
    string GetSphinxDefinition ();
    string GetSphinxAttrType (); 
  }
}
