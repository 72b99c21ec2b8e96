/*
 * Plain data holder for one support request: its key, request text, response text and read flag.
 */
using UnityEngine;

public class NewSupport
{
    public string SupportID;
    public string Request;
    public string Response;
    public bool IsRead;
    public NewSupport(string NSupportID, string NRequest, string NResponse, bool NIsRead)
    {
        SupportID = NSupportID;
        Request = NRequest;
        Response = NResponse;
        IsRead = NIsRead;
    }
}
