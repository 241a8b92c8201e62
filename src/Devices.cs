/*
 * Builds managed lists of audio and video devices from the native library. Refresh asks for the
 * device counts, then fetches each device by index and copies its name and format entries into
 * AudioDevice or VideoDevice objects. Both lists are created lazily and then reused, so a list
 * reference a caller already holds shows the refreshed contents.
 */
using System.Collections.Generic;

namespace Alleza.VideoCapture
{
    public class Devices
    {
        public Devices()
        {
        }

        public List<AudioDevice> AudioDevices
        {
            get
            {
                if (_audioDevices == null)
                {
                    _audioDevices = new List<AudioDevice>();
                }
                return _audioDevices;
            }
        }

        public List<VideoDevice> VideoDevices
        {
            get
            {
                if (_videoDevices == null)
                {
                    _videoDevices = new List<VideoDevice>();
                }
                return _videoDevices;
            }
        }

        /// <summary>
        /// Rebuilds both lists in place. Each list is cleared before it is refilled, so calling
        /// Refresh twice does not duplicate devices.
        /// </summary>
        public void Refresh()
        {
            VideoCaptureFoundation.DeviceCount counts = new VideoCaptureFoundation.DeviceCount();
            VideoCaptureFoundation.deviceCount(ref counts);

            AudioDevices.Clear();
            for (int index = 0; index < counts.audio; index++)
            {
                VideoCaptureFoundation.DeviceInfo device = new VideoCaptureFoundation.DeviceInfo();
                VideoCaptureFoundation.audioDeviceInfo(index, ref device);
                AudioDevice audioDevice = new AudioDevice();
                audioDevice.Name = device.name;
                // Only the first audioInfoCount entries of the fixed 16-slot native array are
                // copied. For example, a count of 3 yields three AudioSamplingRate entries and
                // leaves the remaining slots unread.
                for (int i = 0; i < device.audioInfoCount; i++)
                {
                    var audioInfo = new AudioSamplingRate();
                    audioInfo.SampleRate = device.audioInfos[i].sampleRate;
                    audioInfo.Channels = device.audioInfos[i].channels;
                    audioDevice.AudioSamplingRates.Add(audioInfo);
                }

                AudioDevices.Add(audioDevice);
            }

            VideoDevices.Clear();
            for (int index = 0; index < counts.video; index++)
            {
                VideoCaptureFoundation.DeviceInfo device = new VideoCaptureFoundation.DeviceInfo();
                VideoCaptureFoundation.videoDeviceInfo(index, ref device);
                VideoDevice videoDevice = new VideoDevice();
                videoDevice.Name = device.name;
                // Same pattern for video: videoInfoCount entries of the 32-slot array become
                // VideoResolution items that carry the frame size and the frame-rate range.
                for (int i = 0; i < device.videoInfoCount; i++)
                {
                    var videoInfo = new VideoResolution();
                    videoInfo.Width = device.videoInfos[i].width;
                    videoInfo.Height = device.videoInfos[i].height;
                    videoInfo.MinFrameRate = device.videoInfos[i].minFrameRate;
                    videoInfo.MaxFrameRate = device.videoInfos[i].maxFrameRate;
                    videoDevice.VideoResolutions.Add(videoInfo);
                }

                VideoDevices.Add(videoDevice);
            }
        }

        private List<AudioDevice> _audioDevices;
        private List<VideoDevice> _videoDevices;
    }
}
