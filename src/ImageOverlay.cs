/*
 * Overlay that draws an image file; VideoOverlay.Draw passes its path to the native
 * addImageOverlay.
 */
namespace Alleza.VideoCapture
{
    public class ImageOverlay : Overlay
    {
        public string FileName { get; set; }
    }
}
