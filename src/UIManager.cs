/*
 * Switches among screens held as ToggleObject entries: choosing a screen type toggles matching
 * entries on and all others off, and the current screen is the first toggled entry.
 */
using UnityEngine;

/// <summary>
/// UIManager. Can switch screens and actually do everything related to UI
/// </summary>
public class UIManager : MonoBehaviour {

    public ToggleObject[] Screens;
    
    #region Public methods

    /// <summary>
    /// Every entry with the matching type is toggled on, so duplicates all show; if none matches,
    /// every entry is toggled off.
    /// </summary>
    public virtual void ToggleScreen(ToggleUIObjectsEnum screenType)
    {
        foreach(ToggleObject screenObj in Screens)
        {
            if (screenType == screenObj.screenType)
            {
                screenObj.Toggle(true);
            }
                
            else
            {
                screenObj.Toggle(false); 
            }
        }
    }

    /// <summary>
    /// Returns the stateOn object of the first toggled entry, or null when none is toggled.
    /// </summary>
    public GameObject GetCurrentScreen()
    {
        foreach (ToggleObject screenObj in Screens)
        {
            if (screenObj.toggled)
            {
                return screenObj.stateOn;
            }
        }
        return null;
    }

    #endregion
}
