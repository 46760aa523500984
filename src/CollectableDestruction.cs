/*
 * Awards a collectable's points when an enabled Truck's trigger enters it, then hides it by
 * turning off its renderers and collider instead of destroying it. The collision-driven Destroy
 * path inherited from Destroyable adds the points and removes the GameObject instead.
 */
using UnityEngine;

public class CollectableDestruction : Destroyable 
{
    public bool needToContainCenter = true;


    void OnTriggerStay(Collider trigger)
    {
        if (trigger.transform.GetComponent<Truck>() != null &&
            trigger.transform.GetComponent<Truck>().enabled)
        {
            // When needToContainCenter is set, the centre of the truck trigger's bounds must lie
            // inside this collider's bounds, so touching only an edge scores nothing.
            if (needToContainCenter)
            {
                if (GetComponent<Collider>().bounds.Contains(trigger.bounds.center)) 
                {
                    ScoreController.instance.AddPoints(GetScoreData);

                    // Turning the collider off stops further OnTriggerStay calls, so the points
                    // are added once until Switch(true) re-enables it.
                    Switch(false);
                }
                    
            }

            else 
            {
                ScoreController.instance.AddPoints(GetScoreData);

                Switch(false);
            }
        }
    }

    public void Switch(bool enabled)
    {
        GetComponent<MeshRenderer>().enabled = enabled;
        GetComponent<Collider>().enabled = enabled;

        if (transform.childCount > 0)
        {
            // Only direct children are visited; deeper descendants keep their renderers on.
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.GetComponent<MeshRenderer>() != null)
                {
                    child.GetComponent<MeshRenderer>().enabled = enabled;
                }
            }

        }
    }

    public override void ForcedDestroy()
    {
    }

    protected override void Destroy()
    {
        if (_destroyed)
            return;

        _destroyed = true;

        SpawnVFX();

        ScoreController.instance.AddPoints(GetScoreData);

        // With an argument this call resolves to Unity's static Object.Destroy, not the
        // parameterless override, so it does not recurse.
        Destroy(gameObject);
       
    }
    void Loot()
    {
        
    }

    ScoringData GetScoreData
    {
        get
        {
            return new ScoringData(points, type);
        }
    }
}
