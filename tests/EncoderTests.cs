/*
 * Checks that the offered audio bitrates depend on the output type, sample rate and channel count,
 * and that unsupported combinations give an empty list rather than an error.
 */
using System.Collections.Generic;
using Xunit;

namespace Alleza.VideoCapture.Tests
{
    public class EncoderTests
    {
        [Fact]
        public void SupportedAudioBitratesFollowTheOutputType()
        {
            Encoder encoder = new Encoder();
            Assert.Equal(new List<int> { 96000, 128000, 160000, 192000 }, encoder.getSupportedAudioBitrates(48000, 1));
            Assert.Empty(encoder.getSupportedAudioBitrates(22050, 2));
            Assert.Empty(encoder.getSupportedAudioBitrates(96000, 2));

            encoder.OutputType = OutputType.WMV;
            // Under WMV the list runs from highest to lowest.
            Assert.Equal(new List<int> { 20000, 16000 }, encoder.getSupportedAudioBitrates(16000, 2));
            Assert.Empty(encoder.getSupportedAudioBitrates(96000, 2));
        }
    }
}
