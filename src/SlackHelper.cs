/*
 * Reports exceptions to a chat webhook. SendException builds a message with build, server, player
 * and device details plus the exception text and stack trace. That message is wrapped in a
 * Payload, serialized to JSON and posted as a form field.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using Newtonsoft.Json;

public class SlackHelper
{
    readonly Uri uri;
    readonly string urlWithAccessToken = "https://hooks.slack.com/services/YOUR_WEBHOOK_PATH";

    public SlackHelper()
    {
        uri = new Uri (urlWithAccessToken);
    }

    public void SendException(Exception exceptionMessage)
    {
        SendException (exceptionMessage.ToString (), exceptionMessage.StackTrace);
    }

    public void SendException(string exceptionMessage, string stackTrace)
    {
        var message = "unity: @devuser Debug環境でException発生(問題ないかチェックお願い)" +
            "\n Git Commit hash : " + BuildInfo.gitCommitHash +
            "\n Server URL : " + Config.GameServerUrl +
            "\n ビルド日時 : " + Config.buildDataTime +
            "\n Player Code : " + ApplicationLogic.instance.playerCode +
            "\n DeviceName : " + UnityEngine.SystemInfo.deviceName +
            "\n\n" + exceptionMessage.ToString () +
            "\n\n" + stackTrace;
        PostMessage (message);
    }

    public void PostMessage(string text)
    {
        // LinkNames "1" asks the service to turn @names in the text into mentions.
        var payload = new Payload {
            Channel = "#nikuapp-notify",
            Username = "nikuapp",
            IconEmoji = ":monkey_face:",
            Text = text,
            LinkNames = "1"
        };

        PostMessage (payload);
    }

    public void PostMessage(Payload payload)
    {
        var payloadJson = JsonConvert.SerializeObject (payload);

        using (var client = new WebClient())
        {
            var data = new NameValueCollection ();
            data ["payload"] = payloadJson;

            // UploadValues sends the JSON under the form field named payload and blocks until the
            // request completes. A network failure surfaces as an exception to the caller.
            client.UploadValues (uri, "POST", data);
        }
    }
}

public class Payload
{
    /// <summary>
    /// The JsonProperty names set the serialized keys, so Channel is written as channel and
    /// IconEmoji as icon_emoji.
    /// </summary>
    [JsonProperty ("channel")]
    public string Channel { get; set; }

    [JsonProperty ("username")]
    public string Username { get; set; }

    [JsonProperty ("text")]
    public string Text { get; set; }

    [JsonProperty ("icon_emoji")]
    public string IconEmoji { get; set; }

    [JsonProperty ("link_names")]
    public string LinkNames { get; set; }
}
