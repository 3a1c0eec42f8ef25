/*
 * Reports unhandled exceptions outside the editor. Awake hooks HandleException into Unity's log
 * stream and keeps this object across scene loads. Each exception entry is logged and starts a
 * coroutine that takes a screenshot, waits one second of real time, then mails the message, stack
 * trace and screenshot over SMTP. emailsAttempted limits how many reports start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using UnityEngine;

public class ExceptionManager : MonoBehaviour
{
    const string fromEmailAddress = "crash-reports@mail.example";
    const string toEmailAddress = "crash-reports@mail.example";
    const string emailPassword = "";

    private int emailsAttempted;

    void Awake()
    {
        if (!Managers.Debug.IsEditor())
        {
            Application.logMessageReceived += HandleException;
            DontDestroyOnLoad(gameObject);
            emailsAttempted = 0;
        }
    }

    void HandleException(string condition, string stackTrace, LogType type)
    {
        // Only LogType.Exception entries count. emailsAttempted rises only after Send returns
        // without throwing, so reports keep starting until four have gone out.
        if (type == LogType.Exception && emailsAttempted <= 3)
        {
            Log.Err("An exception has occurred: " + condition + "\nStack trace:\n" + stackTrace);
            StartCoroutine(SendEmailCoroutine(condition, stackTrace));
        }
    }

    IEnumerator SendEmailCoroutine(string condition, string stack)
    {
        string crashImagePath = ScreenshotUtils.TakeScreenshot();

        // WaitForSecondsRealtime ignores Time.timeScale, so this delay still passes while the game
        // is paused.
        yield return new WaitForSecondsRealtime(1.0f);

        try
        {
            MailMessage mail = new MailMessage();

            mail.From = new MailAddress(fromEmailAddress);
            mail.To.Add(toEmailAddress);
            mail.Subject = "Calsatias Crash Auto Email";
            mail.Body = condition + "\n\n" + stack;
            mail.Attachments.Add(new Attachment(crashImagePath));

            SmtpClient smtpServer = new SmtpClient("smtp.gmail.com");
            smtpServer.Port = 587;
            smtpServer.Credentials = new NetworkCredential(fromEmailAddress, emailPassword);
            smtpServer.EnableSsl = true;

            smtpServer.Send(mail);
            emailsAttempted++;
        }
        catch (System.Exception exception)
        {
            // Debug.Log writes LogType.Log entries, which HandleException ignores, so a failed
            // send does not start another report.
            Debug.Log("Could not send email: " + exception.Message);
            Debug.Log("Original Error Stack: " + stack);
        }
    }
}
