/*
 * Three wheel tools differ only in the names, image and label flag they pass to a shared base. The
 * base turns touch swipes and encoder turns into actions in the Sliders category. A swipe start
 * sends the adjustment parameter with 0. Each swipe update packs the horizontal delta and the
 * negated vertical delta into one int, which DecodeDiff splits back apart. Encoder clicks go to
 * the Z parameter, with an EditMode suffix while Fn is pressed. The tile image is drawn from an
 * embedded picture and is labelled with the localized display name when the flag asks for it.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;

    using Zalbevan.Devices.Zalbevan2Devices;

    public class WheelToolPanZoom : WheelToolBase
    {
        public WheelToolPanZoom() : base("~PanZoom", "PanZoomParameter", "PanZoomParameterZ", "Resources/SlidersCommands/Zoom.png", false) { }
    }

    public class WheelToolFillColor : WheelToolBase
    {
        public WheelToolFillColor() : base("~FillColor", "FillColorParameter", "FillColorParameterZ", "Resources/SlidersCommands/ChangeFillColor.png", true) { }
    }

    public class WheelToolStrokeColor : WheelToolBase
    {
        public WheelToolStrokeColor() : base("~StrokeColor", "StrokeColorParameter", "StrokeColorParameterZ", "Resources/SlidersCommands/ChangeStrokeColor.png", true) { }
    }

    public abstract class WheelToolBase : WheelTool
    {
        private readonly string AdjustmentCategory = "Sliders";
        private readonly string touchStartAction;
        private readonly string adjustmentParameter;
        private readonly string adjustmentParameterZ;
        private readonly string imagePath;
        private readonly bool addDisplayNameToImage;

        public WheelToolBase(string templateDisplayName, string adjustmentParameter, string adjustmentParameterZ, string imagePath, bool addDisplayNameToImage) : base(templateDisplayName, "Active page")
        {
            this.adjustmentParameter = adjustmentParameter;
            this.adjustmentParameterZ = adjustmentParameterZ;
            this.imagePath = imagePath;
            this.addDisplayNameToImage = addDisplayNameToImage;
            this.touchStartAction = this.AdjustmentCategory;
            this.LockOnStart = true;
        }

        protected override void OnStart() => this.Draw();

        protected override void OnStop() { }

        private BitmapImage BuildImage()
        {
            // The loaded picture and the builder are both disposed after ToImage has produced the
            // result.
            using (var backgroundImage = EmbeddedResources.ReadImage(this.imagePath))
            {
                using (var bitmapBuilder = this.CreateBitmapBuilder())
                {
                    bitmapBuilder.SetBackgroundImage(backgroundImage);

                    if (this.addDisplayNameToImage)
                    {
                        // The localization key is the template display name itself, such as
                        // "~FillColor".
                        bitmapBuilder.DrawText(this.Plugin.Localization.GetString(this.TemplateDisplayName), 0, 22, 80, 22, new BitmapColor(79, 79, 79), 18, TextAlignment.Center, TextVerticalAlignment.Center);
                    }

                    return bitmapBuilder.ToImage();
                }
            }
        }

        protected override BitmapImage CreateDemoImage() => this.BuildImage();

        protected override BitmapImage CreateImage() => this.BuildImage();

        protected override void OnTouchEvent(DeviceTouchEvent deviceTouchEvent)
        {
            if (deviceTouchEvent.EventType == DeviceTouchEventType.BeginSwipe)
            {
                Tracer.Trace("Touch interaction has STARTED for " + this.touchStartAction);
                this.ExecuteAction(this.touchStartAction, this.adjustmentParameter, 0);
                return;
            }

            if (deviceTouchEvent.EventType == DeviceTouchEventType.UpdateSwipe)
            {
                // Casting to short keeps only the low 16 bits, so a delta outside -32768..32767
                // wraps around.
                byte[] byteArrayX = BitConverter.GetBytes((short)deviceTouchEvent.DeltaX);

                byte[] byteArrayY = BitConverter.GetBytes((short)-deviceTouchEvent.DeltaY);

                // X fills bytes 0-1 and Y fills bytes 2-3, in BitConverter's byte order. On a
                // little-endian machine, DeltaX 3 and DeltaY 2 give 03-00-FE-FF, which reads as
                // the int -131069.
                byte[] diffBytes = new byte[4];
                diffBytes[1] = byteArrayX[1];
                diffBytes[0] = byteArrayX[0];

                diffBytes[3] = byteArrayY[1];
                diffBytes[2] = byteArrayY[0];

                Tracer.Trace($"Received touch event: X: {deviceTouchEvent.DeltaX}, Y: {-deviceTouchEvent.DeltaY}. Calculated bytes: {BitConverter.ToString(diffBytes)}");
                this.ExecuteAction(this.AdjustmentCategory, this.adjustmentParameter, BitConverter.ToInt32(diffBytes, 0));
            }
        }

        protected override void OnEncoderEvent(DeviceEncoderEvent deviceEncoderEvent)
        {
            // With an empty Z parameter, encoder events do nothing.
            if (!string.IsNullOrEmpty(this.adjustmentParameterZ))
            {
                // For example, PanZoomParameterZ becomes PanZoomParameterZEditMode while Fn is
                // held.
                var parameterZName = deviceEncoderEvent.IsFnPressed() ? $"{this.adjustmentParameterZ}EditMode" : this.adjustmentParameterZ;
                this.ExecuteAction(this.AdjustmentCategory, parameterZName, deviceEncoderEvent.Clicks);
            }
        }

        /// <summary>
        /// Reverses the swipe packing on the same machine: -131069 decodes to X 3 and Y -2.
        /// </summary>
        public static void DecodeDiff(int diff, out int xDif, out int yDif)
        {
            var diffBytes = BitConverter.GetBytes(diff);

            byte[] xDifBytes = new byte[4];

            xDifBytes[1] = diffBytes[1];
            xDifBytes[0] = diffBytes[0];

            // ToInt16 reads only the first two bytes of the four-byte buffer.
            xDif = BitConverter.ToInt16(xDifBytes, 0);

            byte[] yDifBytes = new byte[4];

            yDifBytes[1] = diffBytes[3];
            yDifBytes[0] = diffBytes[2];

            yDif = BitConverter.ToInt16(yDifBytes, 0);

            Tracer.Trace($"Decoded diff. X: {xDif}, Y: {yDif}");
        }
    }
}
