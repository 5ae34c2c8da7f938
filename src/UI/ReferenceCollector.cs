using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a view's objects in the slot order that its InitGeneralObjects reads.
/// </summary>
public class ReferenceCollector : MonoBehaviour
{
    public Object[] ReferenceMap;
}

/// <summary>
/// The collector of a widget's own prefab, nested in a panel.
/// </summary>
public class ExportUI : ReferenceCollector
{
}

public class CustomButton : Button
{
}

public class CustomToggle : Toggle
{
}
