// Stand-in for the Unity engine: the typed commands, one a line (also callable from C# via Engine.Execute):
//   click PATH | rclick PATH     pointer press, then a frame later release and click, on the active object at PATH (a name, or a
//                                path "A/B/C" as GameObject.Find takes it; quotes allowed); the left button
//                                selects a selectable, clicks a Button, flips a Toggle, focuses an InputField
//   hover PATH | leave PATH      pointer enter / exit on the object and its parents
//   type PATH TEXT               selects the InputField at PATH, sets its text (onValueChanged), ends the edit (onEndEdit)
//   key KEY [KEY...]             the keys (KeyCode names, e.g. Return, F10, C) are down for one frame, up the next
//   scan TEXT                    a barcode reader: Input.inputString is TEXT + "\r" for one frame, with Return pressed
//   wait SECONDS                 runs frames for that long
//   screen                       every active Text and InputField with its path and text, and every active,
//                                interactable Button
//   quit                         OnApplicationQuit on every component, then the loop ends
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static string Execute(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            if (line.Length == 0) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "click": return Click(Unquote(rest), PointerEventData.InputButton.Left);
                    case "rclick": return Click(Unquote(rest), PointerEventData.InputButton.Right);
                    case "hover": return Hover(Unquote(rest), true);
                    case "leave": return Hover(Unquote(rest), false);
                    case "type": return TypeText(rest);
                    case "key": return Key(rest);
                    case "scan":
                        Input.Press(new[] { KeyCode.Return }, rest + "\r");
                        RunFrames(2);
                        return "";
                    case "wait":
                        float seconds;
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "error: wait needs a number of seconds";
                        RunFor(seconds);
                        return "";
                    case "screen": return Screen();
                    case "quit": Quit(); return "";
                    default: return "error: unknown command '" + cmd + "'";
                }
            }
            catch (Exception e)
            {
                LogException(e);
                return "error: " + e.Message;
            }
        }

        static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        static GameObject Target(string path)
        {
            return path.Length == 0 ? null : FindByPath(path, true);
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is T) || !c.Alive) continue;
                var b = c as Behaviour;
                if (b != null && !(b.enabled && go.activeInHierarchy)) continue;
                list.Add(c as T);
            }
            return list;
        }

        static string Click(string path, PointerEventData.InputButton button)
        {
            GameObject go = Target(path);
            if (go == null) return "error: no active object '" + path + "'";
            EventSystem es = EventSystem.current;
            var data = new PointerEventData(es) { button = button };
            if (button == PointerEventData.InputButton.Left)
            {
                Selectable sel = null;
                for (Transform t = go.transform; t != null && sel == null; t = t.parent) sel = Handlers<Selectable>(t.gameObject).Find(s => true);
                if (sel == null || sel.gameObject != es.currentSelectedGameObject) es.Select(null);
                if (sel != null) sel.PointerDown(data);
            }
            // The release, and so the click, comes a frame after the press, as in Unity.
            RunFrames(1);
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<IPointerClickHandler> handlers = Handlers<IPointerClickHandler>(t.gameObject);
                if (handlers.Count == 0) continue;
                foreach (IPointerClickHandler h in handlers)
                    try { h.OnPointerClick(data); } catch (Exception e) { LogException(e); }
                break;
            }
            return "";
        }

        static string Hover(string path, bool enter)
        {
            GameObject go = Target(path);
            if (go == null) return "error: no active object '" + path + "'";
            var data = new PointerEventData(EventSystem.current);
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (enter)
                    foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(t.gameObject))
                        try { h.OnPointerEnter(data); } catch (Exception e) { LogException(e); }
                else
                    foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(t.gameObject))
                        try { h.OnPointerExit(data); } catch (Exception e) { LogException(e); }
            }
            return "";
        }

        static string TypeText(string rest)
        {
            string path, text;
            if (rest.StartsWith("\""))
            {
                int end = rest.IndexOf('"', 1);
                if (end < 0) return "error: unclosed quote";
                path = rest.Substring(1, end - 1);
                text = rest.Substring(end + 1);
            }
            else
            {
                int sp = rest.IndexOf(' ');
                path = sp < 0 ? rest : rest.Substring(0, sp);
                text = sp < 0 ? "" : rest.Substring(sp);
            }
            if (text.StartsWith(" ")) text = text.Substring(1);
            GameObject go = Target(path);
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null) return "error: no active input field '" + path + "'";
            if (!field.Interactable) return "error: input field '" + path + "' is not interactable";
            field.Select();
            field.ActivateInputField();
            field.text = text;
            field.EndEdit();
            return "";
        }

        static string Key(string rest)
        {
            var keys = new List<KeyCode>();
            foreach (string name in rest.Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                KeyCode k;
                if (!Enum.TryParse(name, true, out k) || !Enum.IsDefined(typeof(KeyCode), k)) return "error: unknown key '" + name + "'";
                keys.Add(k);
            }
            if (keys.Count == 0) return "error: key needs a KeyCode name";
            Input.Press(keys, "");
            RunFrames(2);
            return "";
        }

        static string Escape(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
        }

        static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in AllInHierarchy())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c.destroyed) continue;
                    if (c is Text && ((Text)c).enabled) sb.Append("Text ").Append(PathOf(go)).Append(' ').Append(Escape(((Text)c).text)).Append('\n');
                    else if (c is InputField && ((InputField)c).enabled) sb.Append("InputField ").Append(PathOf(go)).Append(' ').Append(Escape(((InputField)c).text)).Append('\n');
                    else if (c is Button && ((Button)c).Interactable) sb.Append("Button ").Append(PathOf(go)).Append('\n');
                }
            }
            return sb.ToString().TrimEnd('\n');
        }
    }
}
