/*
 * Stand-in for the native capture library "Alleza.VideoCapture.Foundation.dll"; it is not the real one.
 * There is no camera, microphone, encoder or renderer behind it: it reports two cameras and one
 * microphone, keeps the settings it is given and prints every call as one line on standard output.
 * While capturing, the output file gets the settings held at start, as text standing for the encoded
 * video, and then the line of every later call until stop.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct
{
    int audio;
    int video;
} DeviceCount;

typedef struct
{
    int sampleRate;
    int channels;
} AudioInfo;

typedef struct
{
    int width;
    int height;
    int minFrameRate;
    int maxFrameRate;
} VideoInfo;

typedef struct
{
    char name[512];
    int videoInfoCount;
    VideoInfo videoInfos[32];
    int audioInfoCount;
    AudioInfo audioInfos[16];
} DeviceInfo;

static const DeviceInfo cameras[] =
{
    { "Stand-in Camera 1", 2, { { 640, 480, 5, 30 }, { 1280, 720, 5, 30 } }, 0, { { 0, 0 } } },
    { "Stand-in Camera 2", 3, { { 320, 240, 1, 60 }, { 640, 480, 1, 30 }, { 1920, 1080, 1, 15 } }, 0, { { 0, 0 } } },
};

static const DeviceInfo microphones[] =
{
    { "Stand-in Microphone", 0, { { 0, 0, 0, 0 } }, 2, { { 44100, 2 }, { 48000, 2 } } },
};

static char videoDevice[512];
static char audioDevice[512];
static char outputFile[4096];
static int width;
static int height;
static int frameRate;
static int h264Profile;
static int videoBitrate;
static int audioBitrate;
static uintptr_t displayWindow;
static int brightness;
static int contrast;
static int hue;
static int saturation;
static int invert;
static unsigned int rotate;
static FILE *recording;

static const char *text(const char *value)
{
    return value != NULL ? value : "";
}

static void say(const char *format, ...)
{
    char line[8192];
    va_list args;
    va_start(args, format);
    vsnprintf(line, sizeof line, format, args);
    va_end(args);
    printf("%s\n", line);
    fflush(stdout);
    if (recording != NULL)
    {
        fprintf(recording, "%s\n", line);
        fflush(recording);
    }
}

static void closeRecording(void)
{
    if (recording != NULL)
    {
        fclose(recording);
        recording = NULL;
    }
}

static int deviceInfo(const DeviceInfo *devices, int count, int index, DeviceInfo *device)
{
    if (index < 0 || index >= count)
    {
        return 0;
    }
    memcpy(device, &devices[index], sizeof *device);
    return 1;
}

int initialize(void)
{
    say("initialize");
    return 1;
}

int deviceCount(DeviceCount *counts)
{
    say("deviceCount");
    counts->audio = sizeof microphones / sizeof microphones[0];
    counts->video = sizeof cameras / sizeof cameras[0];
    return 1;
}

int audioDeviceInfo(int index, DeviceInfo *device)
{
    say("audioDeviceInfo index=%d", index);
    return deviceInfo(microphones, sizeof microphones / sizeof microphones[0], index, device);
}

int videoDeviceInfo(int index, DeviceInfo *device)
{
    say("videoDeviceInfo index=%d", index);
    return deviceInfo(cameras, sizeof cameras / sizeof cameras[0], index, device);
}

void setAudioDevice(const char *deviceName)
{
    say("setAudioDevice deviceName=\"%s\"", text(deviceName));
    snprintf(audioDevice, sizeof audioDevice, "%s", text(deviceName));
}

void setVideoDevice(const char *deviceName)
{
    say("setVideoDevice deviceName=\"%s\"", text(deviceName));
    snprintf(videoDevice, sizeof videoDevice, "%s", text(deviceName));
}

void setOutputFile(const char *fileName)
{
    say("setOutputFile fileName=\"%s\"", text(fileName));
    snprintf(outputFile, sizeof outputFile, "%s", text(fileName));
}

void snapshot(const char *fileName, int type)
{
    say("snapshot fileName=\"%s\" type=%d", text(fileName), type);
    FILE *image = fopen(text(fileName), "w");
    if (image != NULL)
    {
        fprintf(image, "width=%d height=%d type=%d\n", width, height, type);
        fclose(image);
    }
}

void setDisplayWindow(void *window)
{
    displayWindow = (uintptr_t)window;
    say("setDisplayWindow window=0x%lx", (unsigned long)displayWindow);
}

void fullScreen(void)
{
    say("fullScreen");
}

void zoom(int type)
{
    say("zoom type=%d", type);
}

void pan(int type)
{
    say("pan type=%d", type);
}

void setWidth(int value)
{
    width = value;
    say("setWidth width=%d", value);
}

void setHeight(int value)
{
    height = value;
    say("setHeight height=%d", value);
}

void setFrameRate(int rate)
{
    frameRate = rate;
    say("setFrameRate rate=%d", rate);
}

void setVideoBitrate(int rate)
{
    videoBitrate = rate;
    say("setVideoBitrate rate=%d", rate);
}

void setH264Profile(int profile)
{
    h264Profile = profile;
    say("setH264Profile profile=%d", profile);
}

void setAudioBitrate(int rate)
{
    audioBitrate = rate;
    say("setAudioBitrate rate=%d", rate);
}

void addTextOverlay(const char *overlayText, int x, int y, const char *font, int size, unsigned int foreColor,
                    unsigned int backColor, unsigned char opacity, int bold, int italic, int underline)
{
    say("addTextOverlay text=\"%s\" x=%d y=%d font=\"%s\" size=%d foreColor=%08X backColor=%08X opacity=%u bold=%d italic=%d underline=%d",
        text(overlayText), x, y, text(font), size, foreColor, backColor, opacity, bold, italic, underline);
}

void addImageOverlay(const char *path, int x, int y, unsigned char opacity)
{
    say("addImageOverlay path=\"%s\" x=%d y=%d opacity=%u", text(path), x, y, opacity);
}

void clearScreen(void)
{
    say("clearScreen");
}

void setBrightness(int value)
{
    brightness = value;
    say("setBrightness value=%d", value);
}

void setContrast(int value)
{
    contrast = value;
    say("setContrast value=%d", value);
}

void setHue(int value)
{
    hue = value;
    say("setHue value=%d", value);
}

void setSaturation(int value)
{
    saturation = value;
    say("setSaturation value=%d", value);
}

void setInvert(int value)
{
    invert = value;
    say("setInvert invert=%d", value);
}

void setRotate(unsigned int rotateType)
{
    rotate = rotateType;
    say("setRotate rotateType=%u", rotateType);
}

int start(int capture)
{
    say("start capture=%d", capture);
    if (!capture)
    {
        return 1;
    }
    closeRecording();
    recording = fopen(outputFile, "w");
    if (recording == NULL)
    {
        return 0;
    }
    fprintf(recording, "videoDevice=\"%s\" audioDevice=\"%s\" width=%d height=%d frameRate=%d h264Profile=%d videoBitrate=%d "
            "audioBitrate=%d outputFile=\"%s\" window=0x%lx brightness=%d contrast=%d hue=%d saturation=%d invert=%d rotate=%u\n",
            videoDevice, audioDevice, width, height, frameRate, h264Profile, videoBitrate, audioBitrate, outputFile,
            (unsigned long)displayWindow, brightness, contrast, hue, saturation, invert, rotate);
    fflush(recording);
    return 1;
}

void pause(void)
{
    say("pause");
}

void resume(void)
{
    say("resume");
}

int stop(void)
{
    say("stop");
    closeRecording();
    return 1;
}

int version(char *buffer, int length)
{
    say("version length=%d", length);
    if (length > 0)
    {
        snprintf(buffer, (size_t)length, "%s", "Alleza.VideoCapture.Foundation stand-in 1.0");
    }
    return 1;
}

void cleanup(void)
{
    say("cleanup");
    closeRecording();
}
