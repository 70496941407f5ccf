/*
 * Static fields hold a server flag, an IP string and a character-select flag without needing any
 * instance.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class ServerHolder : MonoBehaviour {

    static public bool IsServer = true;
    static public string ip = String.Empty;
    public static bool IsCharSelect;

}
