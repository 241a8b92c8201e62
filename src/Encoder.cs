/*
 * Holds the encoder settings that VideoCapture.Start reads: output container, video and audio
 * bitrate, and H.264 profile. It also lists the audio bitrates allowed for a given sample rate and
 * channel count in each container. A caller is expected to pick AudioBitrate from that hard-coded
 * table, because Start refuses an audio bitrate of zero.
 */
using System.Collections.Generic;
using System.Text;

namespace Alleza.VideoCapture
{
    public class Encoder
    {
        public OutputType OutputType { get; set; }
        public int VideoBitrate { get; set; }
        public H264Profile H264Profile { get; set; }
        public int AudioBitrate { get; set; }

        /// <summary>
        /// Defaults are MP4 output and a video bitrate of 1,000,000. AudioBitrate stays 0 and
        /// H264Profile stays Base, so AudioBitrate must be set before capturing.
        /// </summary>
        public Encoder()
        {
            OutputType = OutputType.MP4;
            this.VideoBitrate = 1000000;
        }

        /// <summary>
        /// Returns a new list on each call; an unsupported combination yields an empty list rather
        /// than an error. For MP4, only mono or stereo at 44100 or 48000 Hz is accepted. Any of
        /// these returns 96000, 128000, 160000 and 192000, in that order.
        /// </summary>
        public List<int> getSupportedAudioBitrates(int sampleRate, int channels)
        {
            List<int> list = new List<int>();
            if (OutputType == OutputType.MP4)
            {
                if ((sampleRate == 44100 || sampleRate == 48000) && (channels == 1 || channels == 2))
                {
                    list.Add(96000);
                    list.Add(128000);
                    list.Add(160000);
                    list.Add(192000);
                }
            }
            else if (OutputType == OutputType.WMV)
            {
                // For WMV, each branch matches one exact rate and channel pair, so at most one
                // branch adds values, in the order listed. For example, 16000 Hz stereo returns
                // 20000 then 16000, while 48000 Hz mono matches nothing and returns an empty list.
                if ((sampleRate == 8000) && (channels == 1))
                {
                    list.Add(8000);
                    list.Add(6000);
                    list.Add(5000);
                    list.Add(128);
                }
                if ((sampleRate == 8000) && (channels == 2))
                {
                    list.Add(12000);
                }
                if ((sampleRate == 11025) && (channels == 1))
                {
                    list.Add(10024);
                    list.Add(10016);
                    list.Add(8016);
                    list.Add(8024);
                }
                if ((sampleRate == 16000) && (channels == 1))
                {
                    list.Add(16000);
                    list.Add(12000);
                    list.Add(10000);
                }
                if ((sampleRate == 16000) && (channels == 2))
                {
                    list.Add(20000);
                    list.Add(16000);
                }
                if ((sampleRate == 22050) && (channels == 1))
                {
                    list.Add(20008);
                    list.Add(16024);
                }
                if ((sampleRate == 22050) && (channels == 2))
                {
                    list.Add(32048);
                    list.Add(32024);
                    list.Add(22008);
                    list.Add(20008);
                }
                if ((sampleRate == 32000) && (channels == 1))
                {
                    list.Add(20000);
                }
                if ((sampleRate == 32000) && (channels == 2))
                {
                    list.Add(48000);
                    list.Add(40000);
                    list.Add(32000);
                    list.Add(24000);
                }
                if ((sampleRate == 44100) && (channels == 1))
                {
                    list.Add(48024);
                    list.Add(32048);
                    list.Add(32024);
                    list.Add(20008);
                }
                if ((sampleRate == 44100) && (channels == 2))
                {
                    list.Add(320032);
                    list.Add(320008);
                    list.Add(256032);
                    list.Add(256016);
                    list.Add(192040);
                    list.Add(192016);
                    list.Add(160040);
                    list.Add(160016);
                    list.Add(128040);
                    list.Add(128016);
                    list.Add(96040);
                    list.Add(96024);
                    list.Add(80024);
                    list.Add(64040);
                    list.Add(64024);
                    list.Add(48024);
                    list.Add(31984);
                    list.Add(31960);
                }
                if ((sampleRate == 48000) && (channels == 2))
                {
                    list.Add(192000);
                    list.Add(160032);
                    list.Add(160008);
                    list.Add(128016);
                    list.Add(96000);
                    list.Add(64032);
                    list.Add(64008);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Output container chosen for the encoder; it changes which audio bitrates
    /// getSupportedAudioBitrates offers.
    /// </summary>
    public enum OutputType
    {
        MP4 = 0,
        WMV = 1,
    }

    /// <summary>
    /// H.264 profile, passed as its integer value to the native setH264Profile during Start in
    /// capture mode.
    /// </summary>
    public enum H264Profile
    {
        Base = 0,
        Main = 1,
        High = 2,
    }
}
