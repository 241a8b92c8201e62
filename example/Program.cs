/*
 * Runs the library end to end from the command line. It initializes a capture object and lists
 * each camera with its resolutions and frame-rate range, and each microphone with its sampling
 * rates. It then runs a preview and afterwards a recording on the same object. The preview uses
 * the first camera at its first resolution and highest frame rate, changes effects, overlays and
 * the display while running, and saves a snapshot to the second argument. The recording switches
 * to capture mode, adds the first microphone, takes an audio bitrate offered for that microphone's
 * first sampling rate and writes to the first argument.
 */
using System;
using System.Drawing;

namespace Alleza.VideoCapture.Example
{
    public class Program
    {
        public static int Main(string[] args)
        {
            // Exit code 2 marks a usage error; the capture file comes first and the snapshot file
            // second, matching args[0] and args[1] below.
            if (args.Length != 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- CAPTURE-FILE SNAPSHOT-FILE");
                return 2;
            }

            VideoCapture capture = new VideoCapture();
            Console.WriteLine("Initialize: " + capture.Initialize());
            Console.WriteLine("Version: " + capture.Version);

            Devices devices = new Devices();
            devices.Refresh();
            foreach (VideoDevice camera in devices.VideoDevices)
            {
                Console.WriteLine("Camera: " + camera.Name);
                foreach (VideoResolution resolution in camera.VideoResolutions)
                {
                    Console.WriteLine("  " + resolution.Name + ", " + resolution.MinFrameRate + " to " + resolution.MaxFrameRate + " frames a second");
                }
            }
            foreach (AudioDevice microphone in devices.AudioDevices)
            {
                Console.WriteLine("Microphone: " + microphone.Name);
                foreach (AudioSamplingRate rate in microphone.AudioSamplingRates)
                {
                    Console.WriteLine("  " + rate.Name);
                }
            }

            // Needs at least one camera with at least one resolution, because the first of each is
            // taken without a check; the frame rate is then set to that resolution's maximum.
            capture.VideoDevice = devices.VideoDevices[0];
            capture.VideoDevice.SelectedResolution = capture.VideoDevice.VideoResolutions[0];
            capture.VideoDevice.FrameRate = capture.VideoDevice.SelectedResolution.MaxFrameRate;
            Console.WriteLine("Start preview: " + capture.Start());
            // Effects and overlays are set after Start, so they apply to the running preview; the
            // tests show changes made while running still reach the output.
            capture.VideoEffect.Brightness = 20;
            capture.VideoEffect.Grayscale = true;

            TextOverlay text = new TextOverlay();
            text.Text = "Hello";
            text.FontName = "Arial";
            text.FontSize = 16;
            text.Position = new Point(10, 10);
            text.ForegroundColor = Color.White;
            text.BackgroundColor = Color.Black;
            text.Opacity = 255;
            text.FontStyle = FontStyleEnum.Bold;
            capture.VideoOverlay.AddOverlay(text);
            ImageOverlay image = new ImageOverlay();
            image.FileName = "logo.png";
            image.Position = new Point(10, 40);
            image.Opacity = 128;
            capture.VideoOverlay.AddOverlay(image);

            capture.VideoDisplay.Zoom(ZoomType.ZoomIn);
            capture.VideoDisplay.Pan(PanType.PanLeft);
            capture.VideoDisplay.FullScreen();
            // The second argument is recorded as the snapshot's type; the tests show a type of 1
            // written as type=1.
            capture.Snapshot(args[1], 0);
            capture.Stop();
            Console.WriteLine("Preview stopped, running: " + capture.IsRunning);

            // The mode changes only after Stop, so the same object and camera settings carry over;
            // capture mode also needs a microphone, an output file and nonzero bitrates, or Start
            // returns a negative code.
            capture.Mode = VideoCapture.CaptureMode.Capture;
            capture.AudioDevice = devices.AudioDevices[0];
            AudioSamplingRate samplingRate = capture.AudioDevice.AudioSamplingRates[0];
            // The offered bitrates depend on sample rate and channel count and can be empty, in
            // which case taking element 0 fails; with the default output type, 48000 Hz mono
            // offers 96000 to 192000.
            capture.Encoder.AudioBitrate = capture.Encoder.getSupportedAudioBitrates(samplingRate.SampleRate, samplingRate.Channels)[0];
            capture.OutputFile = args[0];
            Console.WriteLine("Start capture: " + capture.Start());
            capture.Pause();
            Console.WriteLine("Paused: " + capture.IsPaused);
            capture.Resume();
            Console.WriteLine("Running: " + capture.IsRunning);
            capture.Stop();
            Console.WriteLine("Capture stopped, running: " + capture.IsRunning);

            capture.Cleanup();
            return 0;
        }
    }
}
