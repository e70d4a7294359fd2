/*
 * Modes that select how transformers treat a property: FullText feeds the full text, and Field
 * allows loading a file.
 */
using System;

namespace BelneVo.Importer
{
  [Serializable]
  public enum PropertyMode
  {
    FullText,
    FullTextAttribute,
    Field,
    File
  }
}
