// Stand-in for the MbKeyState component, which can't be had: it polls a lock key every Interval
// milliseconds and raises KeyChanged when the key's state changes. Under X11 the state is read from
// the keyboard's indicators, as Mono's Control.IsKeyLocked only knows it on Windows.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MbKeyState
{
    public delegate void KeyChangedEventHandler(object sender, KeyChangedEventArgs e);

    public class KeyChangedEventArgs : EventArgs
    {
        public readonly keyState.KeyID Key;
        public readonly bool IsOn;
        public KeyChangedEventArgs(keyState.KeyID key, bool isOn) { Key = key; IsOn = isOn; }
    }

    public class keyState : Component
    {
        public enum KeyID { CapsLock, NumLock }

        private readonly Timer timer = new Timer();
        private bool? last;
        private static IntPtr display;

        public keyState()
        {
            timer.Tick += delegate { Poll(); };
        }

        public event KeyChangedEventHandler KeyChanged;
        public KeyID KeyToCheck { get; set; }
        public int Interval { get { return timer.Interval; } set { timer.Interval = value; } }
        public bool Enabled { get { return timer.Enabled; } set { timer.Enabled = value; } }

        /// <summary>Whether the key is on now.</summary>
        public bool IsOn
        {
            get
            {
                Keys key = KeyToCheck == KeyID.CapsLock ? Keys.CapsLock : Keys.NumLock;
                if (Environment.OSVersion.Platform != PlatformID.Unix) return Control.IsKeyLocked(key);
                try
                {
                    if (display == IntPtr.Zero) display = XOpenDisplay(IntPtr.Zero);
                    if (display == IntPtr.Zero) return false;
                    uint state;
                    XkbGetIndicatorState(display, 0x100, out state);
                    return (state & (KeyToCheck == KeyID.CapsLock ? 1u : 2u)) != 0;
                }
                catch (DllNotFoundException)
                {
                    return false;
                }
            }
        }

        private void Poll()
        {
            bool on = IsOn;
            if (last == on) return;
            last = on;
            if (KeyChanged != null) KeyChanged(this, new KeyChangedEventArgs(KeyToCheck, on));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern int XkbGetIndicatorState(IntPtr display, uint deviceSpec, out uint state);
    }
}
