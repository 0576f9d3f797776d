// Stand-in for the device host's keyboard types: a key combination the host sends to the application.
namespace Zalbevan
{
    public enum ModifierKey
    {
        None,
        Menu,
        Control,
        Alt,
        Win,
        LeftWin,
        RightWin,
    }

    public enum VirtualKeyCode
    {
        None,
        Escape,
        Return,
        PageUp,
        PageDown,
        Home,
        End,
        Left,
        Up,
        Right,
        Down,
        Delete,
    }

    public class KeyboardKey
    {
        public VirtualKeyCode VirtualKeyCode { get; set; }

        public ModifierKey ModifierKey { get; set; }
    }

    public class KeyboardShortcut
    {
        public KeyboardShortcut(VirtualKeyCode virtualKeyCode, ModifierKey modifierKey)
        {
            this.VirtualKeyCode = virtualKeyCode;
            this.ModifierKey = modifierKey;
        }

        public KeyboardShortcut(char character, ModifierKey modifierKey)
        {
            this.Character = character;
            this.ModifierKey = modifierKey;
        }

        public VirtualKeyCode VirtualKeyCode { get; }

        public char Character { get; }

        public ModifierKey ModifierKey { get; }

        public KeyboardKey KeyboardKey1 { get; set; }

        public KeyboardKey KeyboardKey2 { get; set; }

        public override string ToString() =>
            (this.ModifierKey == ModifierKey.None ? string.Empty : this.ModifierKey + "+")
            + (this.VirtualKeyCode == VirtualKeyCode.None ? this.Character.ToString() : this.VirtualKeyCode.ToString());
    }
}
