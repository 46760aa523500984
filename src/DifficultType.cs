/// <summary>
/// Level difficulty; Freeride sets the traffic amount by it.
/// </summary>
public enum DifficultType
{
    Easy,
    Medium,
    Hard
}
