using UnityEngine;

/// <summary>
/// Keeps each level's CourseStatus in PlayerPrefs under Prefs.COURSE + id + Prefs.STATUS. With
/// nothing saved, level 0 is opened and every other level not opened.
/// </summary>
public static class SaveLoader
{
    public static CourseStatus LoadLevelStatus(int id)
    {
        CourseStatus defaultStatus = id == 0 ? CourseStatus.opened : CourseStatus.notOpened;
        return (CourseStatus)PlayerPrefs.GetInt(StatusKey(id), (int)defaultStatus);
    }

    public static void SaveLevelStatus(int id, CourseStatus status)
    {
        PlayerPrefs.SetInt(StatusKey(id), (int)status);
        PlayerPrefs.Save();

        Debug.Log("SaveLoader > level " + id + " saved as " + status);
    }

    static string StatusKey(int id)
    {
        return Prefs.COURSE + id + Prefs.STATUS;
    }
}
