/*
 * Plays a short cutscene in which the spawned vehicle becomes the player, its driver walks from
 * beside it to the driver door, and the camera frames it from the front. A single timer of
 * _duration ends the scene. Its handler sets _complete and removes the driver, and the next
 * UpdateState moves on to BackupRide.
 */
using UnityEngine;

public class BackupRideCutscene : LevelState
{
    bool _complete;

    Timer _cutsceneTimer;
    /// <summary>
    /// The timer and the walking tween share this value, so the driver reaches the door just as the
    /// scene ends.
    /// </summary>
    float _duration = 2;

    GameObject _character;

    public BackupRideCutscene(GameManager input)
    {
        input.ShowEmptyScreen();

        // Runs before SwitchPlayerVehicle, so it changes the marker of whatever input.player is at
        // that moment; the later calls read input.player after SetPlayer has run.
        DisableMiniMapMarkers(input);
        SwitchPlayerVehicle(input);
        PlaceIdleCharacter(input);
        SetUpTimer();

        SetUpCamera(input.player);
        SetUpCameraMode(input);
        WeatherManager.instance.SetTarget = input.player.gameObject;
    }
    
    public override void Init ()
    {
        base.Init ();
    }

    public override LevelState UpdateState(GameManager input)
    {
        if(_complete){
            // Pushes the vehicle's rigidbody down with a force of 50 as control is handed over.
            input.player.GetComponent<Rigidbody>().AddForce(Vector3.up * -50);
            LevelState nextMission = new BackupRide(input);
            Dispose();
            return nextMission;
        }

        //exe timer
        _cutsceneTimer.Tick();

        return this;
    }

    void SwitchPlayerVehicle(GameManager input)
    {
        var vehicle = input.levelOut.GenerateSpawnByType(input.levelIn.GetCurrentLevel().spawnController.GetPlayer, input.levelIn.GetCurrentLevel().spawnController.GetPlayerType);
        input.SetPlayer(vehicle);
        // Touch control stays off during the cutscene, and BackupRide turns it back on.
        input.player.GetComponent<MobileControllerAdapter>().enabled = false;
    }

    void SetUpTimer()
    {
        _cutsceneTimer = new Timer();
        _cutsceneTimer.onTimeUp += CutsceneEnd;
        _cutsceneTimer.SetTimeLimit = _duration;
        _cutsceneTimer.StartTimer();
    }


    void DisableMiniMapMarkers(GameManager input)
    {
        input.player.GetComponent<NJGMapItem>().type = 0;
    }

    void SetUpCamera(Transform target)
    {
        //Camera
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
    }

    void SetUpCameraMode(GameManager input)
    {
        // Picks a front view whose distance depends on the vehicle type; types without a case keep
        // the camera's current mode.
        switch( input.levelIn.GetCurrentLevel().spawnController.GetPlayerType) {
            case SpawnType.SecurityCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewClose;
                break;
            case SpawnType.ManagerCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewClose;
                break;
            case SpawnType.AmbulanceCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewMedium;
                break;
            case SpawnType.PeopleMover:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewMedium;
                break;
            case SpawnType.PlaneMover:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewMedium;
                break;
            case SpawnType.FireCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewFar;
                break;
            case SpawnType.Bus:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewMedium;
                break;
        }
    }

    void PlaceIdleCharacter(GameManager input)
    {
        var spawn = input.player.position;
        // The spawn point sits 10 units to the vehicle's right, so a vehicle at (0,0,0) facing +z
        // gives (10,0,0).
        spawn += input.player.right * 10;
        var target = input.player.GetComponent<Truck>().driverDoor;
        target.position = new Vector3(target.position.x, spawn.y, target.position.z);
        var groundPoint = Vector3.zero;

        //Check that spawn point on ground
        Ray ray = new Ray(spawn, Vector3.down);
        RaycastHit hit;
        
        // The ray reaches only 10 units down. On no hit, groundPoint stays zero and both points
        // drop to y = 0.
        if (Physics.Raycast(ray, out hit, 10.0f))
        {
            groundPoint = hit.point;
        }
        
        spawn = new Vector3(spawn.x, groundPoint.y, spawn.z);
        target.position = new Vector3(target.position.x, groundPoint.y, target.position.z);

        // The driver is a new copy of the vehicle's driver prefab. It is turned to face the door,
        // then moved there in a straight line at constant speed over _duration.
        _character = GameObject.Instantiate(input.player.GetComponent<Truck>().driver);
        _character.transform.position = spawn;
        _character.GetComponent<DriverBehavior>().SetSpeed(1f);
        _character.transform.LookAt(target);
        iTween.MoveTo(_character, iTween.Hash("position", target, "time", _duration, "easeType", iTween.EaseType.linear));
    }

    /// <summary>
    /// Destroys the driver before the transition, so nothing of the cutscene is left behind for
    /// BackupRide.
    /// </summary>
    void CutsceneEnd()
    {
        _complete = true;
        _cutsceneTimer.Reset();
        GameObject.Destroy(_character);
    }

    protected override void Dispose()
    {
        
    }
}
