// Stand-in for the device behind Unity's Input (engine not available here): a file of timed taps, joystick moves and keys, raised through Input at their frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine.StandIn
{
    // One event a line, `FRAME kind args`, `#` starts a comment; FRAME is Time.frameCount (the first frame is 1):
    //   FRAME tap X Y             a finger touches the screen at (X, Y) pixels and lifts on the next frame
    //   FRAME joystick X Y        the joystick's axes ("Horizontal", "Vertical") stand at X, Y from this frame on
    //   FRAME key NAME down|up    a key (a KeyCode name) is pressed or released
    public static class InputTimeline
    {
        private static List<KeyValuePair<int, string[]>> s_Events = new List<KeyValuePair<int, string[]>>();
        private static int s_Next;
        private static Event s_KeyEvent;

        public static void Load(string path)
        {
            var events = new List<KeyValuePair<int, string[]>>();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                int hash = line.IndexOf('#');
                string[] f = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                    continue;
                int frame = 0;
                KeyCode key;
                bool valid = f.Length > 1 && int.TryParse(f[0], out frame) && frame > 0;
                if (valid && (f[1] == "tap" || f[1] == "joystick"))
                    valid = f.Length == 4 && IsNumber(f[2]) && IsNumber(f[3]);
                else if (valid && f[1] == "key")
                    valid = f.Length == 4 && Enum.TryParse(f[2], true, out key) && (f[3] == "down" || f[3] == "up");
                else
                    valid = false;
                if (!valid)
                    throw new FormatException(path + ":" + (i + 1) + ": not an input event (FRAME tap X Y | FRAME joystick X Y | FRAME key NAME down|up): " + line.Trim());
                events.Add(new KeyValuePair<int, string[]>(frame, f));
            }
            s_Events = events.OrderBy(e => e.Key).ToList();
            s_Next = 0;
        }

        // Called by Engine.Step at the start of each frame, after Time has moved on.
        internal static void Step()
        {
            Input.s_AnyKeyDown = false;
            Input.s_MouseDown = false;
            if (Event.current != null && Event.current == s_KeyEvent)
                Event.current = null;
            s_KeyEvent = null;
            if (Input.s_Touches.Length > 0 && Input.s_Touches[0].phase == TouchPhase.Began)
                Input.s_Touches = new[] { new Touch { position = Input.s_Touches[0].position, deltaTime = Time.deltaTime, phase = TouchPhase.Ended } };
            else
                Input.s_Touches = new Touch[0];

            for (; s_Next < s_Events.Count && s_Events[s_Next].Key <= Time.frameCount; s_Next++)
            {
                string[] f = s_Events[s_Next].Value;
                if (f[1] == "tap")
                {
                    var position = new Vector2(Number(f[2]), Number(f[3]));
                    Input.s_Touches = new[] { new Touch { position = position, phase = TouchPhase.Began } };
                    Input.s_MousePosition = position;
                    Input.s_MouseDown = true;
                    Input.s_AnyKeyDown = true;
                }
                else if (f[1] == "joystick")
                {
                    Input.s_Axes["Horizontal"] = Number(f[2]);
                    Input.s_Axes["Vertical"] = Number(f[3]);
                }
                else
                {
                    bool down = f[3] == "down";
                    Input.s_AnyKeyDown |= down;
                    s_KeyEvent = new Event { type = down ? EventType.KeyDown : EventType.KeyUp, keyCode = (KeyCode)Enum.Parse(typeof(KeyCode), f[2], true) };
                    Event.current = s_KeyEvent;
                }
            }
        }

        internal static void Reset()
        {
            s_Events = new List<KeyValuePair<int, string[]>>();
            s_Next = 0;
            s_KeyEvent = null;
            Input.s_Touches = new Touch[0];
            Input.s_Axes.Clear();
            Input.s_AnyKeyDown = false;
            Input.s_MouseDown = false;
            Input.s_MousePosition = Vector3.zero;
        }

        private static bool IsNumber(string s)
        {
            float value;
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static float Number(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
