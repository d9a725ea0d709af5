// Stand-in for Plugin.AudioRecorder: records the device's microphone, which hears silence, to a 16 kHz mono 16-bit WAV file in the temp folder.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    public class AudioRecorderService
    {
        /// <summary>
        /// The rate is fixed at 16 kHz. This stub has no PreferredSampleRate setting, which the
        /// real service uses to ask the device for a sample rate.
        /// </summary>
        const int SampleRate = 16000;

        readonly object gate = new object();
        int run;
        DateTime started;
        TaskCompletionSource<string> recorded;

        // Kept, not acted on: this microphone gives silence only, so the user's stop or the timeout ends a recording.
        public bool StopRecordingOnSilence { get; set; } = true;
        public bool StopRecordingAfterTimeout { get; set; } = true;
        public TimeSpan TotalAudioTimeout { get; set; } = TimeSpan.FromSeconds(30);

        public bool IsRecording { get; private set; }
        public string FilePath { get; } = Path.Combine(Path.GetTempPath(), "ARS_recording.wav");

        // Raised with FilePath when a recording has been written.
        public event EventHandler<string> AudioInputReceived;

        // The outer task completes once recording runs; the inner one gives the file when it stops.
        public Task<Task<string>> StartRecording()
        {
            int current;
            Task<string> result;
            lock (gate)
            {
                if (IsRecording)
                    throw new InvalidOperationException("A recording is already running");
                IsRecording = true;
                started = DateTime.UtcNow;
                recorded = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                result = recorded.Task;
                current = ++run;
            }
            if (StopRecordingAfterTimeout)
                Task.Delay(TotalAudioTimeout).ContinueWith(_ => Stop(current, true));
            return Task.FromResult(result);
        }

        public Task StopRecording(bool continueProcessing = true)
        {
            int current;
            lock (gate) current = run;
            Stop(current, continueProcessing);
            return Task.CompletedTask;
        }

        void Stop(int current, bool continueProcessing)
        {
            TimeSpan length;
            TaskCompletionSource<string> done;
            lock (gate)
            {
                if (!IsRecording || current != run)
                    return;
                IsRecording = false;
                length = DateTime.UtcNow - started;
                done = recorded;
            }
            WriteSilentWav(FilePath, length);
            done.TrySetResult(continueProcessing ? FilePath : null);
            if (continueProcessing)
                AudioInputReceived?.Invoke(this, FilePath);
        }

        static void WriteSilentWav(string path, TimeSpan length)
        {
            int dataBytes = (int)(length.TotalSeconds * SampleRate) * 2;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + dataBytes);
                writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                writer.Write(Encoding.ASCII.GetBytes("fmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(dataBytes);
                writer.Write(new byte[dataBytes]);
            }
        }
    }
}
