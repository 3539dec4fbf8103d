/*
 * Holds two plain data types: an alarm message paired with its sound clip, and a server's display
 * name paired with its address.
 */
using UnityEngine;


#region Alarm Message
public class csAlarmMessage {
    public string strMessage;
    public AudioClip clip;

    public csAlarmMessage(string strMessage, AudioClip clip) {
        this.strMessage = strMessage;
        this.clip = clip;
    }
}
#endregion

#region Server
public class Server {
    public string name;
    public string ip;

    public Server(string name, string ip) {
        this.name = name;
        this.ip = ip;
    }
}
#endregion
