using UnityEngine;

/// <summary>
/// A button of the Investigation screen, one per backup vehicle: selects its vehicle on the current
/// level's spawn controller and scores its answer, which Investigation waits for.
/// </summary>
public class BackupButton : MonoBehaviour
{
    public SpawnType backup;
    public ScoringObjectType answer;
    public int points;

    public void OnClick()
    {
        // The vehicle is selected first: the score event makes Investigation read it.
        GameRoot.Game.levelIn.GetCurrentLevel().spawnController.SelectPlayerByType(backup);
        ScoreController.instance.AddPoints(new ScoringData(points, answer));

        Debug.Log("BackupButton > backup selected: " + backup + ", answer: " + answer);
    }
}
