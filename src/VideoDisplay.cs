/*
 * Forwards zoom, pan and full-screen requests straight to the native library and keeps no state of
 * its own.
 */
namespace Alleza.VideoCapture
{
    public class VideoDisplay
    {
        public void Zoom(ZoomType type)
        {
            VideoCaptureFoundation.zoom(type);
        }

        public void Pan(PanType type)
        {
            VideoCaptureFoundation.pan(type);
        }

        public void FullScreen()
        {
            VideoCaptureFoundation.fullScreen();
        }
    }
}
