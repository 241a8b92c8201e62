/*
 * One video capture device with its reported resolutions. Start reads SelectedResolution for width
 * and height and FrameRate for the frame rate, so the caller sets both.
 */
using System.Collections.Generic;

namespace Alleza.VideoCapture
{
    public class VideoDevice : Device
    {
        private List<VideoResolution> _resolutions;

        public List<VideoResolution> VideoResolutions
        {
            get
            {
                if (_resolutions == null)
                {
                    _resolutions = new List<VideoResolution>();
                }
                return _resolutions;
            }
        }

        /// <summary>
        /// Must be set before Start, which otherwise returns -2.
        /// </summary>
        public VideoResolution SelectedResolution { get; set; }

        public int FrameRate { get; set; }
    }
}
