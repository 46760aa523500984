// Stand-in for the NJG MiniMap library's NJGMapItem (outside library): marks an object on the map
// with its icon type: 0 none, 1 player, 2 target.
using UnityEngine;

public class NJGMapItem : MonoBehaviour
{
    public int type;
}
