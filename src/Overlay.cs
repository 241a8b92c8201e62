/*
 * Shared position and 0–255 opacity of the text and image overlays drawn onto the video.
 */
using System.Drawing;

namespace Alleza.VideoCapture
{
    public abstract class Overlay
    {
        public Point Position { get; set; }
        public byte Opacity { get; set; }
    }
}
