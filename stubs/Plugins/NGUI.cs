// Stand-in for NGUI's widgets and input: UIWidget/UILabel/UISprite/UITexture, UIButton, UIEventTrigger, UICamera, UILocalize, Localization.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// A widget only keeps its values; nothing is drawn. alpha is color.a.
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

// Enabled when the component is enabled and its collider (if any) is enabled.
public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = collider;
            return c == null || c.enabled;
        }
    }
}

// Runs onClick when the GameObject gets the OnClick message (from UICamera).
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

// On a Camera's GameObject: turns the mouse into OnPress/OnClick/OnHover messages to the
// nearest enabled collider under the camera's own root (standing in for NGUI's layer mask).
public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }

    public static ControlScheme currentScheme = ControlScheme.Mouse;

    GameObject mPressed;
    GameObject mHover;

    void Update()
    {
        if (camera == null) return;
        GameObject over = Over();

        if (over != mHover)
        {
            if (mHover != null) mHover.SendMessage("OnHover", false);
            mHover = over;
            if (over != null) over.SendMessage("OnHover", true);
        }

        if (Input.GetMouseButtonDown(0))
        {
            mPressed = over;
            if (mPressed != null) mPressed.SendMessage("OnPress", true);
        }

        if (Input.GetMouseButtonUp(0))
        {
            GameObject pressed = mPressed;
            mPressed = null;
            if (pressed != null)
            {
                pressed.SendMessage("OnPress", false);
                if (pressed == over) pressed.SendMessage("OnClick");
            }
        }
    }

    // What is under the pointer for this camera: only the top-most UI camera (highest depth) with something
    // there gets the events, as in NGUI.
    GameObject Over()
    {
        UICamera top = null;
        GameObject over = null;
        foreach (UICamera u in FindObjectsOfType<UICamera>())
        {
            GameObject hit = u.camera != null ? u.Pick(u.camera) : null;
            if (hit != null && (top == null || u.camera.depth > top.camera.depth)) { top = u; over = hit; }
        }
        return top == this ? over : null;
    }

    GameObject Pick(Camera cam)
    {
        RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition));
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        Transform root = transform.root;
        foreach (RaycastHit hit in hits)
        {
            Collider c = hit.collider;
            if (c != null && c.enabled && c.transform.root == root) return c.gameObject;
        }
        return null;
    }
}

// Sets the UILabel on its GameObject to the text for key when enabled.
public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        Localize();
    }

    internal void Localize()
    {
        if (string.IsNullOrEmpty(key)) return;
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.text = Localization.Get(key);
    }
}

// Texts from the Resources "Localization" CSV: header "KEY,English,...", one key per row.
public static class Localization
{
    static bool mLoaded;
    static string[] mLanguages = new string[0];
    static Dictionary<string, string[]> mTexts = new Dictionary<string, string[]>();
    static int mColumn;

    public static string[] knownLanguages
    {
        get { Load(); return mLanguages; }
    }

    // Setting an unknown language keeps the current one; a change re-localizes the active UILocalize labels.
    public static string language
    {
        get { Load(); return mLanguages.Length > 0 ? mLanguages[mColumn] : null; }
        set
        {
            Load();
            int i = Array.IndexOf(mLanguages, value);
            if (i < 0) return;
            mColumn = i;
            foreach (UILocalize loc in UnityEngine.Object.FindObjectsOfType<UILocalize>())
                if (loc.enabled) loc.Localize();
        }
    }

    // The text in the current language, or the key itself when there is none.
    public static string Get(string key)
    {
        Load();
        string[] row;
        if (key != null && mTexts.TryGetValue(key, out row) && mColumn < row.Length) return row[mColumn];
        return key;
    }

    static void Load()
    {
        if (mLoaded) return;
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        // Not marked loaded when missing, so a later call can still find it.
        if (asset == null) return;
        mLoaded = true;
        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        mLanguages = header.GetRange(1, header.Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || row[0].Length == 0) continue;
            mTexts[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
    }

    // Comma-separated rows; a value in double quotes may hold commas, line breaks and "" for a quote.
    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch != '"') cell.Append(ch);
                else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else quoted = false;
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { row.Add(cell.ToString()); cell.Length = 0; }
            else if (ch == '\r') { }
            else if (ch == '\n') { EndRow(rows, row, cell); row = new List<string>(); }
            else cell.Append(ch);
        }
        EndRow(rows, row, cell);
        return rows;
    }

    static void EndRow(List<List<string>> rows, List<string> row, StringBuilder cell)
    {
        row.Add(cell.ToString());
        cell.Length = 0;
        if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
    }
}
