/*
 * Shows a tip by writing its text to the engine log.
 */
using UnityEngine;

namespace Hotfix
{
    public class NotifyManager
    {
        public void Tip(string text)
        {
            Debug.Log(text);
        }
    }
}
