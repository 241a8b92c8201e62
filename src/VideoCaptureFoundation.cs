/*
 * Declares the P/Invoke entry points of the native capture library, all using the cdecl calling
 * convention, plus the structs the library fills in. VideoCapture.Start calls them in a set order:
 * device, size, encoder and output options, then the display window, overlays and effects, and
 * finally start. Devices.Refresh uses the count and info calls, and VideoEffect, VideoOverlay and
 * VideoDisplay each forward to their own group of calls. State such as the selected devices and
 * overlays lives in the native library, not in these declarations.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Alleza.VideoCapture
{
    public class VideoCaptureFoundation
    {
        /// <summary>
        /// Library file name; the runtime resolves it through its normal DLL search when an entry
        /// point is first called.
        /// </summary>
        private const string Dll = "Alleza.VideoCapture.Foundation.dll";
        /// <summary>
        /// Filled by deviceCount. audio and video give the number of indexes that audioDeviceInfo
        /// and videoDeviceInfo accept, counting from 0.
        /// </summary>
        public struct DeviceCount
        {
            public int audio;
            public int video;
        };

        public struct AudioInfo
        {
            public int sampleRate;
            public int channels;
        }

        public struct VideoInfo
        {
            public int width;
            public int height;
            public int minFrameRate;
            public int maxFrameRate;
        }

        /// <summary>
        /// Marshalled by value with fixed sizes: name is an inline 512-character buffer, and the
        /// arrays always hold 32 video and 16 audio entries. The count fields say how many entries
        /// are filled, and the native layout must match these sizes.
        /// </summary>
        public struct DeviceInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string name;

            public int videoInfoCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32,
                 ArraySubType = UnmanagedType.Struct)]
            public VideoInfo[] videoInfos;

            public int audioInfoCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16,
                 ArraySubType = UnmanagedType.Struct)]
            public AudioInfo[] audioInfos;
        }
        
        /// <summary>
        /// VideoCapture.Initialize returns this value; a Boolean return is marshalled as a 4-byte
        /// Win32 BOOL by default.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean initialize();
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean deviceCount(ref DeviceCount counts);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean audioDeviceInfo(int index, ref DeviceInfo device);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean videoDeviceInfo(int index, ref DeviceInfo device);
        /// <summary>
        /// Device names are the ones read from DeviceInfo.name. Strings use the default ANSI
        /// marshalling because no CharSet is given.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setAudioDevice(string deviceName);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setVideoDevice(string deviceName);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOutputFile(string fileName);

        /// <summary>
        /// The image-type integer arrives unchanged from VideoCapture.Snapshot.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void snapshot(string fileName, int iOutputImageType);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setDisplayWindow(IntPtr window);
        
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void fullScreen();


        /// <summary>
        /// ZoomType and PanType are passed as their underlying int values.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void zoom(ZoomType type);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void pan(PanType type);


        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setWidth(int width);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setHeight(int height);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setFrameRate(int rate);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setVideoBitrate(int rate);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setH264Profile(H264Profile profile);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setAudioBitrate(int rate);


        /// <summary>
        /// Colors arrive as ARGB packed into a uint; for example, Color.Red becomes 0xFFFF0000.
        /// Opacity is 0–255.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void addTextOverlay(String text, int x, int y,String font, int size, uint foreColor, uint backColor, byte opacity, Boolean bold, Boolean italic, Boolean underline);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void addImageOverlay(String path,  int x, int y, byte opacity);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void clearScreen();

        /// <summary>
        /// VideoEffect's property setters call these effect setters, and VideoEffect.Apply calls
        /// them all again before start.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setBrightness(int val);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setContrast(int val);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setHue(int val);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setSaturation(int val);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setInvert(Boolean invert);
        /// <summary>
        /// Receives a RotateFlipType value cast to uint.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setRotate(uint rotateType);

        /// <summary>
        /// True records to the output file, false previews only. The result is returned by
        /// VideoCapture.Start, which treats 1 as running.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern int start(Boolean capture);
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void pause();
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void resume();
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean stop();
        /// <summary>
        /// Writes text into buffer, up to length characters; VideoCapture.Version passes a
        /// StringBuilder with a capacity of 1024.
        /// </summary>
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean version(StringBuilder buffer, int length);

         [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void cleanup();
        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lastError();

    }
}
