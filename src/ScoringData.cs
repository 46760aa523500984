/// <summary>
/// Points of one scoring event and what scored them.
/// </summary>
public class ScoringData
{
    public int points;
    public ScoringObjectType type;

    public ScoringData(int points, ScoringObjectType type)
    {
        this.points = points;
        this.type = type;
    }
}
