// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): brushes,
// colours and effects, and the capture devices, which are not rebuilt either: the device lists
// come from a setting and a started camera shows a test picture.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace System.Windows.Media
{
    public abstract class Brush : DependencyObject
    {
    }

    public sealed class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    public sealed class VideoBrush : Brush
    {
        internal CaptureSource Source { get; private set; }

        public void SetSource(CaptureSource source)
        {
            Source = source;
        }
    }

    public abstract class Transform : DependencyObject
    {
    }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
    }

    public enum CaptureState { Stopped, Started, Failed }

    public abstract class CaptureDevice
    {
        public string FriendlyName { get; internal set; }

        /// <summary>The device's place in its list, which sets its test picture.</summary>
        internal int Index { get; set; }
    }

    public sealed class VideoCaptureDevice : CaptureDevice
    {
    }

    public sealed class AudioCaptureDevice : CaptureDevice
    {
    }

    /// <summary>
    /// The devices are named by the settings SILVERLIGHT_VIDEO_DEVICES and SILVERLIGHT_AUDIO_DEVICES,
    /// separated by ';' (set but empty: none). Unset, there are two cameras and one microphone.
    /// </summary>
    public static class CaptureDeviceConfiguration
    {
        /// <summary>True once the user has granted access; here the user grants it when asked.</summary>
        public static bool AllowedDeviceAccess { get; private set; }

        public static bool RequestDeviceAccess()
        {
            AllowedDeviceAccess = true;
            return true;
        }

        public static ReadOnlyCollection<VideoCaptureDevice> GetAvailableVideoCaptureDevices()
        {
            return Devices<VideoCaptureDevice>("SILVERLIGHT_VIDEO_DEVICES", "Camera 1;Camera 2");
        }

        public static ReadOnlyCollection<AudioCaptureDevice> GetAvailableAudioCaptureDevices()
        {
            return Devices<AudioCaptureDevice>("SILVERLIGHT_AUDIO_DEVICES", "Microphone 1");
        }

        public static VideoCaptureDevice GetDefaultVideoCaptureDevice()
        {
            return GetAvailableVideoCaptureDevices().FirstOrDefault();
        }

        public static AudioCaptureDevice GetDefaultAudioCaptureDevice()
        {
            return GetAvailableAudioCaptureDevices().FirstOrDefault();
        }

        private static ReadOnlyCollection<T> Devices<T>(string setting, string unset) where T : CaptureDevice, new()
        {
            string names = Environment.GetEnvironmentVariable(setting) ?? unset;
            return names.Split(';', StringSplitOptions.RemoveEmptyEntries).Select((name, index) => new T { FriendlyName = name, Index = index }).ToList().AsReadOnly();
        }
    }

    public class CaptureSource
    {
        private VideoCaptureDevice videoCaptureDevice;
        private AudioCaptureDevice audioCaptureDevice;

        public CaptureState State { get; private set; }

        public VideoCaptureDevice VideoCaptureDevice
        {
            get { return videoCaptureDevice; }
            set { MustBeStopped(); videoCaptureDevice = value; }
        }

        public AudioCaptureDevice AudioCaptureDevice
        {
            get { return audioCaptureDevice; }
            set { MustBeStopped(); audioCaptureDevice = value; }
        }

        public void Start()
        {
            if (!CaptureDeviceConfiguration.AllowedDeviceAccess) throw new InvalidOperationException("Capture device access has not been granted.");
            if (videoCaptureDevice == null) throw new InvalidOperationException("The capture source has no video capture device.");
            State = CaptureState.Started;
        }

        public void Stop()
        {
            State = CaptureState.Stopped;
        }

        private void MustBeStopped()
        {
            if (State == CaptureState.Started) throw new InvalidOperationException("The capture source must be stopped to change its devices.");
        }

        /// <summary>
        /// The camera's test picture, as an ARGB pixel: red rises left to right, green top to
        /// bottom, and blue is set by the camera's index.
        /// </summary>
        internal int Frame(int x, int y, int width, int height)
        {
            int red = x * 255 / Math.Max(width - 1, 1);
            int green = y * 255 / Math.Max(height - 1, 1);
            int blue = videoCaptureDevice.Index * 100 % 256;
            return unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
        }
    }
}

namespace System.Windows.Media.Effects
{
    /// <summary>Effects are drawn by the renderer, which runs their pixel shaders; it is not rebuilt.</summary>
    public abstract class Effect : DependencyObject
    {
    }

    public abstract class ShaderEffect : Effect
    {
    }
}
