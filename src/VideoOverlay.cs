/*
 * Keeps the list of text and image overlays and redraws them through the native library. Each add
 * appends to the list and calls Draw, which clears the native overlays and re-adds every entry in
 * list order. ClearScreen empties both the native overlays and the list, then calls the parent
 * VideoCapture to add the banner again.
 */
using System.Collections.Generic;

namespace Alleza.VideoCapture
{
    public class VideoOverlay
    {
        private List<Overlay> _overlays;

        /// <summary>
        /// Set by VideoCapture.VideoOverlay; ClearScreen dereferences it, so an instance created
        /// without a Parent fails there.
        /// </summary>
        public VideoCapture Parent { get; set; }

        /// <summary>
        /// Either overload creates the list lazily and redraws everything, so adding n overlays
        /// triggers n full redraws.
        /// </summary>
        public void AddOverlay(TextOverlay overlay)
        {
            if (_overlays == null)
            {
                _overlays = new List<Overlay>();
            }
            _overlays.Add(overlay);
            Draw();
        }

        public void AddOverlay(ImageOverlay overlay)
        {
            if (_overlays == null)
            {
                _overlays = new List<Overlay>();
            }
            _overlays.Add(overlay);
            Draw();
        }

        /// <summary>
        /// Because Parent.AddDemo re-adds the banner, the list is not left empty after this call.
        /// </summary>
        public void ClearScreen()
        {
            VideoCaptureFoundation.clearScreen();

            if (_overlays != null)
            {
                _overlays.Clear();
            }
            Parent.AddDemo();
        }

        /// <summary>
        /// If no overlay was ever added, this does nothing, not even clearing the screen. Otherwise
        /// it clears the screen, then redraws in insertion order.
        /// </summary>
        public void Draw()
        {
            if (_overlays != null)
            {
                VideoCaptureFoundation.clearScreen();
                
                foreach (Overlay overlay in _overlays)
                {
                    // Uses an exact type comparison: anything that is not exactly TextOverlay is
                    // cast to ImageOverlay. The add overloads accept only these two types.
                    if (overlay.GetType() == typeof(TextOverlay))
                    {
                        TextOverlay textOverlay = (TextOverlay)overlay;
                        // Colors are packed as ARGB, e.g. yellow is 0xFFFFFF00. The opacity and
                        // the bold, italic and underline flags come from the TextOverlay.
                        VideoCaptureFoundation.addTextOverlay(textOverlay.Text, textOverlay.Position.X, textOverlay.Position.Y,
                            textOverlay.FontName, textOverlay.FontSize, (uint)textOverlay.ForegroundColor.ToArgb(), (uint)textOverlay.BackgroundColor.ToArgb(),
                            textOverlay.Opacity,
                            textOverlay.lsBold(), textOverlay.lsItalic(), textOverlay.lsUnderline());
                    }
                    else
                    {
                        ImageOverlay imageOverlay = (ImageOverlay)overlay;
                        VideoCaptureFoundation.addImageOverlay(imageOverlay.FileName, imageOverlay.Position.X, imageOverlay.Position.Y, imageOverlay.Opacity);
                    }
                }
            }

        }

        /// <summary>
        /// Empties the list without clearing the native overlays, unlike ClearScreen.
        /// </summary>
        private void removeOverlays()
        {
            if (_overlays != null)
            {
                _overlays.Clear();
            }

        }
    }
}
