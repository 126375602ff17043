/*
 * Pairs a zero-based Key with a Name and exposes one-based numbers; DisplayIndex starts as Key + 1
 * but can be set separately, while CalIndex always follows Key.
 */
namespace DraroRio.Classes
{
    public class ProductNameIndex
    {
        public ProductNameIndex(int Key, string Name)
        {
            this.Key = Key;
            this.Name = Name;
            this.DisplayIndex = Key + 1;
        }

        public string Name
        { get; set; }

        public int Key
        { get; set; }

        public int DisplayIndex
        { get; set; }

        public int CalIndex
        { get { return Key + 1; } }

        public string IndexedName
        {
            get
            { return DisplayIndex + ". " + Name; }
        }
    }
}
