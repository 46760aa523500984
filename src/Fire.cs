using UnityEngine;

/// <summary>
/// A fire spot of Extinguish: held pressed for extinguishTime in total, it stops burning, hides its
/// flame and raises ExtinguishCompleteEvent once.
/// </summary>
public class Fire : MonoBehaviour
{
    public delegate void ExtinguishCompleteHandler(Transform fire);
    public event ExtinguishCompleteHandler ExtinguishCompleteEvent;

    public float extinguishTime = 2;
    public bool burning = true;

    /// <summary>
    /// Optional flame object, hidden once the fire is out.
    /// </summary>
    public GameObject flame;

    private bool _pressed;
    private float _extinguishedTime;

    public void OnPress(bool pressed)
    {
        _pressed = pressed;
    }

    void Update()
    {
        // It burns down only while something listens, so a fire held too early still counts.
        if (!burning || !_pressed || ExtinguishCompleteEvent == null)
            return;

        _extinguishedTime += Time.deltaTime;

        if (_extinguishedTime >= extinguishTime)
        {
            burning = false;

            if (flame != null)
            {
                flame.SetActive(false);
            }

            Debug.Log("Fire > " + name + " extinguished");

            ExtinguishCompleteEvent(transform);
        }
    }
}
