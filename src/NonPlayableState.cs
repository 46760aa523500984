/*
 * Entering this state loads scene index 2; Start and Update are empty, and cutscenes is not read
 * here.
 */
using UnityEngine;

public class NonPlayableState : StateBase 
{
    public CutsceneInfo[] cutscenes;


    public override void EnterState()
    {
        base.EnterState();

        Application.LoadLevel(2);
        Debug.Log("MenuState > enter");
    }

    void Start()
    {
       
    }

    void Update()
    {

    }
}
