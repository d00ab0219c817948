/*
 * Serializable data holder for one request: its type, a callback, session and event fields
 * including event JSON, and user account details.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Request
{
    public RequestType requestType;
    public ICallable callback;
    public string sessionId = string.Empty;
    public int eventCount;
    public string eventName = string.Empty;
    public string eventStatus = string.Empty;
    public string eventDataJson = string.Empty;
    public int eventTimeStamp;
    public uint sessionStart;
    public uint sessionEnd;
    public string userId;
    public string userEmail;
    public string userName;
    public string userPassword;
    public string userBirthdate;
    public string userFBAccessTok;

}
