/*
 * Common base for audio and video devices, holding the device name that is passed to the native
 * layer.
 */
namespace Alleza.VideoCapture
{
    public abstract class Device
    {
        public string Name { get; set; }
    }
}
