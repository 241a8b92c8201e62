/*
 * Keeps brightness, contrast, hue, grayscale, inversion and rotation values, and pushes each one
 * to native code as soon as it is set. Apply resends all six values, and VideoCapture.Start calls
 * it, so values set before Start are sent again then.
 */
using System.Drawing;

namespace Alleza.VideoCapture
{
    public class VideoEffect
    {
        private int _brightness;
        private int _contrast;
        private int _hue;
        /// <summary>
        /// Through this class it is only ever -127 (grayscale) or 0; no other saturation level can
        /// be set.
        /// </summary>
        private int _saturation;
        private bool _invert;
        private RotateFlipType _rotateType;

        public int Brightness
        {
            get
            {
                return _brightness;
            }
            set
            {
                _brightness = value;
                VideoCaptureFoundation.setBrightness(_brightness);
            }
        }

        public int Contrast
        {
            get
            {
                return _contrast;
            }
            set
            {
                _contrast = value;
                VideoCaptureFoundation.setContrast(_contrast);
            }
        }

        public int Hue
        {
            get
            {
                return _hue;
            }
            set
            {
                _hue = value;
                VideoCaptureFoundation.setHue(_hue);
            }
        }

        /// <summary>
        /// Grayscale on maps to saturation -127 and off maps to 0; the getter reports true only for
        /// exactly -127.
        /// </summary>
        public bool Grayscale
        {
            get
            {
                return _saturation == -127;
            }
            set
            {
                if (value)
                {
                    _saturation = -127;
                }
                else
                {
                    _saturation = 0;
                }
                VideoCaptureFoundation.setSaturation(_saturation);
            }
        }

        public bool InvertColors
        {
            get
            {
                return _invert;
            }
            set
            {
                _invert = value;
                VideoCaptureFoundation.setInvert(_invert);
            }
        }

        /// <summary>
        /// The RotateFlipType value is sent as a uint; for example, Rotate90FlipNone is 1.
        /// </summary>
        public RotateFlipType Rotate
        {
            get
            {
                return _rotateType;
            }
            set
            {
                _rotateType = value;
                VideoCaptureFoundation.setRotate((uint)_rotateType);
            }
        }

        /// <summary>
        /// Sends every stored value in a fixed order, even if unchanged. A fresh instance sends
        /// zeros, no grayscale, no inversion and RotateNoneFlipNone.
        /// </summary>
        public void Apply()
        {
            VideoCaptureFoundation.setBrightness(_brightness);
            VideoCaptureFoundation.setContrast(_contrast);
            VideoCaptureFoundation.setHue(_hue);
            VideoCaptureFoundation.setSaturation(_saturation);
            VideoCaptureFoundation.setInvert(_invert);
            VideoCaptureFoundation.setRotate((uint)_rotateType);
        }
    }

    /// <summary>
    /// Pan direction, passed to the native pan call as its integer value.
    /// </summary>
    public enum PanType
    {
        PanLeft = 0,
        PanTop = 1,
        PanRight = 2,
        PanBottom = 3,
    }

    public enum ZoomType
    {
        ZoomIn=0,
        ZoomOut=1,
    }
}
