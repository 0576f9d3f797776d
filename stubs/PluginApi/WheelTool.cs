// Stand-in for the device host's wheel tools and the device events it hands them.
namespace Zalbevan.Devices.Zalbevan2Devices
{
    using System;

    public enum DeviceTouchEventType
    {
        BeginSwipe,
        UpdateSwipe,
    }

    public class DeviceTouchEvent
    {
        public DeviceTouchEvent(DeviceTouchEventType eventType, int deltaX, int deltaY)
        {
            this.EventType = eventType;
            this.DeltaX = deltaX;
            this.DeltaY = deltaY;
        }

        public DeviceTouchEventType EventType { get; }

        public int DeltaX { get; }

        public int DeltaY { get; }
    }

    public class DeviceEncoderEvent
    {
        private readonly bool fnPressed;

        public DeviceEncoderEvent(int clicks, bool fnPressed)
        {
            this.Clicks = clicks;
            this.fnPressed = fnPressed;
        }

        public int Clicks { get; }

        public bool IsFnPressed() => this.fnPressed;
    }

    /// <summary>
    /// A tool that takes the device's touch wheel: the host starts it, hands it touch and dial
    /// events, and shows the image it draws.
    /// </summary>
    public abstract class WheelTool
    {
        protected WheelTool(string templateDisplayName, string description)
        {
            this.TemplateDisplayName = templateDisplayName;
        }

        public string TemplateDisplayName { get; }

        public bool LockOnStart { get; set; }

        public Plugin Plugin { get; internal set; }

        /// <summary>
        /// What the host does when it starts the tool.
        /// </summary>
        public void Start() => this.OnStart();

        public void Touch(DeviceTouchEvent deviceTouchEvent) => this.OnTouchEvent(deviceTouchEvent);

        public void Turn(DeviceEncoderEvent deviceEncoderEvent) => this.OnEncoderEvent(deviceEncoderEvent);

        /// <summary>
        /// Shows the tool's image: here, prints it.
        /// </summary>
        public void Draw() => Console.WriteLine($"{this.TemplateDisplayName} image: {this.CreateImage()}");

        protected abstract void OnStart();

        protected abstract void OnStop();

        protected abstract void OnTouchEvent(DeviceTouchEvent deviceTouchEvent);

        protected abstract void OnEncoderEvent(DeviceEncoderEvent deviceEncoderEvent);

        protected abstract BitmapImage CreateImage();

        protected abstract BitmapImage CreateDemoImage();

        protected BitmapBuilder CreateBitmapBuilder() => new BitmapBuilder();

        protected void ExecuteAction(string actionName, string actionParameter, int value) =>
            this.Plugin.ExecuteAction(actionName, actionParameter, value);
    }
}
