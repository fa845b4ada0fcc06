/*
 * Shows a live camera picture and lets the page change cameras, take snapshots and filter the
 * picture. The constructor fills a Rectangle with a VideoBrush fed by one CaptureSource and makes
 * it the control's content, and the device, start, stop and snapshot methods all share that
 * source. SetVideoDevice leaves capture stopped, so Start must follow to show the new camera. Each
 * effect method builds a shader effect and passes it to ApplyEffect, which stores it and switches
 * UseEffect on so the rectangle shows it. Turning UseEffect off later hides the effect without
 * discarding it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ShaderEffectLibrary;
using SkiaSharp;

namespace Alleza.Silverlight.VideoCapture
{
    /// <summary>
    /// Previews a camera through a VideoBrush on a rectangle, lists the capture devices, saves
    /// JPEG snapshots and puts one pixel-shader effect at a time on the preview.
    /// </summary>
    public class VideoCaptureControl : UserControl
    {
        /// <summary>
        /// One source serves the whole life of the control: its devices change but it is never
        /// replaced, so the brush stays wired to it.
        /// </summary>
        private CaptureSource captureSource;
        private Rectangle videoRectangle;
        /// <summary>
        /// The most recently built effect, kept while UseEffect is false so that switching back on
        /// restores it with the same settings.
        /// </summary>
        private Effect effect;
        private bool useEffect;

        public VideoCaptureControl()
        {
            captureSource = new CaptureSource();
            // The first device of each list, or null when a list is empty; Start checks for a null
            // camera.
            captureSource.VideoCaptureDevice = CaptureDeviceConfiguration.GetDefaultVideoCaptureDevice();
            // The microphone is set on the source, but nothing in this control plays or records
            // audio.
            captureSource.AudioCaptureDevice = CaptureDeviceConfiguration.GetDefaultAudioCaptureDevice();
            VideoBrush videoBrush = new VideoBrush();
            // The brush shows this source's frames, so starting and stopping the source starts and
            // stops the preview.
            videoBrush.SetSource(captureSource);
            videoRectangle = new Rectangle();
            videoRectangle.Fill = videoBrush;
            // The rectangle is the only content, so the effect and the snapshot both act on what
            // it shows.
            Content = videoRectangle;
        }

        // Devices are counted and named in list order, so an index here is a combo index on the page.
        public int GetVideoDeviceCount()
        {
            // Each call queries the list afresh, so the count and the names reflect the devices at
            // the time of the call.
            return CaptureDeviceConfiguration.GetAvailableVideoCaptureDevices().Count;
        }

        public string GetVideoDeviceName(int index)
        {
            // An index outside 0 to count minus one throws from the collection indexer.
            return CaptureDeviceConfiguration.GetAvailableVideoCaptureDevices()[index].FriendlyName;
        }

        public int GetAudioDeviceCount()
        {
            return CaptureDeviceConfiguration.GetAvailableAudioCaptureDevices().Count;
        }

        public string GetAudioDeviceName(int index)
        {
            return CaptureDeviceConfiguration.GetAvailableAudioCaptureDevices()[index].FriendlyName;
        }

        /// <summary>Stops the capture, since a started source keeps its devices, and takes the camera at index.</summary>
        public void SetVideoDevice(int index)
        {
            // After the switch the preview stays stopped until Start is called again; an
            // out-of-range index throws after the stop, leaving capture stopped with the old
            // camera.
            captureSource.Stop();
            captureSource.VideoCaptureDevice = CaptureDeviceConfiguration.GetAvailableVideoCaptureDevices()[index];
        }

        /// <summary>Starts the capture once the user grants device access. With no camera it does nothing.</summary>
        public void Start()
        {
            // With no camera the source's Start would throw, so the method returns first.
            if (captureSource.VideoCaptureDevice == null) return;
            // The || short-circuits, so access is requested only when it is not already granted;
            // if the request is refused, capture is not started and no error is raised.
            if (CaptureDeviceConfiguration.AllowedDeviceAccess || CaptureDeviceConfiguration.RequestDeviceAccess())
            {
                captureSource.Start();
            }
        }

        public void Stop()
        {
            // Stopping keeps the selected devices, so a later Start resumes the same camera.
            captureSource.Stop();
        }

        /// <summary>Writes the control's current picture into the stream as a JPEG; the caller closes the stream.</summary>
        public void Snapshot(Stream stream)
        {
            // Rendering the control itself with no transform gives a bitmap at the control's size.
            WriteableBitmap bitmap = new WriteableBitmap(this, null);
            // Silverlight has no JPEG encoder: the ARGB pixels are little-endian BGRA bytes for SkiaSharp.
            SKImageInfo info = new SKImageInfo(bitmap.PixelWidth, bitmap.PixelHeight, SKColorType.Bgra8888, SKAlphaType.Premul);
            // FromPixelCopy copies the pixels, so the bitmap is not needed afterwards, and JPEG
            // quality is 90 out of 100.
            SKImage.FromPixelCopy(info, MemoryMarshal.AsBytes(bitmap.Pixels.AsSpan())).Encode(SKEncodedImageFormat.Jpeg, 90).SaveTo(stream);
        }

        /// <summary>Whether the last effect is shown on the preview; each effect method sets it.</summary>
        public bool UseEffect
        {
            get { return useEffect; }
            set
            {
                useEffect = value;
                // null clears the rectangle's effect while the field keeps it; setting true before
                // any effect method has run also leaves the rectangle without an effect, since the
                // field is still null.
                videoRectangle.Effect = value ? effect : null;
            }
        }

        private void ApplyEffect(Effect newEffect)
        {
            // The new effect replaces the previous one, so effects never stack.
            effect = newEffect;
            // Going through the property rather than the field is what puts the effect on the
            // rectangle, and it also switches effects on again after UseEffect was set false.
            UseEffect = true;
        }

        public void InvertEffect()
        {
            // Each method from here down builds a new effect instance per call and copies its
            // arguments onto the like-named properties; no argument is checked here.
            ApplyEffect(new InvertColorEffect());
        }

        public void BandedSwirlEffect(Point center, double spiralStrength, double distanceThreshold, double aspectRatio)
        {
            ApplyEffect(new BandedSwirlEffect { Center = center, SpiralStrength = spiralStrength, DistanceThreshold = distanceThreshold, AspectRatio = aspectRatio });
        }

        public void BloomEffect(double bloomIntensity, double baseIntensity, double bloomSaturation, double baseSaturation)
        {
            ApplyEffect(new BloomEffect { BloomIntensity = bloomIntensity, BaseIntensity = baseIntensity, BloomSaturation = bloomSaturation, BaseSaturation = baseSaturation });
        }

        public void BrightnessEffect(double brightness)
        {
            ApplyEffect(new BrightnessEffect { Brightness = brightness });
        }

        public void ColorKeyAlphaEffect(Color colorKey, double tolerance)
        {
            ApplyEffect(new ColorKeyAlphaEffect { ColorKey = colorKey, Tolerance = tolerance });
        }

        public void ColorToneEffect(Color lightColor, Color darkColor, double desaturation, double toned)
        {
            ApplyEffect(new ColorToneEffect { LightColor = lightColor, DarkColor = darkColor, Desaturation = desaturation, Toned = toned });
        }

        public void ContrastEffect(double brightness, double contrast)
        {
            ApplyEffect(new ContrastEffect { Brightness = brightness, Contrast = contrast });
        }

        public void DirectionalBlurEffect(double angle, double blurAmount)
        {
            ApplyEffect(new DirectionalBlurEffect { Angle = angle, BlurAmount = blurAmount });
        }

        public void EmbossedEffect(double amount, double width)
        {
            ApplyEffect(new EmbossedEffect { Amount = amount, Width = width });
        }

        public void GloomEffect(double gloomIntensity, double baseIntensity, double gloomSaturation, double baseSaturation)
        {
            ApplyEffect(new GloomEffect { GloomIntensity = gloomIntensity, BaseIntensity = baseIntensity, GloomSaturation = gloomSaturation, BaseSaturation = baseSaturation });
        }

        public void GrowablePoissonDiskEffect(Size inputSize, double diskRadius)
        {
            // InputSize is passed in by the caller rather than taken from the control's size.
            ApplyEffect(new GrowablePoissonDiskEffect { InputSize = inputSize, DiskRadius = diskRadius });
        }

        public void MagnifyEffect(Point center, double radius, double magnification, double aspectRatio)
        {
            ApplyEffect(new MagnifyEffect { Center = center, Radius = radius, Magnification = magnification, AspectRatio = aspectRatio });
        }

        public void MonochromeEffect(Color filterColor)
        {
            ApplyEffect(new MonochromeEffect { FilterColor = filterColor });
        }

        public void PinchEffect(Point center, double radius, double amount, double aspectRatio)
        {
            ApplyEffect(new PinchEffect { Center = center, Radius = radius, Amount = amount, AspectRatio = aspectRatio });
        }

        public void RippleEffect(Point center, double amplitude, double frequency, double phase, double aspectRatio)
        {
            ApplyEffect(new RippleEffect { Center = center, Amplitude = amplitude, Frequency = frequency, Phase = phase, AspectRatio = aspectRatio });
        }

        public void SharpenEffect(Size inputSize, double amount)
        {
            ApplyEffect(new SharpenEffect { InputSize = inputSize, Amount = amount });
        }

        public void SmoothMagnifyEffect(Point center, double innerRadius, double outerRadius, double magnification, double aspectRatio)
        {
            ApplyEffect(new SmoothMagnifyEffect { Center = center, InnerRadius = innerRadius, OuterRadius = outerRadius, Magnification = magnification, AspectRatio = aspectRatio });
        }

        public void SwirlEffect(Point center, double spiralStrength, double aspectRatio)
        {
            ApplyEffect(new SwirlEffect { Center = center, SpiralStrength = spiralStrength, AspectRatio = aspectRatio });
        }

        public void ToneMappingEffect(Point vignetteCenter, Color fogColor, double exposure, double defog, double gamma, double vignetteRadius, double vignetteAmount, double blueShift)
        {
            ApplyEffect(new ToneMappingEffect { VignetteCenter = vignetteCenter, FogColor = fogColor, Exposure = exposure, Defog = defog, Gamma = gamma, VignetteRadius = vignetteRadius, VignetteAmount = vignetteAmount, BlueShift = blueShift });
        }

        public void ToonShaderEffect(double levels)
        {
            ApplyEffect(new ToonShaderEffect { Levels = levels });
        }

        public void ZoomBlurEffect(Point center, double blurAmount)
        {
            ApplyEffect(new ZoomBlurEffect { Center = center, BlurAmount = blurAmount });
        }

        /// <summary>
        /// The ImageBrush given here, and to the other methods that take one, is set as the
        /// effect's Input2 as it is.
        /// </summary>
        public void OldMovieEffect(ImageBrush input2, Point center, Point target, double scratchAmount, double noiseAmount, double frame)
        {
            ApplyEffect(new OldMovieEffect { Input2 = input2, Center = center, Target = target, ScratchAmount = scratchAmount, NoiseAmount = noiseAmount, Frame = frame });
        }

        public void Transition_PixelateInEffect(ImageBrush input2, double progress)
        {
            // The method's name does not match the effect type it builds,
            // PixelateInTransitionEffect.
            ApplyEffect(new PixelateInTransitionEffect { Input2 = input2, Progress = progress });
        }

        public void PaperFoldEffect(double foldAmount)
        {
            ApplyEffect(new PaperFoldEffect { FoldAmount = foldAmount });
        }

        public void ParametricEdgeDetectionEffect(Point textureSize, double threshold, double k00, double k01, double k02)
        {
            // TextureSize is a Point here, as in TransparentAlternatingPixelsMultipliedEffect,
            // while the InputSize methods above take a Size.
            ApplyEffect(new ParametricEdgeDetectionEffect { TextureSize = textureSize, Threshold = threshold, K00 = k00, K01 = k01, K02 = k02 });
        }

        public void PivotEffect(double progress, double edgeOffset)
        {
            ApplyEffect(new PivotEffect { Progress = progress, EdgeOffset = edgeOffset });
        }

        public void SketchPencilStrokeEffect(double brushSize)
        {
            ApplyEffect(new SketchPencilStrokeEffect { BrushSize = brushSize });
        }

        public void SketchGraniteEffect(double brushSize)
        {
            ApplyEffect(new SketchGraniteEffect { BrushSize = brushSize });
        }

        public void SplinterEffect(double radius, double amount, double progress)
        {
            ApplyEffect(new SplinterEffect { Radius = radius, Amount = amount, Progress = progress });
        }

        public void TilerEffect(double verticalTileCount, double horizontalTileCount, double horizontalOffset, double verticalOffset)
        {
            ApplyEffect(new TilerEffect { VerticalTileCount = verticalTileCount, HorizontalTileCount = horizontalTileCount, HorizontalOffset = horizontalOffset, VerticalOffset = verticalOffset });
        }

        public void TransparentAlternatingPixelsMultipliedEffect(Point textureSize)
        {
            ApplyEffect(new TransparentAlternatingPixelsMultipliedEffect { TextureSize = textureSize });
        }

        public void WaveWarperEffect(double time, double waveSize)
        {
            ApplyEffect(new WaveWarperEffect { Time = time, WaveSize = waveSize });
        }

        public void GlassTilesEffect(Color groutColor, double tiles, double bevelWidth, double offset)
        {
            ApplyEffect(new GlassTilesEffect { GroutColor = groutColor, Tiles = tiles, BevelWidth = bevelWidth, Offset = offset });
        }

        /// <summary>
        /// Width and Height are set on the effect, not on the control.
        /// </summary>
        public void FrostyOutlineEffect(double width, double height)
        {
            ApplyEffect(new FrostyOutlineEffect { Width = width, Height = height });
        }

        public void ApplyTextureMapEffect(ImageBrush input2, double horizontalSize, double verticalSize, double horizontalOffset, double verticalOffset, double strength)
        {
            ApplyEffect(new ApplyTextureMapEffect { Input2 = input2, HorizontalSize = horizontalSize, VerticalSize = verticalSize, HorizontalOffset = horizontalOffset, VerticalOffset = verticalOffset, Strength = strength });
        }

        public void BandsEffect(double bandDensity, double bandIntensity)
        {
            ApplyEffect(new BandsEffect { BandDensity = bandDensity, BandIntensity = bandIntensity });
        }

        public void TransitionWaveEffect(ImageBrush input2, double progress)
        {
            ApplyEffect(new TransitionWaveEffect { Input2 = input2, Progress = progress });
        }

        public void ImageMixingEffect(ImageBrush input2, double progress)
        {
            // Like every effect method, this one switches UseEffect on, so a page that had turned
            // effects off sees this effect at once.
            ApplyEffect(new ImageMixingEffect { Input2 = input2, Progress = progress });
        }
    }
}
