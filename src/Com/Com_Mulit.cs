/*
 * Two views for the store panels: one steps through the logged-in uids on each switch click and
 * passes the chosen uid to a callback, and the other lists one uid's currencies as item name and
 * count. Both write to text widgets taken from their collector's slots, so InitGeneralObjects must
 * run before Init or SetUid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hotfix;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Switches between the logged-in uids.
/// </summary>
public class Com_Mulit
{
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Uid;
    public Button m_Btn_Switch;
    private Action<string> onChangeUid;
    private int index;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Txt_Uid = references[0] as TextMeshProUGUI;
        m_Btn_Switch = references[1] as Button;
        // The click asks for one past the stored index and ShowUid wraps it, so with three uids,
        // index 2 plus 1 gives 0.
        m_Btn_Switch.onClick.AddListener(() => ShowUid(index + 1));
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Uid = null;
        m_Btn_Switch = null;
    }

    /// <summary>
    /// Reports the first uid at once, then every switch.
    /// </summary>
    public void Init(Action<string> onChangeUid)
    {
        this.onChangeUid = onChangeUid;
        ShowUid(0);
    }

    void ShowUid(int index)
    {
        List<string> uids = Manager<PlayerManager>.Instance.Uids;
        // The uid list is rebuilt from PlayerManager on each call, and the modulo wraps back to
        // the first uid after the last; with no uids the count is zero and the modulo throws.
        this.index = index % uids.Count;
        m_Txt_Uid.text = uids[this.index];
        // onChangeUid is set only by Init, so Init must run before any switch click.
        onChangeUid(uids[this.index]);
    }
}

/// <summary>
/// Shows a uid's currencies as name and count.
/// </summary>
public class Com_Currency
{
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Currency;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Txt_Currency = references[0] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Currency = null;
    }

    public void SetUid(string uid)
    {
        var items = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap;
        // Joins each currency as item name and count, separated by two spaces; an unknown uid or
        // an item id missing from the item table throws KeyNotFoundException.
        m_Txt_Currency.text = string.Join("  ", Manager<PlayerManager>.Instance.Players[uid].Select(currency => $"{items[currency.Key].Name} {currency.Value}"));
    }
}
