// Stand-in for the vendor's check of a full licence's key code. The vendor issues the key for a
// machine's request code (MailTo); the check of that key is not in these files and is not served
// anywhere, so this stand-in accepts no key: every full licence is refused and only the
// evaluation that a new machine starts in runs.
namespace garroLio
{
    internal static class VendorKey
    {
        internal static bool Check(Key key)
        {
            return false;
        }
    }
}
