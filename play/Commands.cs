// What a player does, one command a line (`#` starts a comment):
//   wait S | click NAME [N] | call Type.Method [args] | drag R1 C1 R2 C2 | touch R C | back
//   peer JSON|leave|invite | show | show Type field... | quit
// The tests run the same commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
    public static void Start()
    {
        Scenes.Register();
        Host.LoadScene("0_CI");
    }

    // The output of one command; null for `quit`.
    public static string Run(string line)
    {
        // Everything from the first '#' on is dropped, so "click OK # note" runs as "click OK"; a
        // '#' inside a peer packet also cuts the packet there.
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        // Splitting on spaces and tabs, with empty entries removed, turns "click  OK\t2" into
        // ["click", "OK", "2"]; a blank or comment-only line returns an empty string, and Program
        // prints nothing for it.
        string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return string.Empty;
        switch (w[0])
        {
            // Seconds parse with the invariant culture, so "0.5" is half a second whatever the
            // machine's locale is.
            case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return string.Empty;
            // Without a count, the first matching object is clicked.
            case "click": return Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
            case "back": Host.PressKey(KeyCode.Escape); Host.Frame(); return string.Empty;
            // Each cookie is given as a row and a column into the board's cookie grid.
            case "drag": return Drag(Cookie(w[1], w[2]), Cookie(w[3], w[4]));
            // A null second cookie makes Drag send only the press and the release.
            case "touch": return Drag(Cookie(w[1], w[2]), null);
            case "call": return Call(w[1], w.Skip(2).ToArray());
            // The packet is the rest of the trimmed line after the four letters of "peer", so
            // spaces inside the JSON survive the word split.
            case "peer": return Peer(line.Trim().Substring(4).Trim());
            case "show": return w.Length == 1 ? Show() : Show(w[1], w.Skip(2).ToArray());
            // Program stops reading input when it gets null.
            case "quit": return null;
            default: return "unknown command: " + w[0];
        }
    }

    // The n-th active object of that name (or path).
    static GameObject Find(string name, int n = 1)
    {
        // A transform matches by its bare name or by a path suffix such as
        // "Popup_BG/StageInfo_Star"; --n counts the matches, so n = 2 returns the second match in
        // the order FindObjectsOfType gives.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if ((t.name == name || Path(t).EndsWith("/" + name)) && --n == 0) return t.gameObject;
        return null;
    }

    // A tap as NGUI hands it on: OnPress(true), OnPress(false), OnClick.
    static string Click(string name, int n)
    {
        GameObject go = Find(name, n);
        if (go == null) return "no active object " + name;
        // A disabled collider would not receive a real tap, so the click is refused and no message
        // is sent.
        if (go.GetComponents<Collider>().Any(c => !c.enabled)) return name + " is untouchable (its collider is off)";
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        // OnClick gets the clicked object itself as its argument.
        go.SendMessage("OnClick", go, SendMessageOptions.DontRequireReceiver);
        Host.Frame();
        return string.Empty;
    }

    // What the PVP opponent does, through the real-time stand-in: `leave` the room, `invite` the local player, or
    // send a packet to the room's listener.
    static string Peer(string move)
    {
        GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerClient realTime = GooglePlayGames.PlayGamesPlatform.Instance.RealTime;
        if (move == "invite") realTime.PeerInvites();
        else if (move == "leave") { if (!realTime.PeerLeaves()) return "no PVP room"; }
        else if (!realTime.DeliverFromPeer(Encoding.UTF8.GetBytes(move))) return "no PVP room connected";
        Host.Frame();
        return string.Empty;
    }

    static GameObject Cookie(string row, string col)
    {
        // The row is the first index and the column the second; an empty cell gives null, which
        // Drag reports as "no cookie there".
        BM_cCookie cookie = MonoSingleton<BM_cGameController>.Instance.m_acCookie[int.Parse(row), int.Parse(col)];
        return cookie == null ? null : cookie.gameObject;
    }

    // The finger on a cookie, as Unity hands it to the collider under it: down on the first, across
    // onto the second (if any), up on the first.
    static string Drag(GameObject from, GameObject to)
    {
        if (from == null) return "no cookie there";
        from.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        Host.Frame();
        if (to != null)
        {
            from.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            to.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            Host.Frame();
        }
        from.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
        Host.Frame();
        return string.Empty;
    }

    static Type GameType(string name)
    {
        // The type name must be a full name; the game's assembly is searched before the Host's,
        // and the first hit is used.
        foreach (Assembly a in new[] { typeof(BM_cAppController).Assembly, typeof(Host).Assembly })
        {
            Type t = a.GetType(name);
            if (t != null) return t;
        }
        return null;
    }

    static UnityEngine.Object Active(Type t)
    {
        return UnityEngine.Object.FindObjectOfType(t);
    }

    static Array AllActive(Type t)
    {
        // The generic FindObjectsOfType<T> is invoked by reflection so that the returned array has
        // t as its element type.
        return (Array)typeof(UnityEngine.Object).GetMethod("FindObjectsOfType").MakeGenericMethod(t).Invoke(null, null);
    }

    static string Call(string target, string[] args)
    {
        // The target splits at its last dot, so "BM_cUI_Ingame.BTN_Resume" gives the type
        // BM_cUI_Ingame and the method BTN_Resume.
        int dot = target.LastIndexOf('.');
        Type t = GameType(target.Substring(0, dot));
        UnityEngine.Object obj = t == null ? null : Active(t);
        if (obj == null) return "no active " + target.Substring(0, dot);
        // The method is matched by name and argument count only, public or not; among overloads
        // with the same count, the first one returned is taken.
        MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length == args.Length);
        if (m == null) return "no method " + target;
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        // Each word is converted to the type of its parameter, so "3" becomes an int and "1.5" a
        // float.
        for (int i = 0; i < ps.Length; i++) values[i] = Parse(args[i], ps[i].ParameterType);
        object r;
        try { r = m.Invoke(obj, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return "error: " + e.InnerException.Message; }
        // A method that returns IEnumerator is started as a coroutine on the found component,
        // which is how Unity runs such a method.
        if (r is IEnumerator routine && obj is MonoBehaviour mb) mb.StartCoroutine(routine);
        Host.Frame();
        return string.Empty;
    }

    static object Parse(string s, Type t)
    {
        if (t == typeof(string)) return s;
        // A GameObject argument is looked up by name or path, taking the first match.
        if (t == typeof(GameObject)) return Find(s);
        if (t.IsEnum) return Enum.Parse(t, s);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static string Path(Transform t)
    {
        string p = t.name;
        // Names are prepended up the parent chain, giving a root-first path such as "UI
        // Root/Shop/ShopItem0".
        for (Transform q = t.parent; q != null; q = q.parent) p = q.name + "/" + p;
        return p;
    }

    static string Show()
    {
        StringBuilder sb = new StringBuilder("scene " + Host.ActiveScene);
        foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
            if (l.text.Length > 0) sb.Append("\n  " + Path(l.transform) + ": " + l.text);
        return sb.ToString();
    }

    // each active component of Type: a line of its fields
    static string Show(string type, string[] fields)
    {
        Type t = GameType(type);
        // An unknown type name gives the same "no active" answer as a type with no live component.
        Array all = t == null ? Array.Empty<object>() : AllActive(t);
        if (all.Length == 0) return "no active " + type;
        StringBuilder sb = new StringBuilder(type);
        foreach (object obj in all)
            sb.Append("\n  " + string.Join(", ", fields.Select(f => f + " = " + Format(Value(obj, f)))));
        return sb.ToString();
    }

    // a field or property, with `a.b` reaching into its members (into each element of an array)
    static object Value(object obj, string path)
    {
        string[] parts = path.Split('.');
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            if (obj == null) return null;
            // A one-dimensional array met mid-path applies the rest of the path to each element,
            // so "m_lbPrice.text" yields one text per label; arrays of higher rank are not fanned
            // out.
            if (obj is Array a && a.Rank == 1)
            {
                string rest = string.Join(".", parts.Skip(i));
                return a.Cast<object>().Select(e => Value(e, rest)).ToArray();
            }
            Type t = obj.GetType();
            // A field of any visibility is tried first; a property is looked up only when no field
            // matches, and only a public one.
            FieldInfo f = t.GetField(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PropertyInfo p = f == null ? t.GetProperty(part) : null;
            // A missing member gives a marker string instead of an exception, so the other
            // requested fields still print.
            if (f == null && p == null) return "(no " + part + ")";
            obj = f != null ? f.GetValue(obj) : p.GetValue(obj);
        }
        return obj;
    }

    static string Format(object v)
    {
        if (v == null) return "null";
        if (v is string s) return s;
        if (v is Array a && a.Rank == 1)
        {
            List<string> items = new List<string>();
            foreach (object o in a) items.Add(Format(o));
            return "[" + string.Join(", ", items) + "]";
        }
        // Only structs outside any namespace are spread into {field: value} over their public
        // fields; a struct such as Vector3 lives in a namespace and prints through ToString.
        if (v.GetType().IsValueType && !v.GetType().IsPrimitive && !v.GetType().IsEnum && v.GetType().Namespace == null)
        {
            List<string> items = new List<string>();
            foreach (FieldInfo f in v.GetType().GetFields()) items.Add(f.Name + ": " + Format(f.GetValue(v)));
            return "{" + string.Join(", ", items) + "}";
        }
        // The invariant culture makes floats print with a '.' decimal point.
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
