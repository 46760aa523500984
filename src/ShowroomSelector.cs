/*
 * Runs a car showroom from this object's children: Init registers the static instance, hides every
 * child and shows the first. FocusNext steps the index with wraparound, keeps the outgoing car as
 * the previous object and places the incoming one to one side. Update then eases the incoming car
 * toward this object's position and the outgoing one toward the other side until it is no longer
 * rendered, when it is hidden. Every selection change writes the car's name, hit points, level and
 * upgrade cost into PlayerPrefsExt.
 */
using UnityEngine;

public class ShowroomSelector : MonoBehaviour
{
    /// <summary>
    /// Set by Init rather than Awake or Start, so readers such as the stat labels see null until
    /// Init runs.
    /// </summary>
    public static ShowroomSelector instance;

    /// <summary>
    /// Multiplied by Time.deltaTime as the Lerp fraction; at 10 and 60 fps each frame covers about
    /// a sixth of the remaining distance.
    /// </summary>
    public float changingSpeed = 10f;
    /// <summary>
    /// Horizontal x distance where incoming cars start and outgoing ones head.
    /// </summary>
    public float offset = 10f;
    private Transform[] _collection;
    private int _selectedObjectIndex = 0;
    private Transform _previousObject;
    private Transform _selectedObject;

    /// <summary>
    /// True when the last step was forward; it picks the side the outgoing car slides toward.
    /// </summary>
    private bool _direction;
    
    // Use this for initialization
    void Start () 
    {
        
    }
	
    public void Init()
    {
		ShowroomSelector.instance = this;
        
		// Children are captured once here, so children added later are left out until Init runs
		// again.
		_collection = new Transform[this.transform.childCount];

        for (int i = 0; i < this.transform.childCount; i++)
		{
			_collection[i] = this.transform.GetChild(i);
			_collection[i].gameObject.SetActive(false);
		}
		_previousObject = null;
		_selectedObjectIndex = 0;
        // With no children, reading element 0 throws, so at least one child is required.
        SetSelectedObject();
    }

    /// <summary>
    /// Hides every child and drops the outgoing car, but keeps the selected reference and index.
    /// </summary>
    public void Deactivate()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {            
            this.transform.GetChild(i).gameObject.SetActive(false);
        }        
        _previousObject = null;
    }

	// Update is called once per frame
	void Update () 
	{
        UpdatePreviousObjectPosition();

        UpdateSelectedObjectPosition();  
	}

    private void UpdatePreviousObjectPosition()
    {
        if (_previousObject)
        {
			// The outgoing car keeps sliding only while its first child MeshRenderer is visible to
			// some camera; once off screen it is deactivated and released.
			if (_previousObject.GetComponentInChildren<MeshRenderer>().isVisible)
            {
                if (!_direction)
                {
                    // Only x changes; a backward step sends the outgoing car toward +offset.
                    _previousObject.position = Vector3.Lerp(_previousObject.position, new Vector3(offset, _previousObject.position.y, _previousObject.position.z),
                        Time.deltaTime * changingSpeed);
                }
                else
                {
                    _previousObject.position = Vector3.Lerp(_previousObject.position, new Vector3(-1f * offset, _previousObject.position.y, _previousObject.position.z),
                        Time.deltaTime * changingSpeed);
                }
            }
            else
            {
                _previousObject.gameObject.SetActive(false);
                _previousObject = null;
            }
        }
    }

    private void UpdateSelectedObjectPosition()
    {
        if (_selectedObject)
        {
            // Lerp closes the same fraction of the remaining gap each frame, so the car slows as
            // it nears the centre.
            _selectedObject.position = Vector3.Lerp(_selectedObject.position, this.transform.position,
                    Time.deltaTime * changingSpeed);
        }
    }

	public void FocusNext(bool direction)
	{
        _direction = direction;
        
        if (_direction)
        {
			// Wraps around: with 3 cars, forward from index 2 goes to 0 and backward from 0 goes
			// to 2.
			if (_selectedObjectIndex == _collection.Length - 1) 
			{ _selectedObjectIndex = 0; }
			else 
			{ _selectedObjectIndex++; }
        }
        
		else
		{
			if (_selectedObjectIndex == 0) 
			{ _selectedObjectIndex = _collection.Length - 1; }
			else 
			{ _selectedObjectIndex--; }			
		}
		
        // A car still sliding out from an earlier step is hidden at once, so only one outgoing car
        // animates.
        if (_previousObject)
        {
            _previousObject.gameObject.SetActive(false);
            _previousObject = null;
        }
        _previousObject = _selectedObject;

        SetSelectedObject();

        if (_direction)
        {
			// The incoming car starts at x = offset and z = 0, keeping its height, on the side
			// opposite where the outgoing car goes.
			_selectedObject.position = new Vector3(0 + offset, _selectedObject.position.y, 0);
        }
        else
        {
            _selectedObject.position = new Vector3(0 - offset, _selectedObject.position.y, 0);
		}
	}

	private void SetSelectedObject()
	{
		_selectedObject = _collection[_selectedObjectIndex];
		_selectedObject.gameObject.SetActive(true);
        
        UpdatePrefs();
	}
	/// <summary>
	/// Returns the CarStats original of the selected child, not the child itself; the label and bar
	/// scripts read CarStats from it.
	/// </summary>
	public Transform GetSelectedPlayer
	{
        get { return this._selectedObject.GetComponent<CarStats>().GetOriginal; }
	}

    /// <summary>
    /// Cost starts at 1200 and is multiplied by 1.2 and floored once per level above 1: level 1
    /// gives 1200, level 2 gives 1440, level 3 gives 1728.
    /// </summary>
    private void UpdatePrefs()
    {
        // UpdateUnit is called before hp and level are read.
        _selectedObject.GetComponent<UpgradeUnitImposter>().UpdateUnit();

        int hitPoints = _selectedObject.GetComponent<UpgradeUnitImposter>().hp;
        int level = _selectedObject.GetComponent<UpgradeUnitImposter>().level;
        int upgradeCost = 1200;

        for (int i = 1; i < level; i++)
        {
            upgradeCost = Mathf.FloorToInt( upgradeCost * 1.2f);
        }

        PlayerPrefsExt.Set(PlayerPrefsExt.PrefKeys.carName, _selectedObject.name);

        // No batch edit is open here, so each setter saves to disk and raises onPrefChanged
        // separately.
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.selectedCarHitPoints, hitPoints);
        // Speed is stored as 100 regardless of the car.
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.selectedCarSpeed, 100);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.selectedCarLevel, level);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.selectedCarUpgradeCost, upgradeCost);
    }

    /// <summary>
    /// Upgrades the selected car's unit and then rewrites its prefs, so the stored level and cost
    /// follow the new level.
    /// </summary>
    public void Upgrade()
    {
        _selectedObject.GetComponent<UpgradeUnitImposter>().Upgrade();
        UpdatePrefs();
    }
}
