/*
 * Base for objects that react to collisions. A Collector hit awards a fixed bonus and raises
 * DestroyEvent, while a Truck hit wears hitPoints down by the impact speed and calls the
 * subclass's Destroy once they run out. Subclasses decide what destruction means, use _destroyed
 * so it happens once, and call SpawnVFX and SpawnSound as they need.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public abstract class Destroyable : MonoBehaviour
{
    public delegate void DestroyEventHandler(Transform sender);
    public event DestroyEventHandler DestroyEvent;

    public bool sleepAtStart;
    public int points;
    public ScoringObjectType type;

    public GameObject effect;
    public AudioClip sound;

    protected float _inputForce;
    public float hitPoints = 10.0f;

    protected bool _destroyed;

    public abstract void ForcedDestroy();
    protected abstract void Destroy();

    void Start()
    {
        _inputForce = 0;
        if (sleepAtStart)
            GetComponent<Rigidbody>().Sleep();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.GetComponent<Collector>())
        {
            Collect();
        }
        else if (collision.transform.GetComponent<Truck>())
        {
            _inputForce = collision.relativeVelocity.magnitude;
            // Each truck impact subtracts its relative speed: with 10 hit points, hits at 4 and
            // then 7 leave 6 and then -1, and the second hit triggers Destroy.
            hitPoints -= _inputForce;
            if (hitPoints <= 0)
            {
                Destroy();
            }
        }
    }

    /// <summary>
    /// Adds a flat 50 Bonus points whatever this object's own points and type are, and leaves
    /// _destroyed unset.
    /// </summary>
    public void Collect()
    {
        ScoringData data = new ScoringData(50, ScoringObjectType.Bonus);
        ScoreController.instance.AddPoints(data);

        if (DestroyEvent != null)
            DestroyEvent(transform);
    }

    protected virtual void SpawnVFX()
    {
        if (effect != null)
        {
            Transform spawnedEffect = PathologicalGames.PoolManager.Pools["Effects"].Spawn(effect.transform);
            if (spawnedEffect != null)
            {
                spawnedEffect.position = transform.position;
                spawnedEffect.rotation = transform.rotation;
                var pos = spawnedEffect.position;
                // Keeps x and z from the effect's localPosition and raises y by twice the collider
                // height, so a collider 1.5 units tall puts the effect 3 units higher.
                pos.Set(spawnedEffect.localPosition.x, spawnedEffect.position.y + GetComponent<Collider>().bounds.size.y * 2.0f, spawnedEffect.localPosition.z);
                spawnedEffect.position = pos;
            }
        }
    }

    protected virtual void SpawnSound()
    {
        if (sound != null) 
        {
            var newObject = new GameObject("Sound "+sound.name);
            // Parenting to this object's parent rather than to this object keeps the sound object
            // alive when this object is destroyed.
            newObject.transform.parent = transform.parent;
            newObject.transform.position = transform.position;

            newObject.AddComponent<AudioSource>();
            newObject.GetComponent<AudioSource>().clip = sound;
            newObject.GetComponent<AudioSource>().minDistance = 10;
            newObject.GetComponent<AudioSource>().maxDistance = 50;

            newObject.GetComponent<AudioSource>().Play();
        }
    }
}
