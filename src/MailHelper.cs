/*
 * Builds a support mail from a fixed template filled with the UTC time, game version, player code,
 * system language, device model, platform name, OS string and an optional trailing message.
 * SendMail then opens a mailto URI with the escaped subject and body, which hands the mail to the
 * device's mail app.
 */
using Niku.Models.Data;

public static class MailHelper
{
    public static void SendMailToContact(string additionalMessage = "")
    {
        string address = Config.ContactEmailAddress;
        string subject = "【キン肉マン マッスルショット】問い合わせ";
        string body =
@"いつも【キン肉マン マッスルショット】をご利用いただき、ありがとうございます。
こちらにお問い合わせ内容をご記入ください。
■お問い合わせ内容

■発生日時

■発生頻度(1回だけ/時々/毎回)

■発生箇所(バトル、ガチャ、ショップなど)

■おこなった操作

■発生した現象

■バトル名とエピソード(例：キン肉マン 「キン肉マン登場編」初めての戦い！)

■バトルの参加方法（ソロ、協力バトル※参加側/募集側、のうちどれか)

■深夜回答の希望
（希望する/希望しない)
※ご承諾いただいたお客様へ深夜早朝（夜22時以降～朝9時）に返信する場合がございます。
なお、お問い合わせ内容により返信まで時間をいただくこともございます。予めご了承ください。

■TwitterID（@support_example にお問い合わせされた場合)

*********************
下記はご使用端末の情報です。
お問い合わせ対応の際に使用させていただくため、
内容の修正/削除はなさらないようお願いします。

※以下の情報はお問い合わせ対応のみに使用いたします。
ご同意の上、送信をお願いします。
（株） サンプルゲームス

UTC time : {0}
Game : キン肉マン マッスルショット
Version : {1}
PlayerID : {2}
Language : {3}
Device type : {4}
OS : {5}
OS version : {6}
{7}";

        // UTC time
        string utcTime = System.DateTime.UtcNow.ToString();                                                 // UTC time
        string gameVersion = Config.version;                                                                // Game      :
        string playerID = ApplicationLogic.instance.playerCode;                                             // PlayerID  :
        var language = UnityEngine.Application.systemLanguage.ToString();                                   // Language
        var deviceType = UnityEngine.SystemInfo.deviceModel;                                                // Device type
        // Stays empty on platforms other than Android and iPhone.
        string deviceOSType = string.Empty;                                                                 // OS       : iOS
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            deviceOSType = "Android";
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            deviceOSType = "iOS";
        }
        string deviceOSVersion = UnityEngine.SystemInfo.operatingSystem;                                    // OS version

        // Fills placeholders {0} to {7} in order; additionalMessage goes last, after the OS
        // version line, and the empty default leaves that final line blank.
        body = string.Format(body, utcTime, gameVersion, playerID, language, deviceType, deviceOSType, deviceOSVersion, additionalMessage);

        SendMail(address, subject, body);
    }

    public static void SendMail(string address, string subject, string body)
    {
        // Only the subject and body are escaped; the address is inserted as given.
        var uri = string.Format(@"mailto:{0}?subject={1}&body={2}", address, MyEscapeURL(subject), MyEscapeURL(body));
        UnityEngine.Application.OpenURL(uri);
    }

    private static string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as "+", which mail apps would show literally in a mailto body. A
        // literal plus is already escaped to %2B, so only spaces become %20.
        return UnityEngine.WWW.EscapeURL(url).Replace("+", "%20");
    }
}
