// Stand-in for the Unity engine: the host's hooks into the OnGUI screen (read the drawn controls, click, type, set sliders).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHooks
    {
        static partial void OnReset() { GUI.ResetState(); Physics.ResetState(); }

        /// <summary>The controls drawn in the last OnGUI repaint, in drawing order.</summary>
        public static IReadOnlyList<GuiControl> Controls => GUI.recorded;

        /// <summary>Clicks the index-th clickable control whose text (or tooltip) is text, on the next frame. False when there is none or it is disabled.</summary>
        public static bool Click(string text, int index = 0)
        {
            int seen = 0;
            foreach (var c in GUI.recorded)
                if (c.Clickable && (c.Text == text || (c.Tooltip != "" && c.Tooltip == text)) && seen++ == index)
                {
                    if (!c.Enabled) return false;
                    GUI.pending.Enqueue(new GUI.Pending { Click = text, Index = index });
                    return true;
                }
            return false;
        }

        /// <summary>Types text (a '\b' erases one character) into the focused text field, or the first one, on the next frame.</summary>
        public static void Type(string text) => GUI.pending.Enqueue(new GUI.Pending { Type = text ?? "" });

        /// <summary>Focuses the field-th text field of the screen and types text into it.</summary>
        public static bool TypeInto(int field, string text)
        {
            if (field < 0 || field >= GUI.recorded.FindAll(c => c.Kind == "TextField").Count) return false;
            GUI.pending.Enqueue(new GUI.Pending { Field = field, Type = text ?? "" });
            return true;
        }

        /// <summary>Sets the index-th slider of the screen to value on the next frame.</summary>
        public static bool SetSlider(int index, float value)
        {
            if (index < 0 || index >= GUI.recorded.FindAll(c => c.Kind == "Slider").Count) return false;
            GUI.pending.Enqueue(new GUI.Pending { Slider = index, Value = value });
            return true;
        }
    }
}
