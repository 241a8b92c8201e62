/*
 * Describes one audio capture device and the sample-rate and channel pairs it reports. The rates
 * list is created on first access, so callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace Alleza.VideoCapture
{
    public class AudioDevice : Device
    {
        private List<AudioSamplingRate> _sampleRates;

        public List<AudioSamplingRate> AudioSamplingRates
        {
            get
            {
                if (_sampleRates == null)
                {
                    _sampleRates = new List<AudioSamplingRate>();
                }
                return _sampleRates;
            }
        }
    }

    public class AudioSamplingRate
    {
        public int SampleRate { get; set; }
        public int Channels { get; set; }

        public string Name
        {
            get
            {
                // Example: Channels 2 and SampleRate 44100 give "2 channel, 44100 Hz".
                return Channels + " channel, " + SampleRate + " Hz";
            }
        }
    }
}
