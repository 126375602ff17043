/*
 * Bundles the database creation arguments with a schema-update callback, which is stored here but
 * never invoked.
 */
using SqLiteInterface.Args;

namespace SqLiteInterface.Args
{
    public delegate void UpdateSchemaDel();

    public class SchemaArgs : CreateDbArgs
    {
        /// <summary>
        /// Not checked for null here; a null callback is kept as given.
        /// </summary>
        public UpdateSchemaDel UpdateDbSchema;

        public SchemaArgs(string folderName, string dbName, UpdateSchemaDel updateDbSchema, bool useDefaultPath = true)
            : base(folderName, dbName, useDefaultPath)
        {
            UpdateDbSchema = updateDbSchema;
        }
    }
}
