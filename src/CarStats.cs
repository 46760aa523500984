/*
 * Holds per-car showroom data: a name, speed and damage values, pro-only and unlockable flags, and
 * a linked original transform.
 */
using UnityEngine;

public class CarStats : MonoBehaviour
{
    public string name;
    public float speed;
    public float damage;
    public bool proOnly = false;
    public bool unlockable = false;
    /// <summary>
    /// ShowroomSelector.GetSelectedPlayer returns this transform, and the stat displays read
    /// CarStats from it.
    /// </summary>
    public Transform original;
    // Update is called once per frame
    void Update()
    {

    }

    public Transform GetOriginal
    {
        get { return this.original; }
    }
}
