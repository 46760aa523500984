/*
 * Runs a fire-extinguishing minigame as a LevelState. The constructor halts the player's vehicle
 * and starts a timer with limit 200. It collects every Fire under the target and gives each one a
 * clickable marker, spawns a tool copy halfway to the target, sets a top-down camera and removes
 * car traffic. When a fire reports it is out, RemoveFire drops it and its marker and moves the
 * camera to the next fire. UpdateState returns Success once the fire list is empty, or Failure on
 * damage or when the timer runs out; Dispose then unhooks the timer and destroys the remaining
 * markers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Extinguish : LevelState
{

    #region Fields

    /// <summary>
    /// Таймер миниигры
    /// </summary>
    private Timer _minigameTimer;

    /// <summary>
    /// Список всех очагов возгорания
    /// </summary>
    private List<Transform> _fireSpots;

    /// <summary>
    /// Огнетушитель
    /// </summary>
    private Transform _extinguisher;
    
    /// <summary>
    /// Маркеры поиска
    /// </summary>
    private List<Marker3D> _markers;
    #endregion

    public Extinguish(GameManager input)
    {
        // Must exist before SetUpFires, because CreateMarkerFor adds to it.
        _markers = new List<Marker3D>();
        StopPlayerVehicle(input);
        SetUpMinigameTimer(200);
        input.ShowObservationScreen();
        SetUpFires(input);
        SetUpExtinguisher(input);
        SetUpCamera(input.target);
        SetupNavigationAI(input);
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Order matters: a destroyed truck fails first, and if the last fire goes out on the same
    /// frame the timer ends, Success wins.
    /// </summary>
    public override LevelState UpdateState(GameManager input)
    {
        // Если трак разрушен - то на экран поражения
        if (input.player.GetComponent<Truck>().HitPoints <= 0)
        {
            Dispose();
            input.SetFailReason("You took too much damage");
            return new Failure(input);
        }

        // Если все очаги возгорания были потушены, переместить сцену на экран победы
        if (_fireSpots.Count == 0)
        {
            LevelState goNext = new Success(input);
            // Unlike the Failure path above, the new state's Init is called here before it is
            // returned.
            goNext.Init();
            Dispose();
            return goNext;
        }

        // Если время вышло, то на экран поражения
        if (_minigameTimer.TimeUp)
        {
            LevelState goNext = new Failure(input);
            input.SetFailReason("Car was burned");
            goNext.Init();
            Dispose();
            return goNext;
        }

        // Ticking last means time-up is only seen by the next call through _minigameTimer.TimeUp.
        _minigameTimer.Tick();
        return this;
    }

    private void StopPlayerVehicle(GameManager input)
    {
        // Zero velocity plus a drag of 100 stops the body and damps any later push, and disabling
        // Truck takes away driving control.
        input.player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        input.player.GetComponent<Rigidbody>().drag = 100;
        input.player.GetComponent<Truck>().enabled = false;
    }

    private void SetUpMinigameTimer(float timeLimit)
    {
        _minigameTimer = new Timer();
        _minigameTimer.StartTimer();
        _minigameTimer.SetTimeLimit = timeLimit;
        _minigameTimer.onTimeUp += MinigameTimeIsUp;
    }

    /// <summary>
    /// Only detaches itself; the end of time is detected by UpdateState polling TimeUp, not by a
    /// flag.
    /// </summary>
    private void MinigameTimeIsUp()
    {
        _minigameTimer.onTimeUp -= MinigameTimeIsUp;
    }

    private void SetUpExtinguisher(GameManager input)
    {
        // Midpoint of player and target: a player at (0,0,0) and a target at (10,0,4) give
        // (5,0,2). The prefab is the Truck's tools object.
        Vector3 spawnPosition = (input.player.transform.position + input.target.transform.position) * 0.5f;
        GameObject spawnObject = (GameObject)GameObject.Instantiate(input.player.GetComponent<Truck>().tools.gameObject, spawnPosition, Quaternion.identity);
        _extinguisher = spawnObject.transform;
    }

    private void SetUpFires(GameManager input)
    {
        // FindFiresTransform always returns a list. If it is empty, the next update goes straight
        // to Success.
        _fireSpots = FindFiresTransform(input.target);
        if (_fireSpots != null)
        {
            Debug.Log("Clues have: " + _fireSpots.Count);
            foreach(Transform fireSpot in _fireSpots)
            {
                CreateMarkerFor(fireSpot, input.uiManager.clueMarker);
                // RemoveFire is the only place that shrinks _fireSpots, so every fire must raise
                // this event for the level to end in Success.
                fireSpot.GetComponent<Fire>().ExtinguishCompleteEvent += RemoveFire;
            }
        }
    }

    /// <summary>
    /// Depth-first in child-index order; children that carry a Fire are collected and not searched
    /// further, so a Fire nested under another Fire is not included.
    /// </summary>
    private List<Transform> FindFiresTransform(Transform parent)
    {
        List<Transform> fireSpots = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.GetComponent<Fire>() != null)
            {
                fireSpots.Add(child);
            }
            else if(child.childCount > 0)
            {
                fireSpots.AddRange(FindFiresTransform(child));
            }
        }
        return fireSpots;
    }
    
    private void CreateMarkerFor(Transform targetTransform, Marker3D customMarkerPrefab = null)
    {
        // The marker is created under screen 8's stateOn object; customMarkerPrefab is
        // dereferenced, so the caller must pass a non-null prefab.
        GameObject gameObject = NGUITools.AddChild(GameRoot.Game.uiManager.Screens[8].stateOn, customMarkerPrefab.gameObject);
        Marker3D marker3D = gameObject.GetComponent<Marker3D>();
        marker3D.targetTransform = targetTransform;
        _markers.Add(marker3D);
        _markers[_markers.Count - 1].GetComponent<GoatCameraTarget>().ClickEvent += MarkerSelected;
    }

    /// <summary>
    /// Toggles the clicked marker. If it was unselected, the camera zooms to its fire and its
    /// description is shown; if it was selected, the description is hidden and the top-down view of
    /// the target returns. Every other marker is switched off.
    /// </summary>
    private void MarkerSelected(object marker)
    {
        for (int i = 0; i < _markers.Count; i++)
        {
            GoatCameraTarget pointer = _markers[i].GetComponent<GoatCameraTarget>();
            // The object argument is compared by reference with each marker's GoatCameraTarget, so
            // it matches only when the event passes that same component.
            if (pointer == marker && !pointer.selected)
            {
                pointer.Switch(true);
                GameRoot.Game.uiManager.description.gameObject.SetActive(true);
                GameRoot.Game.uiManager.SetDescriptionLabel(pointer.description);
                Camera.main.transform.parent.GetComponent<GoatCamera>().target = pointer.GetComponent<Marker3D>().targetTransform;
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ClueClose;
            }
            else if (pointer == marker && pointer.selected)
            {
                pointer.Switch(false);
                GameRoot.Game.uiManager.SetDescriptionLabel(GameRoot.Game.target.name);
                GameRoot.Game.uiManager.description.gameObject.SetActive(false);
                SetUpCamera(GameRoot.Game.target);
            }
            else
            {
                pointer.Switch(false);
            }

            if (pointer != marker && pointer.selected)
            {
                pointer.Switch(false);
            }
        }
    }

    private void SetUpCamera(Transform target)
    {
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDown;
    }
    
    private void SetupNavigationAI(GameManager input)
    {
        input.levelOut.carSpawner.DespawnAll();
        input.levelOut.carSpawner.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Удаление маркера очага возгорания и фокусирования на следующий
    /// </summary>
    private void RemoveFire(Transform fireTransform)
    {
        // Each loop breaks right after removing from the list it is walking, because continuing a
        // List enumeration after Remove throws.
        foreach(Transform fireSpot in _fireSpots)
        {
            if (fireSpot == fireTransform)
            {
                // Удаление 3Д маркера
                foreach (Marker3D mark in _markers)
                {
                    if (mark.targetTransform == fireSpot)
                    {
                        _markers.Remove(mark);
                        Object.Destroy(mark.gameObject);
                        break;
                    }
                }
                
                fireSpot.GetComponent<Fire>().ExtinguishCompleteEvent -= RemoveFire;
                _fireSpots.Remove(fireSpot);
                break;
            }
        }
        // переорентировка камеры на следующий очаг
        foreach(Transform fireSpot in _fireSpots)
        {
            // Returns on the first pass, so the camera goes to the first remaining fire; with none
            // left, the camera stays put and the next UpdateState moves to Success.
            Camera.main.transform.parent.GetComponent<GoatCamera>().target = fireSpot;
            Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ClueClose;
            return;
        }
    }

    /// <summary>
    /// Leaves _minigameTimer and _markers null, so this state must not be updated or receive marker
    /// clicks afterwards.
    /// </summary>
    protected override void Dispose()
    {
        _minigameTimer.onTimeUp -= MinigameTimeIsUp;
        _minigameTimer = null;

        for (int i = 0; i < _markers.Count; i++)
        {
            Object.Destroy(_markers[i].gameObject);
        }
        _markers = null;
    }
}
