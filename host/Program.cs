// The start: boots the engine stand-in on scene 0 and plays the player's typed commands (see DESIGN.md, "The host").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Reads one command per line from standard input until input ends or a line reads 'quit'. Each
/// command is echoed with a '&gt; ' prefix and then run; the first word picks the handler, and each
/// handler takes the rest of the line whole or splits it itself.
/// </summary>
static class Program
{
    static int Main()
    {
        // Both the default and the current culture are set to invariant, so float parsing and the
        // numbers printed by tree and show are the same on every machine, with a dot as the
        // decimal mark.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            // The line is split into at most two pieces: for 'type Panel/Input hello world', w[0]
            // is 'type' and rest keeps 'Panel/Input hello world' with its inner spaces.
            string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = w.Length > 1 ? w[1] : "";
            try
            {
                // This is checked before the switch because a break inside the switch would only
                // leave the switch, not the read loop.
                if (w[0] == "quit") break;
                switch (w[0])
                {
                    case "wait": Engine.Run(F(rest)); break;
                    case "click": Click(rest); break;
                    case "drag": Drag(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                    case "scroll": Scroll(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                    case "type": Type(rest); break;
                    case "stick":
                        var a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        // A missing second value throws IndexOutOfRangeException and a non-number
                        // throws FormatException; the catch below reports both as an unknown
                        // command.
                        ETCInput.SetAxes(F(a[0]), F(a[1]));
                        Engine.Step();
                        break;
                    case "tree": Tree(rest); break;
                    case "show": Show(rest); break;
                    default: Console.WriteLine("unknown command"); break;
                }
            }
            catch (Exception e)
            {
                // Bad arguments, such as too few words or a non-number, read as an unknown
                // command; any other exception is printed in full and the loop reads the next
                // line.
                Console.WriteLine(e is FormatException || e is IndexOutOfRangeException ? "unknown command" : "[exception] " + e);
            }
        }
        Engine.Quit();
        return 0;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Finds PATH or prints why it cannot be touched; blocked: the Graphic and CanvasGroup rules of a raycast.
    static GameObject Find(string path, bool blocked = true)
    {
        GameObject go = Engine.FindByPath(path);
        // Checks run in order: a missing object gives 'not found', an object inactive itself or
        // under an inactive parent gives 'inactive', and only then are the raycast rules tested.
        string why = go == null ? "not found" : !go.activeInHierarchy ? "inactive" : null;
        if (why == null && blocked)
        {
            Graphic g = go.GetComponent<Graphic>();
            if (g != null && !g.raycastTarget) why = "raycastTarget off";
            // Walks from the object up to the root and stops at the first reason found; any
            // enabled CanvasGroup on the object or on an ancestor with blocksRaycasts off refuses
            // it.
            for (Transform t = go.transform; t != null && why == null; t = t.parent)
                foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>())
                    if (cg.enabled && !cg.blocksRaycasts) why = "blocksRaycasts off";
        }
        if (why != null) Console.WriteLine("refused: " + path + " (" + why + ")");
        // The reason is already printed, so callers only need a null check.
        return why == null ? go : null;
    }

    // The object itself or its nearest ancestor with a T handler, as the event system sends events.
    static GameObject Handler<T>(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponents<T>().Length > 0) return t.gameObject;
        // Null means no object up to the root carries a T; callers turn that into a refusal.
        return null;
    }

    static void Send<T>(GameObject go, Action<T> call)
    {
        if (go == null) return;
        // Every T component on the one object gets the call, and each call is wrapped in Try so
        // that one throwing handler does not stop the rest.
        foreach (T h in go.GetComponents<T>()) Try(() => call(h));
    }

    // A script's exception is printed and play goes on, as in Unity.
    static void Try(Action a)
    {
        try { a(); }
        catch (Exception e) { Console.WriteLine("[exception] " + e); }
    }

    // A touch at go's position whose raycast hit go (none: nothing hit).
    static RaycastResult Hit(GameObject go) => new RaycastResult { gameObject = go, depth = go == null ? 0 : 1 };
    /// <summary>
    /// The pointer sits at the world position of go's transform, and its raycast names go, so
    /// handlers that read either value see the touched object.
    /// </summary>
    static PointerEventData Pointer(GameObject go) => new PointerEventData { position = go.transform.position, pointerCurrentRaycast = Hit(go) };

    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        // The click goes to the nearest object up the parent chain that has a click handler, so
        // clicking a child without a handler reaches its parent; Find's raycast checks still use
        // the touched object itself.
        GameObject target = Handler<IPointerClickHandler>(go);
        if (target == null) { Console.WriteLine("refused: " + path + " (no click handler)"); return; }
        // Interactable is tested on the object that will handle the click, not on the touched
        // child.
        if (!Interactable(target))
        { Console.WriteLine("refused: " + path + " (not interactable)"); return; }
        // The event is built from go, not target, so pointerCurrentRaycast names the child that
        // was actually hit.
        Send<IPointerClickHandler>(target, h => h.OnPointerClick(Pointer(go)));
        Engine.Step();
    }

    static bool Interactable(GameObject go)
    {
        // All returns true when there is no Selectable, so plain click targets pass; when there
        // are several, each one must be interactable.
        return go.GetComponents<Selectable>().All(s => s.interactable);
    }

    // Press on FROM, begin dragging, drag over TO (none, or FROM itself, which lets rays pass: over nothing),
    // release; a frame between phases.
    static void Drag(string[] a)
    {
        GameObject from = Find(a[0]), to = null;
        // TO is looked up without the raycast rules, so it only has to exist and be active; 'none'
        // skips the lookup and leaves to null. Either failed lookup has already printed its
        // reason.
        if (from == null || a[1] != "none" && (to = Find(a[1], false)) == null) return;
        // Dropping back onto FROM counts as dropping over nothing: below, its raycast is cleared
        // just as for 'none'.
        if (to == from) to = null;
        // Each phase looks up its own handler object, so down, begin, drag, up and end may land on
        // different ancestors of FROM.
        GameObject down = Handler<IPointerDownHandler>(from), up = Handler<IPointerUpHandler>(from);
        GameObject begin = Handler<IBeginDragHandler>(from), drag = Handler<IDragHandler>(from), end = Handler<IEndDragHandler>(from);
        // A drag needs at least a pointer-down handler or a drag handler; begin, up or end
        // handlers alone are refused.
        if (down == null && drag == null) { Console.WriteLine("refused: " + a[0] + " (no drag handler)"); return; }
        // One event object is shared by every phase, so a handler that keeps it sees the later
        // position and raycast changes.
        PointerEventData e = Pointer(from);
        Send<IPointerDownHandler>(down, h => h.OnPointerDown(e));
        Engine.Step();
        Send<IBeginDragHandler>(begin, h => h.OnBeginDrag(e));
        Engine.Step();
        // The position moves only when there is a target; the raycast is replaced in both cases,
        // with depth 0 when nothing is hit.
        if (to != null) e.position = to.transform.position;
        e.pointerCurrentRaycast = Hit(to);
        Send<IDragHandler>(drag, h => h.OnDrag(e));
        Engine.Step();
        // Up and end are sent in the same frame, up first, and one step follows.
        Send<IPointerUpHandler>(up, h => h.OnPointerUp(e));
        Send<IEndDragHandler>(end, h => h.OnEndDrag(e));
        Engine.Step();
    }

    static void Scroll(string[] a)
    {
        GameObject go = Find(a[0]);
        if (go == null) return;
        // GetComponentInChildren also checks the object itself, so PATH may name the ScrollRect or
        // any parent of it.
        ScrollRect sr = go.GetComponentInChildren<ScrollRect>();
        if (sr == null) { Console.WriteLine("refused: " + a[0] + " (no ScrollRect)"); return; }
        PointerEventData e = Pointer(sr.gameObject);
        Send<IBeginDragHandler>(sr.gameObject, h => h.OnBeginDrag(e));
        // The position is set directly between the begin-drag and end-drag events, with a frame in
        // between; 0 is one end of the horizontal range and 1 the other.
        sr.horizontalNormalizedPosition = F(a[1]);
        Engine.Step();
        Send<IEndDragHandler>(sr.gameObject, h => h.OnEndDrag(e));
        Engine.Step();
    }

    static void Type(string rest)
    {
        // The line is split in two so the text may contain spaces; with only a path, the text is
        // an empty string.
        string[] a = rest.Split(' ', 2);
        GameObject go = Find(a[0]);
        if (go == null) return;
        InputField f = go.GetComponentInChildren<InputField>();
        string text = a.Length > 1 ? a[1] : "";
        if (f == null) { Console.WriteLine("refused: " + a[0] + " (no InputField)"); return; }
        if (!Interactable(f.gameObject)) { Console.WriteLine("refused: " + a[0] + " (not interactable)"); return; }
        // The text is assigned at once, and onEndEdit is then invoked with the same string, as if
        // editing had finished.
        f.text = text;
        Try(() => f.onEndEdit.Invoke(text));
        Engine.Step();
    }

    static void Tree(string path)
    {
        // With no path, every root object is printed; with a path, only that subtree is printed,
        // and it is found without the raycast rules.
        IEnumerable<GameObject> tops = Engine.All().Where(g => g.transform.parent == null);
        if (path != "")
        {
            GameObject go = Find(path, false);
            if (go == null) return;
            tops = new[] { go };
        }
        foreach (GameObject go in tops) Print(go.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        // An object switched off is skipped together with its whole subtree; activeSelf is enough
        // here because the recursion never enters an inactive parent.
        if (!t.gameObject.activeSelf) return;
        GameObject go = t.gameObject;
        // Each level indents by two spaces, so depth 2 starts with four spaces; the name is
        // followed by quoted text, the sprite name in brackets and the toggle state.
        string s = new string(' ', 2 * depth) + go.name, text = TextOf(go);
        if (text != null) s += " \"" + text + "\"";
        Image img = go.GetComponent<Image>();
        if (img != null && img.sprite != null) s += " [" + img.sprite.name + "]";
        Toggle tg = go.GetComponent<Toggle>();
        if (tg != null) s += tg.isOn ? " (on)" : " (off)";
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }

    // A Text's or InputField's string on one line.
    static string TextOf(GameObject go) => (go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text)?.Replace("\n", "\\n");

    static string B(bool b) => b ? "true" : "false";

    static void Show(string path)
    {
        // FindByPath is used directly, so inactive or raycast-blocked objects can still be
        // inspected.
        GameObject go = Engine.FindByPath(path);
        if (go == null) { Console.WriteLine("refused: " + path + " (not found)"); return; }
        string s = Engine.PathOf(go) + " active=" + B(go.activeInHierarchy) + " pos=" + go.transform.position, text = TextOf(go);
        if (text != null) s += " text=\"" + text + "\"";
        Image img = go.GetComponent<Image>();
        if (img != null && img.sprite != null) s += " sprite=" + img.sprite.name;
        Toggle tg = go.GetComponent<Toggle>();
        if (tg != null) s += " isOn=" + B(tg.isOn);
        Selectable sel = go.GetComponent<Selectable>();
        if (sel != null) s += " interactable=" + B(sel.interactable);
        // fillAmount, and scroll below, print with at most three decimals: 0.3333 prints as 0.333
        // and 1 prints as 1.
        if (img != null) s += " fillAmount=" + img.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
        // Color channels print unrounded, separated by commas, in the order r,g,b,a.
        if (img != null) s += " color=" + img.color.r + "," + img.color.g + "," + img.color.b + "," + img.color.a;
        ScrollRect sr = go.GetComponent<ScrollRect>();
        if (sr != null) s += " scroll=" + sr.horizontalNormalizedPosition.ToString("0.###", CultureInfo.InvariantCulture);
        Console.WriteLine(s + " scale=" + go.transform.localScale);
    }
}
