// Stand-in for PathologicalGames' SpawnPoolsDict (outside library): the pools by name. Reading a
// name no pool registered throws KeyNotFoundException with that name.
using System.Collections.Generic;

namespace PathologicalGames
{
    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
    }
}
