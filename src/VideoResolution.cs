/*
 * Width, height and frame-rate range of one video format. Name formats the size; for example, 1280
 * by 720 gives "1280x720".
 */
namespace Alleza.VideoCapture
{
    public class VideoResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int MinFrameRate { get; set; }
        public int MaxFrameRate { get; set; }

        public string Name
        {
            get
            {
                return Width + "x" + Height;
            }
        }
    }
}
