// Stand-in for Plugin.MediaManager: the audio player. It keeps the address and the play state;
// Position runs while playing. No sound is made.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace MediaManager
{
    public class MediaManagerImplementation
    {
        readonly Stopwatch clock = new Stopwatch();

        public string Source { get; private set; }
        public bool IsPlaying => clock.IsRunning;
        public TimeSpan Position => clock.Elapsed;
        public TimeSpan Duration { get; private set; }

        public event EventHandler MediaItemFinished;

        public void Init() { }

        public Task Play(string uri)
        {
            Source = uri;
            clock.Restart();
            return Task.CompletedTask;
        }

        public Task Play()
        {
            clock.Start();
            return Task.CompletedTask;
        }

        public Task Pause()
        {
            clock.Stop();
            return Task.CompletedTask;
        }
    }

    public static class CrossMediaManager
    {
        public static MediaManagerImplementation Current { get; } = new MediaManagerImplementation();
    }
}
