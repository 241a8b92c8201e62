/*
 * Drives the native capture library. Callers choose devices, encoder and output settings; Start
 * then validates them, pushes them to native code in order, draws overlays and effects, and starts
 * preview or capture. The class tracks a Stopped, Paused or Running state for IsRunning and
 * IsPaused, updated by Start, Pause, Resume and Stop. It also keeps DES-encrypted values in a
 * per-user registry key, and through AddDemo it stamps a fixed text banner onto the video.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Alleza.VideoCapture
{
    public class VideoCapture
    {
        private string strLicenseKey;
        private string strSerialNumber;
        private bool designMode;

        // 加密对象
        private byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// Key and IV are the 8-byte values DES requires. Crypt and Decrypt both use this same
        /// pair, so a value written by one can be read back by the other only while these bytes
        /// stay unchanged.
        /// </summary>
        private byte[] iv = { 1, 2, 3, 4, 5, 6, 7, 8 };

        // 注册表子目录

        private string strRegistrySubKey = "App3355";

        public enum CaptureMode
        {
            Preview = 0,
            Capture = 1,
        }

        public enum State
        {
            Stopped = 0,
            Paused = 1,
            Running = 2,
        };

        public CaptureMode Mode { get; set; }

        /// <summary>
        /// Starts in preview mode, so Start records to a file only after Mode is set to Capture.
        /// </summary>
        public VideoCapture()
        {
            Mode = CaptureMode.Preview;
        }

        /// <summary>
        /// Passes the native initialize result straight back to the caller.
        /// </summary>
        public bool Initialize()
        {
            return VideoCaptureFoundation.initialize();
        }

        /// <summary>
        /// Returns true when the first command-line argument ends in a fixed host-process suffix.
        /// Otherwise the registry flag decides: a decrypted "1000" gives true and any other
        /// non-empty value gives false. An empty result falls back to false.
        /// </summary>
        private bool IsInVisualStudio
        {
            get
            {
                bool bTest = false;

                String[] strArray = System.Environment.GetCommandLineArgs();
                if(strArray != null && strArray.Length > 0 )
                {
                    string strFirst = strArray[0].ToUpper();
                    bTest=strFirst.EndsWith("VSHOST.EXE");
                }


                if (!bTest)
                {
                    String strRead = ReadRegistryHaveErrorBefore();
                    if(strRead != "")
                    {
                        if(strRead == "1000")
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return bTest;
            }
        }
  

        /// <summary>
        /// Encrypts the UTF-16 bytes of text with DES in its default CBC mode with PKCS7 padding,
        /// then returns Base64. For example, a 4-character string is 8 bytes; it gains a full
        /// padding block and yields 16 bytes of ciphertext.
        /// </summary>
        private String Crypt(String text)
        {
            SymmetricAlgorithm mCryptoService;
            mCryptoService = DES.Create();

            ICryptoTransform ict = mCryptoService.CreateEncryptor(key, iv);
            byte[] outputb = Encoding.Unicode.GetBytes(text);
            byte[] final = ict.TransformFinalBlock(outputb, 0, outputb.Length);
            return Convert.ToBase64String(final);
        }

        /// <summary>
        /// Reverses Crypt: Base64 decoding, then DES decryption with the same key and IV, then
        /// UTF-16 decoding. Malformed Base64 or bad padding throws; ReadRegistry catches that,
        /// ReadRegistryHaveErrorBefore does not.
        /// </summary>
        private String Decrypt(String text)
        {
            SymmetricAlgorithm mCryptoService;
            mCryptoService = DES.Create();

            ICryptoTransform ict = mCryptoService.CreateDecryptor(key, iv);
            byte[] inputb = Convert.FromBase64String(text);
            byte[] final = ict.TransformFinalBlock(inputb, 0, inputb.Length);
            return Encoding.Unicode.GetString(final);
        }

        /// <summary>
        /// Returns "" when the subkey is absent, the value is empty, or reading or decrypting
        /// throws. A missing driveID value makes GetValue return null, and the ToString call then
        /// throws into the catch.
        /// </summary>
        private String ReadRegistry()
        {
            RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegistrySubKey);
            if(rk == null)
            {
                return "";
            }
            try
            {
                String strTemp=  rk.GetValue("driveID").ToString();
                if(strTemp.Length > 0)
                {
                    return Decrypt(strTemp);
                }
                return "";
            }
            catch (Exception)
            {
            }
            return "";
        }


        /// <summary>
        /// Reads the yourkey value. Returns "" when the subkey is missing or the value equals the
        /// fixed marker text; otherwise returns the decrypted value. There is no catch here, so a
        /// missing value or undecryptable text raises an exception to IsInVisualStudio.
        /// </summary>
        private String ReadRegistryHaveErrorBefore()
        {
            RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegistrySubKey);
            if (rk == null)
            {
                return "";
            }
            String strTemp = rk.GetValue("yourkey").ToString();

            if (strTemp == "Intermediate")
            {
                return "";
            }
            return Decrypt(strTemp);
        }

        /// <summary>
        /// Creates or opens the subkey, clears driveID and stores the encrypted "1000" that
        /// IsInVisualStudio then reads as true.
        /// </summary>
        private void WriteRegistryForFailed()
        {
            RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strRegistrySubKey);
            rk.SetValue("driveID", "");
            rk.SetValue("yourkey", Crypt("1000"));
        }


        /// <summary>
        /// Scans every running process and returns true at the first one whose main window title
        /// contains a fixed text. Processes without a main window have an empty title and never
        /// match.
        /// </summary>
        private bool IsOpenVsStudio()
        {
            IntPtr hwndMainWindow;
            bool foundVisualStudio = false;

            foreach (Process proc in Process.GetProcesses())
            {
                if (proc.MainWindowTitle.Contains("Microsoft Visual Studio"))
                {
                    hwndMainWindow = proc.MainWindowHandle;
                    foundVisualStudio = true;
                    break;
                }
            }


            if (foundVisualStudio)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rejects names that contain any character from Path.GetInvalidPathChars, escaped into a
        /// regex character class.
        /// </summary>
        private bool IsValidFilename(string testName)
        {
            Regex containsABadCharacter = new Regex("[" + Regex.Escape(new string(Path.GetInvalidPathChars())) + "]");
            if (containsABadCharacter.IsMatch(testName))
            {
                return false;

            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Sets the shared text field to a fixed banner: Arial 20, yellow on red, fully opaque, at
        /// (0,100). It then adds the banner to the overlay list through _overlay directly, so
        /// VideoOverlay must have been accessed first; Start does this through VideoOverlay.Draw.
        /// </summary>
        public void AddDemo()
        {
            overlay.Text = ".Net Video Capture SDK,Order from alleza.com";
            overlay.FontName = "Arial";
            overlay.FontSize = 20;
            overlay.Position = new Point(0, 100);
            overlay.BackgroundColor = System.Drawing.Color.Red;
            overlay.ForegroundColor = System.Drawing.Color.Yellow;
            overlay.Opacity = 255;
            _overlay.AddOverlay(overlay);
        }

        /// <summary>
        /// Returns a negative code when a check fails, otherwise the native start result. The codes
        /// are: -1 no video device, -2 no selected resolution, -3 no audio device, -4 empty or
        /// invalid output path, -6 zero video bitrate, -7 zero audio bitrate. Preview mode checks
        /// only the first two.
        /// </summary>
        public int Start()
        {
            if (VideoDevice == null)
            {
                return -1;
            }
            if (VideoDevice.SelectedResolution == null)
            {
                return -2;
            }
            // Device and size are sent to native code before the capture-mode checks, so a later
            // negative return can leave them already set.
            VideoCaptureFoundation.setVideoDevice(VideoDevice.Name);
            VideoCaptureFoundation.setWidth(VideoDevice.SelectedResolution.Width);
            VideoCaptureFoundation.setHeight(VideoDevice.SelectedResolution.Height);

            
            if (Mode == CaptureMode.Capture)
            {
                if (AudioDevice == null)
                {
                    return -3;
                }
                if (String.IsNullOrEmpty(OutputFile))
                {
                    return -4;
                }
                // The profile is sent before the bitrate checks, so a -6 or -7 return can follow a
                // change to the native profile.
                VideoCaptureFoundation.setH264Profile(Encoder.H264Profile);
                if (Encoder.VideoBitrate == 0)
                {
                    return -6;
                }
                if (Encoder.AudioBitrate == 0)
                {
                    return -7;
                }
                // set media encoder property
                VideoCaptureFoundation.setVideoBitrate(Encoder.VideoBitrate);
                VideoCaptureFoundation.setAudioDevice(AudioDevice.Name);
                VideoCaptureFoundation.setAudioBitrate(Encoder.AudioBitrate);

                // The path check comes after the video bitrate, audio device and audio bitrate
                // have already been sent.
                if(!IsValidFilename(OutputFile))
                {
                    return -4;
                }
                VideoCaptureFoundation.setOutputFile(OutputFile);
            }

            VideoCaptureFoundation.setFrameRate(VideoDevice.FrameRate);
            VideoCaptureFoundation.setDisplayWindow(Window);

            // Overlays and effects are pushed before start. Draw here also creates the
            // VideoOverlay that AddDemo below relies on.
            VideoOverlay.Draw();
            VideoEffect.Apply();
            int state = VideoCaptureFoundation.start(Mode == CaptureMode.Capture);

            // AddDemo adds the banner and redraws, and the next line adds the same object again,
            // so after one Start the list holds it twice. Each add also clears and redraws the
            // native overlays.
            AddDemo();
            _overlay.AddOverlay(overlay);

            // Only a native result of 1 marks the state as Running; any other value leaves the
            // previous state in place.
            if (state == 1)
            {
                this._state = State.Running;
            }
            
            return state;
        }

        /// <summary>
        /// Forwards the file name and image-type integer unchanged to native code.
        /// </summary>
        public void Snapshot(String fileName, int iOutputImageType)
        {
            VideoCaptureFoundation.snapshot(fileName, iOutputImageType);
        }

        /// <summary>
        /// The tracked state changes after the native call whatever the current state is, and the
        /// same holds for Resume and Stop.
        /// </summary>
        public void Pause()
        {
            VideoCaptureFoundation.pause();
            this._state = State.Paused;
        }

        public void Resume()
        {
            VideoCaptureFoundation.resume();
            this._state = State.Running;
        }

        public void Stop()
        {
            VideoCaptureFoundation.stop();
            this._state = State.Stopped;
        }

        /// <summary>
        /// Releases native resources; it does not change the tracked state.
        /// </summary>
        public void Cleanup()
        {
            VideoCaptureFoundation.cleanup();
        }

        /// <summary>
        /// Created on first access and then reused, so settings made through Encoder persist across
        /// Start calls.
        /// </summary>
        public Encoder Encoder
        {
            get
            {
                if (_encoder == null)
                {
                    _encoder = new Encoder();
                }
                return _encoder;
            }
        }

        public VideoDevice VideoDevice { get; set; }
        public AudioDevice AudioDevice { get; set; }
        public string OutputFile { get; set; }
        /// <summary>
        /// Native window handle passed to setDisplayWindow during Start.
        /// </summary>
        public IntPtr Window { get; set; }

        public string SerialNumber
        {
            get
            {
                return strSerialNumber;
            }
            set
            {
                strSerialNumber = value;
            }
        }

        public string LicenseKey
        {
            get
            {
                return strLicenseKey;
            }
            set
            {
                strLicenseKey = value;
            }
        }
      
        public VideoEffect VideoEffect
        {
            get
            {
                if (_effect == null)
                {
                    _effect = new VideoEffect();
                }
                return _effect;
            }
        }

        /// <summary>
        /// Creating the overlay manager also sets its Parent, which ClearScreen needs in order to
        /// re-add the banner.
        /// </summary>
        public VideoOverlay VideoOverlay
        {
            get
            {
                if (_overlay == null)
                {
                    _overlay = new VideoOverlay();
                    _overlay.Parent = this;
                }
                return _overlay;
            }
        }

        public VideoDisplay VideoDisplay
        {
            get
            {
                if (_display == null)
                {
                    _display = new VideoDisplay();
                }
                return _display;
            }
        }

        public bool IsPaused
        {
            get
            {
                return _state == State.Paused;
            }
        }

        public bool IsRunning
        {
            get
            {
                return _state == State.Running;
            }
        }

        /// <summary>
        /// Asks native code for its version text in a 1024-character buffer; each read calls the
        /// library again.
        /// </summary>
        public string Version
        {
            get
            {
                StringBuilder versionText = new StringBuilder(1024); 
                VideoCaptureFoundation.version(versionText, versionText.Capacity);
                return versionText.ToString();
            }
        }

        private Encoder _encoder;
        private VideoOverlay _overlay;
        private VideoEffect _effect;
        private VideoDisplay _display;
        /// <summary>
        /// Starts as Stopped, so IsRunning and IsPaused are false until Start returns 1.
        /// </summary>
        private State _state = State.Stopped;

        /// <summary>
        /// A single TextOverlay, reused by every AddDemo call and shared with the overlay list.
        /// </summary>
        private TextOverlay overlay = new TextOverlay();
    }
}
