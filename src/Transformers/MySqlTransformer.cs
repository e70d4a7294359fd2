/*
 * Stores each transformed record in MySQL inside one transaction. First, one INSERT goes into the
 * record table with the full text and the properties whose table is "record". Then a second INSERT
 * goes into the category's table, keyed by the new row's id and holding the remaining properties.
 * CreateInsert builds both commands: it takes column names from the properties and passes every
 * value as a parameter. The commit runs only after both inserts, so an exception in either leaves
 * the transaction uncommitted when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelneVo.Core.Common;
using MySqlConnector;
using log4net;

namespace BelneVo.Importer.Transformers
{
  /// <summary>
  /// Stores the record: its fixed fields and full text in the record table, its other properties
  /// in the category's table under the same rec_id.
  /// </summary>
  [Serializable]
  public sealed class MySqlTransformer : Transformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(MySqlTransformer));

    [XmlAttribute]
    public string ConnectionString { get; set; }

    public override bool Transform(ServerProcessContext context)
    {
      // The split is by DbTableName alone: "record" goes to the record table, and any other value,
      // including null, goes to the category table.
      var fixedProperties = context.RecordProperties.Where(p => p.DbTableName == "record").ToList();
      var otherProperties = context.RecordProperties.Where(p => p.DbTableName != "record").ToList();

      using (var connection = new MySqlConnection(ConnectionString))
      {
        connection.Open();
        using (var transaction = connection.BeginTransaction())
        {
          var record = CreateInsert(connection, transaction, "record", "rec_fulltext", context.FullText, fixedProperties);
          record.ExecuteNonQuery();

          // The first insert's LastInsertedId links the category row to its record row through
          // rec_id.
          var category = CreateInsert(connection, transaction, context.RecordCategory.TableName, "rec_id", record.LastInsertedId, otherProperties);
          category.ExecuteNonQuery();

          transaction.Commit();
          Log.Info("Stored record " + record.LastInsertedId + " in " + context.RecordCategory.TableName);
        }
      }
      return true;
    }

    /// <summary>
    /// An INSERT of the first column's value and the properties' values, all as parameters.
    /// </summary>
    private static MySqlCommand CreateInsert(MySqlConnection connection, MySqlTransaction transaction, string table,
                                             string firstColumn, object firstValue, List<Property> properties)
    {
      var command = new MySqlCommand { Connection = connection, Transaction = transaction };
      var columns = new List<string> { "`" + firstColumn + "`" };
      // @first is added before any property, so the VALUES list lines up with the column list;
      // property i becomes parameter @pi.
      command.Parameters.AddWithValue("@first", firstValue);
      for (var i = 0; i < properties.Count; i++)
      {
        var column = properties[i].DbFieldName;
        // Without a DbFieldName, the column comes from the cleaned name, so "Engine type" becomes
        // Engine_type.
        if (string.IsNullOrEmpty(column)) column = Utils.CleanPropertyName(properties[i].Name);
        columns.Add("`" + column + "`");
        command.Parameters.AddWithValue("@p" + i, properties[i].GetDbValue());
      }
      // Placeholders are read back from the parameter collection in insertion order; two
      // properties, for example, give VALUES (@first, @p0, @p1).
      command.CommandText = "INSERT INTO `" + table + "` (" + string.Join(", ", columns) + ") VALUES (" +
                            string.Join(", ", command.Parameters.Cast<MySqlParameter>().Select(p => p.ParameterName)) + ")";
      return command;
    }
  }
}
