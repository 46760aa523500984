// Stand-in for CinemaDirector's Cutscene (outside library): a timed cutscene. Play starts it, it
// runs in Update on Time.deltaTime, and when its running time reaches the duration, or when it is
// skipped, it stops and raises CutsceneFinished once. Nothing is shown.
using UnityEngine;

namespace CinemaDirector
{
    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public class Cutscene : MonoBehaviour
    {
        public float duration = 5f;

        public event CutsceneHandler CutsceneFinished;

        private bool _playing;
        private float _runningTime;

        public void Play()
        {
            _runningTime = 0f;
            _playing = true;
        }

        /// <summary>
        /// Ends a playing cutscene at once; does nothing when it is not playing.
        /// </summary>
        public void Skip()
        {
            if (_playing)
                Finish();
        }

        void Update()
        {
            if (!_playing)
                return;

            _runningTime += Time.deltaTime;
            if (_runningTime >= duration)
                Finish();
        }

        private void Finish()
        {
            _playing = false;

            CutsceneHandler handler = CutsceneFinished;
            if (handler != null)
                handler(this, new CutsceneEventArgs());
        }
    }
}
