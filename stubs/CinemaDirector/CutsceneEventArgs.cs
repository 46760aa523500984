// Stand-in for CinemaDirector's CutsceneEventArgs (outside library): the arguments of the
// Cutscene's events, which carry nothing beyond System.EventArgs.
namespace CinemaDirector
{
    public class CutsceneEventArgs : System.EventArgs
    {
    }
}
