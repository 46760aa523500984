/*
 * Base for level states. UpdateState returns the state to run next, or itself to stay, and
 * SwitchState runs the subclass's Dispose.
 */
using UnityEngine;

public abstract class LevelState
{
    void Start(){
        
    }

    public virtual void Init() {
        Debug.Log("Level state:  initiated!");
    }

    public abstract LevelState UpdateState(GameManager input);

    public virtual void SwitchState() {
        Dispose();
    }

    protected abstract void Dispose();
} 
