// Plays Unity's part: adds the launcher to a new GameObject, turns each line of standard input
// into the player's tap, and prints what the open panel shows after it.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

var launcher = new GameObject().AddComponent<GameLauncher>();
dynamic panel = null;
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    Console.WriteLine("> " + line);
    // As in Unity, an exception is logged and the game goes on.
    try
    {
        switch (line)
        {
            case "open pvpSky":
            case "open wholePeople":
                panel = new PVPSkyStoreExchangePanel();
                panel.Open(Enum.Parse<PVP_OPEN_TYPE>(line.Substring(5)));
                break;
            case "open egg":
                panel = new StoreExchangePanel();
                panel.Open();
                break;
            case "more":
                panel.m_Com_ItemInfoInStore.m_Btn_Add.onClick.Invoke();
                break;
            case "less":
                panel.m_Com_ItemInfoInStore.m_Btn_Sub.onClick.Invoke();
                break;
            case "buy":
                panel.m_Btn_Buy.onClick.Invoke();
                break;
            case "uid":
                panel.m_Com_Mulit.m_Btn_Switch.onClick.Invoke();
                break;
            case "close":
                panel.m_Btn_Close.onClick.Invoke();
                break;
            default:
                if (line.StartsWith("lua "))
                    launcher.luaState.DoString(line.Substring(4));
                else if (line.StartsWith("select "))
                    ((Toggle)((LoopGridScroll)panel.m_GRoll_itemList).cells[int.Parse(line.Substring(7)) - 1].GetComponent<ReferenceCollector>().ReferenceMap[0]).isOn = true;
                else
                    Console.WriteLine("unknown action: " + line);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }

    if (panel?.collector == null)
        Console.WriteLine("no panel open");
    else
        Console.WriteLine(Shows(panel.collector, Environment.NewLine) + Environment.NewLine + "detail pane: " + (panel.m_Obj_right.activeSelf ? "shown" : "hidden"));
}

// Every active, non-empty text of a view, of its widgets and of its cells, in slot order.
static string Shows(ReferenceCollector collector, string separator)
{
    return string.Join(separator, collector.ReferenceMap.Select(obj => obj switch
    {
        TextMeshProUGUI text when text.gameObject.activeSelf => text.text,
        ReferenceCollector widget => Shows(widget, " | "),
        LoopGridScroll list => string.Join(" ", list.cells.Where(cell => cell.activeSelf).Select(cell => "[" + Shows(cell.GetComponent<ReferenceCollector>(), " | ") + "]")),
        _ => "",
    }).Where(text => text != ""));
}
