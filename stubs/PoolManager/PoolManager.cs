// Stand-in for PathologicalGames' PoolManager (outside library): the registry of the spawn pools
// by name, filled by the pools themselves (PoolManager.Pools["Effects"]).
namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
