using MediaManager;
using Xamarin.Forms;
using System;
using System.Windows.Input;

namespace Briletec.ViewModels
{
    public class DocumentAudioViewModel : BaseViewModel
    {
       TimeSpan duration, position;
       bool isPlaying;
       bool isReleased;
       double maximum = 100;

        /// <summary>
        /// Playback starts at construction; IsPlaying is already set true before the async play
        /// completes.
        /// </summary>
        public DocumentAudioViewModel(string url)
        {
            PlayMusic(url);
            isPlaying = true;
        }
        public TimeSpan Duration
        {
            get => duration;
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        public TimeSpan Position
        {
            get => position;
            set
            {
                position = value;
                OnPropertyChanged("Position");

            }
        }

        public bool IsPlaying
        {
            get => isPlaying;
            set
            {
                isPlaying = value;
                OnPropertyChanged("IsPlaying");
                OnPropertyChanged("PlayIcon");

            }
        }

        /// <summary>
        /// A new Command is built on every property read.
        /// </summary>
        public ICommand PlayCommand => new Command(Play);
        public ICommand SeekCommand => new Command(Seek);

        public string PlayIcon
        {
            get
            {
                if (isPlaying == false)
                { return "play.png"; }
                else
                { return "pause.png"; }

            }
        }

        public double Maximum
        {
            get => maximum;
            set
            {
                // Ignores zero or negative values, so the slider range stays at least as it was
                // before the media duration is known, starting at 100.
                if (value > 0)
                {
                    maximum = value;
                    OnPropertyChanged("Maximum");
                }
            }
        }

        /// <summary>
        /// Toggles between pause and resume based on the local flag, not the player's actual state.
        /// </summary>
        async void Play()
        {
            if (isPlaying)
            {
              
               await CrossMediaManager.Current.Pause(); 
                IsPlaying = false;
            }
            else
            {
                await CrossMediaManager.Current.Play();
                IsPlaying =true;
            }

           
        }

        async void Seek()
        {
        }
        /// <summary>
        /// This method handles the playing of media with a given url
        /// </summary>
        /// <param name="url"></param>
        async void PlayMusic(string url)
        {
            var mediaInfo = CrossMediaManager.Current;
          
           await mediaInfo.Play(url);
            IsPlaying = true;
            // The handler is attached after Play is awaited, on the shared CrossMediaManager
            // instance; Release takes it off again.
            mediaInfo.MediaItemFinished += MediaItemFinished;

            // Polls every 500 ms until Release is called.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    Duration = mediaInfo.Duration;
                    Maximum = duration.TotalSeconds;
                    Position = mediaInfo.Position;
                    return !isReleased;
            });
        }

        void MediaItemFinished(object sender, EventArgs e)
        {
            IsPlaying = false;
        }

        /// <summary>
        /// Called when the page that shows this view model is gone: stops polling the player and
        /// lets go of the shared player's event, so the view model can be collected.
        /// </summary>
        public void Release()
        {
            isReleased = true;
            CrossMediaManager.Current.MediaItemFinished -= MediaItemFinished;
        }
    }
}
