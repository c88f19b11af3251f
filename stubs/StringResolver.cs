// Stand-in for the program's hidden string table, which is not part of this code. By the owner's
// rule nothing is decoded here: each key gives back its own decimal text, so one key always names
// one thing and two keys never collide. Names and texts looked up through it are therefore not the
// program's real ones.
using System.Globalization;

namespace App.Notes;

public static class StringResolver
{
    public static string zg(int key)
    {
        return key.ToString(CultureInfo.InvariantCulture);
    }

    public static string Get(int key)
    {
        return zg(key);
    }
}
