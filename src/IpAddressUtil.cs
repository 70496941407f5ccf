/*
 * Finds this machine's public IP by fetching a page from an external check service and keeping the
 * text between its first colon and the next '<'. getIpAddress only starts that coroutine and
 * returns whatever an earlier run stored, so it returns an empty string until a request has
 * finished.
 */
using System.Collections;
using UnityEngine;
 
public class IpAddressUtil : MonoBehaviour
{
    private static string localIpAddress = "127.0.0.1";
    private string globalIpAddress = string.Empty;
 
    public string getIpAddress() {
        StartCoroutine(pingExternallyForIp());
        return globalIpAddress;
    }
 
    private IEnumerator pingExternallyForIp() {
 
        WWW myExtIP = new WWW("http://checkip.dyndns.org");
        if (myExtIP == null)
            yield return myExtIP;
        // Yielding the WWW pauses the coroutine until the download ends, so the text is read only
        // after it arrives.
        yield return myExtIP;
        string rawAddress = myExtIP.text;
        rawAddress = rawAddress.Substring(rawAddress.IndexOf(":") + 1);
        // A failed request or a reply with no "<" sets no address.
        if (rawAddress.IndexOf("<") < 0)
            yield break;
        rawAddress = rawAddress.Substring(0, rawAddress.IndexOf("<"));
        globalIpAddress = rawAddress;
    }
}
