using UnityEngine;

/// <summary>
/// A showroom car's upgrade level and hit points; the level is saved per car name under
/// Prefs.CAR + name + Prefs.LEVEL.
/// </summary>
public class UpgradeUnitImposter : MonoBehaviour
{
    public int hp;
    public int level;

    public int baseHitPoints = 100;
    public int hitPointsPerLevel = 10;

    /// <summary>
    /// Reads the saved level (1 if none) and the hit points for it.
    /// </summary>
    public void UpdateUnit()
    {
        level = PlayerPrefsExt.Get<int>(LevelKey, 1);
        hp = baseHitPoints + (level - 1) * hitPointsPerLevel;
    }

    public void Upgrade()
    {
        UpdateUnit();
        PlayerPrefsExt.Set<int>(LevelKey, level + 1);
        UpdateUnit();

        Debug.Log("UpgradeUnitImposter > " + name + " upgraded to level " + level);
    }

    string LevelKey
    {
        get { return Prefs.CAR + name + Prefs.LEVEL; }
    }
}
