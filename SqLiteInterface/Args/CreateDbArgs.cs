/*
 * Carries the folder, database name and default-path flag for creating a database; the flag is
 * true when the caller omits it.
 */
namespace SqLiteInterface.Args
{
    public class CreateDbArgs
    {
        public string FolderName;
        public string DbName;
        public bool UseDefaultPath;

        public CreateDbArgs(string folderName, string dbName, bool useDefaultPath = true)
        {
            this.FolderName = folderName;
            this.DbName = dbName;
            this.UseDefaultPath = useDefaultPath;
        }
    }
}
