/*
 * Drives the capture object and reads back the output and snapshot files, which hold each settings
 * line and command as text. Each test gets a fresh temporary folder, created with the instance and
 * deleted in Dispose. Most tests build their capture through one helper that fills in a working
 * recording setup, so a test changes only what it checks. Assertions rely on file order: the
 * settings line first, then one line per command as issued.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

// The native stand-in holds one global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alleza.VideoCapture.Tests
{
    public class VideoCaptureTests : IDisposable
    {
        private const string Watermark = "addTextOverlay text=\".Net Video Capture SDK,Order from alleza.com\"";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test has its own folder and output
        /// paths never collide.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // Deletes recursively, because tests leave capture and snapshot files behind.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Picks the second camera at its third resolution, 1920x1080 with at most 15 frames a
        /// second, plus the first microphone and a 128000 audio bitrate, so Start succeeds in
        /// capture mode unless a test breaks one setting.
        /// </summary>
        private VideoCapture NewCapture()
        {
            Devices devices = new Devices();
            devices.Refresh();
            VideoCapture capture = new VideoCapture();
            capture.Mode = VideoCapture.CaptureMode.Capture;
            capture.VideoDevice = devices.VideoDevices[1];
            capture.VideoDevice.SelectedResolution = capture.VideoDevice.VideoResolutions[2];
            capture.VideoDevice.FrameRate = 15;
            capture.AudioDevice = devices.AudioDevices[0];
            capture.Encoder.AudioBitrate = 128000;
            capture.OutputFile = Path.Combine(_folder, "capture.mp4");
            return capture;
        }

        [Fact]
        public void RefreshListsCamerasAndMicrophone()
        {
            Devices devices = new Devices();
            devices.Refresh();
            // A second Refresh must rebuild the lists rather than append to them: still two
            // cameras and one microphone.
            devices.Refresh();

            Assert.Equal(new[] { "Stand-in Camera 1", "Stand-in Camera 2" }, devices.VideoDevices.Select(d => d.Name));
            Assert.Equal(new[] { "320x240", "640x480", "1920x1080" }, devices.VideoDevices[1].VideoResolutions.Select(r => r.Name));
            Assert.Equal(1, devices.VideoDevices[1].VideoResolutions[2].MinFrameRate);
            Assert.Equal(15, devices.VideoDevices[1].VideoResolutions[2].MaxFrameRate);
            Assert.Equal("Stand-in Microphone", Assert.Single(devices.AudioDevices).Name);
            Assert.Equal(new[] { "2 channel, 44100 Hz", "2 channel, 48000 Hz" },
                devices.AudioDevices[0].AudioSamplingRates.Select(r => r.Name));
        }

        [Fact]
        public void InitializeReportsTheVersionAndCleanupEndsTheRecording()
        {
            VideoCapture capture = NewCapture();
            Assert.True(capture.Initialize());
            Assert.Equal("Alleza.VideoCapture.Foundation stand-in 1.0", capture.Version);

            // Without Stop, Cleanup alone ends the running recording, which the final cleanup line
            // shows.
            capture.Start();
            capture.Cleanup();

            Assert.Equal("cleanup", File.ReadLines(capture.OutputFile).Last());
        }

        [Fact]
        public void PreviewStartsOnlyWithACameraAndResolution()
        {
            VideoCapture capture = new VideoCapture();
            // Without a camera Start returns -1 before any resolution check; with a camera but no
            // selected resolution it returns -2 and IsRunning stays false.
            Assert.Equal(-1, capture.Start());

            Devices devices = new Devices();
            devices.Refresh();
            capture.VideoDevice = devices.VideoDevices[0];
            Assert.Equal(-2, capture.Start());
            Assert.False(capture.IsRunning);

            capture.VideoDevice.SelectedResolution = capture.VideoDevice.VideoResolutions[0];
            Assert.Equal(1, capture.Start());
            Assert.True(capture.IsRunning);
            capture.Stop();
        }

        [Fact]
        public void CaptureWritesTheEncoderSettingsToTheOutputFile()
        {
            VideoCapture capture = NewCapture();
            string outputFile = capture.OutputFile;
            AudioDevice microphone = capture.AudioDevice;
            // Each setting is broken and restored in turn so only one check fails at a time: -3 no
            // microphone, -4 no output file, -6 zero video bitrate, -7 zero audio bitrate. None of
            // these failures create the output file.
            capture.AudioDevice = null;
            Assert.Equal(-3, capture.Start());
            capture.AudioDevice = microphone;
            capture.OutputFile = null;
            Assert.Equal(-4, capture.Start());
            capture.OutputFile = outputFile;
            capture.Encoder.VideoBitrate = 0;
            Assert.Equal(-6, capture.Start());
            capture.Encoder.VideoBitrate = 2000000;
            capture.Encoder.AudioBitrate = 0;
            Assert.Equal(-7, capture.Start());
            Assert.False(File.Exists(outputFile));

            capture.Encoder.AudioBitrate = 160000;
            capture.Encoder.H264Profile = H264Profile.High;
            // The combined path puts the file inside a folder that does not exist, since
            // outputFile itself was never created, so Start cannot write it and does not return 1.
            capture.OutputFile = Path.Combine(outputFile, "capture.mp4");
            Assert.NotEqual(1, capture.Start());
            Assert.False(capture.IsRunning);
            capture.OutputFile = outputFile;
            Assert.Equal(1, capture.Start());
            Assert.True(capture.IsRunning);
            capture.Stop();

            // The first line holds the settings in a fixed order; the High profile is written as
            // 2.
            Assert.StartsWith("videoDevice=\"Stand-in Camera 2\" audioDevice=\"Stand-in Microphone\" width=1920 height=1080 "
                + "frameRate=15 h264Profile=2 videoBitrate=2000000 audioBitrate=160000 outputFile=\"" + outputFile + "\"",
                File.ReadLines(outputFile).First());
        }

        [Fact]
        public void PauseResumeAndStopChangeTheState()
        {
            VideoCapture capture = NewCapture();
            capture.Start();

            // Paused and running exclude each other: pausing clears IsRunning, and Stop clears
            // both flags.
            capture.Pause();
            Assert.True(capture.IsPaused);
            Assert.False(capture.IsRunning);
            capture.Resume();
            Assert.False(capture.IsPaused);
            Assert.True(capture.IsRunning);
            capture.Stop();
            Assert.False(capture.IsPaused);
            Assert.False(capture.IsRunning);

            string[] lines = File.ReadAllLines(capture.OutputFile);
            // Each state change appends one line, so the last three lines follow the call order.
            Assert.Equal(new[] { "pause", "resume", "stop" }, lines.Skip(lines.Length - 3));
        }

        [Fact]
        public void SnapshotWritesTheCurrentFrame()
        {
            VideoCapture capture = NewCapture();
            capture.Mode = VideoCapture.CaptureMode.Preview;
            capture.Start();
            string snapshot = Path.Combine(_folder, "snapshot.jpg");

            capture.Snapshot(snapshot, 1);
            capture.Stop();

            // The snapshot records the selected resolution and the type argument, here 1920x1080
            // and 1.
            Assert.Equal("width=1920 height=1080 type=1\n", File.ReadAllText(snapshot));
        }

        [Fact]
        public void EffectsReachTheRecording()
        {
            VideoCapture capture = NewCapture();
            capture.VideoEffect.Brightness = 10;
            capture.VideoEffect.Contrast = 20;
            capture.VideoEffect.Hue = 30;
            capture.VideoEffect.InvertColors = true;
            // Rotate90FlipNone has the value 1 in System.Drawing, so the settings line shows
            // rotate=1; true flags show as 1.
            capture.VideoEffect.Rotate = RotateFlipType.Rotate90FlipNone;
            capture.Start();

            // Set after Start, grayscale is sent as a separate command, a saturation of -127,
            // while the settings line keeps saturation=0.
            capture.VideoEffect.Grayscale = true;
            capture.Stop();

            string[] lines = File.ReadAllLines(capture.OutputFile);
            Assert.EndsWith("brightness=10 contrast=20 hue=30 saturation=0 invert=1 rotate=1", lines[0]);
            Assert.Contains("setSaturation value=-127", lines);
        }

        [Fact]
        public void OverlaysAreDrawnBesideTheWatermarkAndCleared()
        {
            VideoCapture capture = NewCapture();
            capture.Start();
            TextOverlay text = new TextOverlay();
            text.Text = "Hello";
            text.FontName = "Arial";
            text.FontSize = 12;
            text.Position = new Point(10, 20);
            text.ForegroundColor = Color.Yellow;
            text.BackgroundColor = Color.Blue;
            text.Opacity = 200;
            text.FontStyle = FontStyleEnum.Bold;
            text.Underline = true;
            capture.VideoOverlay.AddOverlay(text);
            ImageOverlay image = new ImageOverlay();
            image.FileName = "logo.png";
            image.Position = new Point(5, 6);
            image.Opacity = 128;
            capture.VideoOverlay.AddOverlay(image);

            capture.VideoOverlay.ClearScreen();
            capture.Stop();

            string all = File.ReadAllText(capture.OutputFile);
            // Splitting on clear commands separates the drawing before ClearScreen from the one
            // after it; the chunk holding the image overlay also holds the text overlay and the
            // watermark.
            string[] drawings = all.Split("clearScreen\n");
            string drawing = drawings.Single(d => d.Contains("addImageOverlay"));
            // Colors are written as ARGB hex, so Yellow is FFFFFF00 and Blue FF0000FF; Bold gives
            // bold=1 and Underline gives underline=1.
            Assert.Contains("addTextOverlay text=\"Hello\" x=10 y=20 font=\"Arial\" size=12 foreColor=FFFFFF00 backColor=FF0000FF "
                + "opacity=200 bold=1 italic=0 underline=1\n", drawing);
            Assert.Contains("addImageOverlay path=\"logo.png\" x=5 y=6 opacity=128\n", drawing);
            Assert.Contains(Watermark, drawing);
            // After ClearScreen only the watermark is redrawn, followed by nothing but stop, so
            // user overlays are gone while the watermark stays.
            Assert.StartsWith(Watermark, drawings.Last());
            Assert.Equal(new[] { "stop" }, drawings.Last().Split('\n').Skip(1).Where(l => l != ""));
        }

        [Fact]
        public void ZoomPanAndFullScreenReachTheDisplay()
        {
            VideoCapture capture = NewCapture();
            capture.Start();

            capture.VideoDisplay.Zoom(ZoomType.ZoomOut);
            capture.VideoDisplay.Pan(PanType.PanRight);
            capture.VideoDisplay.FullScreen();
            capture.Stop();

            string[] lines = File.ReadAllLines(capture.OutputFile);
            // ZoomOut is written as type=1 and PanRight as type=2, in call order before stop.
            Assert.Equal(new[] { "zoom type=1", "pan type=2", "fullScreen", "stop" }, lines.Skip(lines.Length - 4));
        }
    }
}
