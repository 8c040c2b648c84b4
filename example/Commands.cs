using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// A player's touches, one command a line: tap, back, wait, crash, ring, screen.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The visible area in world units around the origin, where the camera and the menus sit.
    /// </summary>
    const float VisibleHalfWidth = 2.5f, VisibleHalfHeight = 4.5f;

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        try
        {
            switch (words[0])
            {
                case "tap":
                    return Tap(words[1]);
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    return Showing();
                case "wait":
                    EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "";
                case "crash":
                    ((GamePlayer)Find(typeof(GamePlayer))).Crash();
                    EngineHost.RunFrame();
                    return Showing();
                case "ring":
                    Ring(int.Parse(words[1]));
                    return "";
                case "screen":
                    return Screen();
            }
            return "unknown command: " + line + "\n";
        }
        catch (Exception e)
        {
            return "Exception: " + e.GetType().Name + ": " + e.Message + "\n";
        }
    }

    /// <summary>
    /// The runner meets a ring of that many coins on its cell and collects it: the ring runs, frame
    /// by frame, until it has paid its coins to the run, then is released, as the level would.
    /// </summary>
    static void Ring(int amount)
    {
        GameCoinManager coins = GameCoinManager.GetInstance();
        CoinCircleGenerator ring = new CoinCircleGenerator();
        ring.OnStart(GameData.PlayerCurrentCell, coins, amount, Vector3.zero);
        ring.CollectAllCoins(coins);
        while (ring.active)
        {
            ring.OnUpdate();
            EngineHost.RunFrame();
        }
        ring.Release();
    }

    /// <summary>
    /// Follows Type.field[index].field... from the scene's object of that type to a button and taps
    /// it, if it is on screen.
    /// </summary>
    static string Tap(string path)
    {
        string[] parts = path.Split('.');
        Type type = typeof(GamePlayer).Assembly.GetType(parts[0]);
        object value = type == null ? null : Find(type);
        for (int i = 1; i < parts.Length && value != null; i++)
        {
            string name = parts[i];
            int bracket = name.IndexOf('[');
            if (bracket >= 0)
                name = name.Substring(0, bracket);
            FieldInfo field = null;
            for (Type t = value.GetType(); field == null && t != null; t = t.BaseType)
                field = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            value = field == null ? null : field.GetValue(value);
            if (bracket >= 0 && value != null)
                value = ((Array)value).GetValue(int.Parse(parts[i].Substring(bracket + 1).TrimEnd(']')));
        }
        GameObject go = value as GameObject;
        if (value is Component)
            go = ((Component)value).gameObject;
        if ((object)go == null)
            return path + " not found\n";

        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        tk2dUIToggleButton toggle = go.GetComponent<tk2dUIToggleButton>();
        if (toggle != null)
            item = toggle.uiItem;
        ButtonEventHandler handler = go.GetComponent<ButtonEventHandler>();
        if (item == null && handler == null)
            return path + " is no button\n";
        if (!OnScreen(item != null ? item.gameObject : go))
            return path + " is not on screen\n";
        if (item != null)
            item.SimulateClick();
        else
            go.SendMessage("OnClick");
        EngineHost.RunFrame();
        return Showing();
    }

    public static bool OnScreen(GameObject go)
    {
        Vector3 p = go.transform.position;
        return go.activeInHierarchy && Mathf.Abs(p.x) <= VisibleHalfWidth && Mathf.Abs(p.y) <= VisibleHalfHeight;
    }

    /// <summary>The scene's object of that type, shown or not.</summary>
    static Component Find(Type type)
    {
        foreach (Component c in GameScene.Root.GetComponentsInChildren<Component>(true))
            if (type.IsInstanceOfType(c))
                return c;
        return null;
    }

    static List<IMenu> ShowingMenus()
    {
        var menus = new List<IMenu>();
        foreach (IMenu menu in GameScene.Root.GetComponentsInChildren<IMenu>(true))
            if (menu.IsPanelShowing())
                menus.Add(menu);
        return menus;
    }

    /// <summary>The menus showing and the dialog, if any.</summary>
    static string Showing()
    {
        var names = new List<string>();
        foreach (IMenu menu in ShowingMenus())
            names.Add(menu.name);
        return "showing: " + string.Join(", ", names) + "\n" + Dialog();
    }

    /// <summary>The dialog's texts, if it is showing.</summary>
    static string Dialog()
    {
        return AVMsgBox.IsShowingDialog() ? "dialog: " + string.Join(" | ", Texts(Find(typeof(AVMsgBox)).gameObject)) + "\n" : "";
    }

    /// <summary>The menus showing with every text on them, and the dialog.</summary>
    static string Screen()
    {
        var sb = new StringBuilder();
        foreach (IMenu menu in ShowingMenus())
        {
            sb.Append(menu.name + ":\n");
            foreach (string text in Texts(menu.gameObject))
                sb.Append("  " + text + "\n");
        }
        sb.Append(Dialog());
        return sb.Length == 0 ? "nothing showing\n" : sb.ToString();
    }

    /// <summary>Each text on screen under the object, named by its path from it.</summary>
    static List<string> Texts(GameObject top)
    {
        var texts = new List<string>();
        foreach (Component c in top.GetComponentsInChildren<Component>())
        {
            string text = c is tk2dTextMesh ? ((tk2dTextMesh)c).text : c is UILabel ? ((UILabel)c).text : "";
            if (text != "" && OnScreen(c.gameObject))
                texts.Add(PathFrom(top.transform, c.transform) + ": " + text.Replace("\n", " "));
        }
        return texts;
    }

    static string PathFrom(Transform top, Transform t)
    {
        return t.parent == top || t == top ? t.name : PathFrom(top, t.parent) + "/" + t.name;
    }
}
