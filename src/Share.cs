using System;
using UnityEngine;

/// <summary>
/// Hands a message to the platform as a mailto: link.
/// </summary>
public class Share
{
    public static void ShareMessage(string title, string subject, string message, string link, string storeLink)
    {
        Debug.Log("Share: " + title);
        string body = message + "\n" + link;
        if (storeLink != link)
        {
            body += "\n" + storeLink;
        }
        Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }
}
